/*
 * Drives officer work through the headless host by visible labels: signing in and out, reading a
 * citizen's file, opening a record's detail and adding records. Each test starts the app through
 * TestApp, then checks the screen text, the top popup, database rows through TestApp.Query and
 * files named in CommonUtils. The helpers at the end chain the steps. OpenCitizen signs in with a
 * saved registration code and searches. AddRecord fills the add-record form and saves it, leaving
 * the result popup open.
 */
using Newtonsoft.Json;
using TALVOLIN.Database.Instances;
using TALVOLIN.Popups;
using TALVOLIN.Utils;

namespace TALVOLIN.Tests;

public class JobTests
{
    [Fact]
    public void SignInByIdOrRegistrationCode()
    {
        var app = TestApp.Start(autoLogin: null);
        app.Tap("Přihlásit se");
        // With the field empty the bad-login popup shows, and it has to be closed before the next
        // try.
        Assert.Contains("Špatné přihlášení", app.Screen);
        app.Tap("Zavřít");
        // An ID of 2 signs in, and the auto-login file then holds that officer's registration
        // code, P-200, rather than the ID that was typed.
        app.Type("Přihlášení", "2");
        app.Tap("Přihlásit se");
        Assert.Null(app.Popup);
        Assert.Contains("Eva Malá", app.Screen);
        Assert.Equal("P-200", File.ReadAllText(CommonUtils.AUTO_LOGIN_FILE_PATH));

        app = TestApp.Start(autoLogin: null);
        // After switching the login to registration codes, the ID 2 is refused with an error popup
        // and a code is accepted.
        app.Tap("Registrační číslo");
        app.Type("Přihlášení", "2");
        app.Tap("Přihlásit se");
        Assert.IsType<ErrorPopup>(app.Popup);
        app.Tap("Zavřít");
        app.Type("Přihlášení", "P-100");
        app.Tap("Přihlásit se");
        Assert.Null(app.Popup);
        Assert.Contains("Jan Novák", app.Screen);
    }

    [Fact]
    public void SignOutForgetsTheSavedLogin()
    {
        var app = TestApp.Start();
        app.Tap("Odhlásit se");
        // Signing out deletes the auto-login file, so a restart with fresh: false finds no saved
        // code and shows the login popup.
        Assert.False(File.Exists(CommonUtils.AUTO_LOGIN_FILE_PATH));
        Assert.Contains("Úspěšně odhlášen", app.Screen);

        app = TestApp.Start(fresh: false);
        Assert.IsType<LoginPopup>(app.Popup);
    }

    [Fact]
    public void CitizensFileShowsWhatIsHeldAndFiltersRecords()
    {
        var app = OpenCitizen("C-200");
        string screen = app.Screen;
        // These texts cover the citizen's data, the wanted notice, license letters such as B C for
        // flags 6, the business, both record labels and a stream-built image.
        foreach (string shown in new[] { "Petr", "Svoboda", "CZ", "HLEDÁN", "Útěk z vazby", "B C ", "A D", "Obchod", "TRESTNÝ ČIN", "PŘESTUPEK", "StreamImageSource" })
            Assert.Contains(shown, screen);
        // Using the control after the misdemeanour label hides misdemeanour records, while crime
        // records stay listed.
        app.TapAfter("Přestupek");
        Assert.DoesNotContain("PŘESTUPEK", app.Screen);
        Assert.Contains("TRESTNÝ ČIN", app.Screen);

        screen = OpenCitizen("C-300").Screen;
        Assert.Contains("Králová", screen);
        // A citizen without licenses, notice or photo shows none of their labels and no image.
        foreach (string hidden in new[] { "HLEDÁN", "Řidičský průkaz", "Zbrojní průkaz", "Licence k podnikání", "StreamImageSource" })
            Assert.DoesNotContain(hidden, screen);

        // Each citizen keeps their newest unsolved notice
        TestApp.Query("INSERT INTO Wanted VALUES (2, @p0, @p1, 1, 0, 1), (3, @p2, @p1, 2, 0, 2)", "Krádež", new DateTime(2026, 2, 1), "Výtržnost");
        // The restart with fresh: false reloads the cache, so the inserted rows are read before
        // the search.
        app = TestApp.Start(fresh: false);
        app.Type("Registrační číslo", "C-300");
        app.Tap("Vyhledat");
        Assert.Contains("Výtržnost", app.Screen);
        // The reason for citizen 1 is unchanged by the inserted rows.
        Assert.Equal("Útěk z vazby", CacheUtils.GetCitizenById(1).Wanted.Reason);
    }

