using System.Reflection;
using System.Text.RegularExpressions;
using HeadlessHost;
using Microsoft.Maui.Networking;
using Mopups.Services;
using MySqlConnector;
using TALVOLIN.Database;
using TALVOLIN.Utils;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TALVOLIN.Tests;

/// <summary>
/// The app as the host starts it, on known data, driven through the host's screen and lines.
/// </summary>
public class TestApp
{
    static readonly string Data = Directory.CreateTempSubdirectory("talvolin-tests").FullName;
    static readonly string Database = Environment.GetEnvironmentVariable("TALVOLIN_DB")
        ?? throw new InvalidOperationException("TALVOLIN_DB is not set: source .ci/mariadb first");
    const string Photo = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=";

    public Host Host { get; } = new();

    /// <summary>
    /// Starts the app online. Fresh: the database holds only the known data, the app's files are
    /// gone and the officer with registration code autoLogin, if any, is the saved login.
    /// </summary>
    public static TestApp Start(string? autoLogin = "P-100", bool fresh = true)
    {
        Environment.SetEnvironmentVariable("TALVOLIN_DATA", Data);
        HostPlatform.Set();
        HostPlatform.Network.Access = NetworkAccess.Internet;
        while (MopupService.Instance.PopupStack.Count > 0)
            MopupService.Instance.PopAsync();
        if (fresh)
        {
            Seed();
            foreach (string file in Directory.GetFiles(Data))
                File.Delete(file);
            if (autoLogin != null)
                File.WriteAllText(CommonUtils.AUTO_LOGIN_FILE_PATH, autoLogin);
        }
        var app = new TestApp();
        app.Host.Start();
        return app;
    }

    public string Screen => Host.Screen();

    public string TitleBar => Screen.Split('\n')[0];

    public object? Popup => MopupService.Instance.PopupStack.LastOrDefault();

    public void Do(string line) => Host.Do(line);

    /// <summary>
    /// Taps the last numbered element whose text holds the given text.
    /// </summary>
    public void Tap(string text) => Do(Number(line => line.Contains(text)).ToString());

    /// <summary>
    /// Taps the first numbered element after the line that reads label.
    /// </summary>
    public void TapAfter(string label)
    {
        string[] lines = Screen.Split('\n');
        int from = Array.FindIndex(lines, line => line.Trim() == label);
        Do(Regex.Match(lines.Skip(from).First(line => line.Contains("] ")), @"\[(\d+)\]").Groups[1].Value);
    }

    /// <summary>
    /// Types into the entry or editor with the given placeholder.
    /// </summary>
    public void Type(string placeholder, string text) => Do($"{Number(line => line.Contains($"✎ {placeholder}:"))} {text}");

    int Number(Func<string, bool> fits)
    {
        Match match = Regex.Matches(Screen, @"\[(\d+)\] (.*)").Last(match => fits(match.Groups[2].Value));
        return int.Parse(match.Groups[1].Value);
    }

    /// <summary>
    /// Until disposed, the app's database does not answer: TALVOLIN_DB names a closed port and the
    /// app's kept connection is dropped.
    /// </summary>
    public static IDisposable DatabaseDown()
    {
        Environment.SetEnvironmentVariable("TALVOLIN_DB", "server=127.0.0.1;port=9;user=nobody;database=talvolin_db;SslMode=None");
        DropConnection();
        return new Restore(() =>
        {
            Environment.SetEnvironmentVariable("TALVOLIN_DB", Database);
            DropConnection();
        });
    }

    static void DropConnection() =>
        typeof(DatabaseUtils).GetField("conn", BindingFlags.NonPublic | BindingFlags.Static)!.SetValue(null, null);

    class Restore(Action restore) : IDisposable
    {
        public void Dispose() => restore();
    }

    /// <summary>
    /// How many handlers MopupService.Popped holds now.
    /// </summary>
    public static int PoppedHandlers() =>
        (typeof(MopupService).GetField("Popped", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(MopupService.Instance) as Delegate)?.GetInvocationList().Length ?? 0;

    /// <summary>
    /// Runs a query on the test's own connection to the database.
    /// </summary>
    public static object? Query(string sql, params object[] values)
    {
        using var db = new MySqlConnection(Database);
        db.Open();
        var command = new MySqlCommand(sql, db);
        for (int i = 0; i < values.Length; i++)
            command.Parameters.AddWithValue("@p" + i, values[i]);
        return command.ExecuteScalar();
    }

    static void Seed()
    {
        foreach (string table in new[] { "PoliceMan", "Citizen", "Record", "DrivingLicense", "GunLicense", "BusinessLicense", "Wanted", "Task" })
            Query("DELETE FROM " + table);
        Insert("PoliceMan", 1, "Jan Novák", 1, "P-100");
        Insert("PoliceMan", 2, "Eva Malá", 2, "P-200");
        Insert("Citizen", 1, "Petr", "Svoboda", "C-200", "CZ", Photo);
        Insert("Citizen", 2, "Anna", "Králová", "C-300", "SK", DBNull.Value);
        Insert("Record", 1, 1, new DateTime(2026, 1, 2, 10, 0, 0), "Krádež kola", "Pokuta", 1, 1);
        Insert("Record", 2, 0, new DateTime(2026, 2, 3, 11, 0, 0), "Rychlá jízda", "Domluva", 1, 2);
        Insert("DrivingLicense", 1, 6, new DateTime(2020, 1, 1), 1);
        Insert("GunLicense", 1, 9, new DateTime(2021, 1, 1), 1);
        Insert("BusinessLicense", 1, "Obchod", new DateTime(2022, 1, 1), 1);
        Insert("Wanted", 1, "Útěk z vazby", new DateTime(2026, 3, 1), 3, false, 1);
        Insert("Task", 1, "Hlídka", "Obchůzka centra", "Náměstí", 2, 3, 2, new DateTime(2026, 4, 1, 8, 0, 0), false);
        Insert("Task", 2, "Kontrola", "Kontrola dokladů", "Nádraží", 1, 1, 1, new DateTime(2026, 4, 2, 9, 0, 0), false);
    }

    static void Insert(string table, params object[] values) =>
        Query($"INSERT INTO {table} VALUES ({string.Join(", ", values.Select((_, i) => "@p" + i))})", values);
}