    [Fact]
    public void SelectedRecordOpensItsDetail()
    {
        var app = OpenCitizen("C-200");
        app.Tap("Krádež kola");

        Assert.IsType<RecordPopup>(app.Popup);
        // The host writes the word popup before the top popup's contents, so the text after it is
        // the popup alone.
        string popup = app.Screen.Split("popup")[1];
        // The date is expected in the current culture's DateTime.ToString form.
        foreach (string shown in new[] { "TRESTNÝ ČIN", new DateTime(2026, 1, 2, 10, 0, 0).ToString(), "Jan Novák", "Krádež kola", "Pokuta" })
            Assert.Contains(shown, popup);
    }

    [Fact]
    public void AddedRecordGoesToTheDatabase()
    {
        var app = OpenCitizen("C-200");
        // TestApp.PoppedHandlers is read before the add and again after the popup closes; equal
        // counts show the flow leaves that number as it found it.
        int handlers = TestApp.PoppedHandlers();
        AddRecord(app, "Nehoda");

        Assert.Contains("zapsan do databaze", app.Screen);
        // The row links citizen 1 and officer 1, which are the searched citizen and the officer
        // signed in with P-100.
        Assert.Equal(1L, TestApp.Query("SELECT COUNT(*) FROM Record WHERE Description = @p0 AND CitizenID = 1 AND PoliceManID = 1", "Nehoda"));
        app.Tap("Zavřít");
        // Once the success popup closes, the new record is listed on the citizen's page.
        Assert.Contains("Nehoda", app.Screen);
        Assert.Equal(handlers, TestApp.PoppedHandlers());
    }

    [Fact]
    public void AddRecordAsksForEveryField()
    {
        var app = OpenCitizen("C-200");
        app.Tap("Přidat záznam");
        app.Tap("Vyber pokud se jedná o přestupek");
        // Only the choice and the result are filled, so saving asks for the missing field.
        app.Type("Zadej výsledek záznamu", "Pokuta");
        app.Tap("Uložit");
        Assert.Contains("První musíš vyplnit", app.Screen);

        app.Tap("Zavřít");
        app.Type("Zadej popis záznamu", "Nehoda");
        // A description that is typed and then cleared counts as missing too.
        app.Type("Zadej popis záznamu", "");
        app.Tap("Uložit");
        Assert.Contains("První musíš vyplnit", app.Screen);
    }

    [Fact]
    public void AddRecordRefusesADuplicateWithinFiveMinutes()
    {
        // A second record for the same citizen by the same officer, made moments later, is refused
        // even with another description, and no row is written for it.
        var app = AddRecord("Nehoda");
        app.Tap("Zavřít");
        AddRecord(app, "Jiná nehoda");

        Assert.Contains("Tento záznam je již vytvořen", app.Screen);
        Assert.Equal(0L, TestApp.Query("SELECT COUNT(*) FROM Record WHERE Description = @p0", "Jiná nehoda"));
    }

    [Fact]
    public void AddRecordOfflineHoldsItLocally()
    {
        var app = OpenCitizen("C-200");
        // With the network off, the record goes to CacheUtils.Records and the records file,
        // holding both ids, and no row reaches the database.
        HeadlessHost.HostPlatform.Network.Access = Microsoft.Maui.Networking.NetworkAccess.None;
        AddRecord(app, "Nehoda");

        Assert.Contains("zapsan lokalne", app.Screen);
        Assert.Equal("Nehoda", CacheUtils.Records.Single().Description);
        var held = JsonConvert.DeserializeObject<List<RecordInstance>>(File.ReadAllText(CommonUtils.RECORDS_FILE_PATH))!;
        Assert.Equal((1, 1, "Nehoda"), (held.Single().CitizenID, held.Single().PoliceManID, held.Single().Description));
        Assert.Equal(0L, TestApp.Query("SELECT COUNT(*) FROM Record WHERE Description = @p0", "Nehoda"));
    }

    /// <summary>
    /// Starts with the given saved login, P-100 by default, and searches the code, leaving the
    /// citizen's page on screen.
    /// </summary>
    internal static TestApp OpenCitizen(string regCode, string autoLogin = "P-100")
    {
        var app = TestApp.Start(autoLogin);
        app.Type("Registrační číslo", regCode);
        app.Tap("Vyhledat");
        return app;
    }

    internal static TestApp AddRecord(string description)
    {
        var app = OpenCitizen("C-200");
        AddRecord(app, description);
        return app;
    }

    /// <summary>
    /// Works on an already open citizen page and leaves the save's result popup on top for the
    /// caller to read and close.
    /// </summary>
    internal static void AddRecord(TestApp app, string description)
    {
        app.Tap("Přidat záznam");
        app.Tap("Vyber pokud se jedná o přestupek");
        app.Type("Zadej popis záznamu", description);
        app.Type("Zadej výsledek záznamu", "Pokuta");
        app.Tap("Uložit");
    }
}
