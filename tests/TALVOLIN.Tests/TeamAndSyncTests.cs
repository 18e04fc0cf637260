/*
 * Covers team tasks, held records and the sync timer. A record added while the host's network is
 * None is held in CacheUtils.Records and the records file. It leaves them when it is sent from the
 * held-records page, synced from its QR popup, or marked done, which drops it unsent. The timer
 * tests reach DownloadDatabaseTimer's private timer by reflection and fire it at once. They then
 * wait for the title bar to show the new sync date with a check mark or cross.
 */
using System.Reflection;
using HeadlessHost;
using Microsoft.Maui.Networking;
using Net.Codecrete.QrCodeGenerator;
using Newtonsoft.Json;
using TALVOLIN.Instances;
using TALVOLIN.Popups;
using TALVOLIN.Timers;
using TALVOLIN.Utils;

namespace TALVOLIN.Tests;

public class TeamAndSyncTests
{
    [Fact]
    public void TeamTasksShowTheOfficersTeamAndOpenTheirDetail()
    {
        var app = TestApp.Start(autoLogin: "P-200");
        app.Do("go Úkoly");
        // The officer signed in with P-200 is not shown the task Kontrola, only tasks of their
        // team.
        Assert.DoesNotContain("Kontrola", app.Screen);

        app.Tap("Hlídka");
        Assert.IsType<TaskPopup>(app.Popup);
        string popup = app.Screen.Split("popup")[1];
        // Priority and risk levels show as numbered image files.
        foreach (string shown in new[] { "Hlídka", "priority_level_3.png", "riskant_level_2.png", "Náměstí", new DateTime(2026, 4, 1, 8, 0, 0).ToString(), "Obchůzka centra" })
            Assert.Contains(shown, popup);
        app.Tap("Zavřít");
        Assert.Null(app.Popup);
    }

    [Fact]
    public void HeldRecordsAreSentWhenOnline()
    {
        var app = HoldRecord();
        app.Tap("Odeslat záznamy");
        // Sending while offline shows an error and keeps the held record listed.
        Assert.Contains("nejsi pripojen k internetu", app.Screen);
        app.Tap("Zavřít");
        Assert.Contains("Petr Svoboda", app.Screen);

        // Once online, sending writes the row, empties the list and leaves an empty JSON array in
        // the records file.
        HostPlatform.Network.Access = NetworkAccess.Internet;
        app.Tap("Odeslat záznamy");
        Assert.Equal(1L, TestApp.Query("SELECT COUNT(*) FROM Record WHERE Description = @p0", "Nehoda"));
        Assert.DoesNotContain("Petr Svoboda", app.Screen);
        Assert.Equal("[]", File.ReadAllText(CommonUtils.RECORDS_FILE_PATH));
    }

    [Fact]
    public void HeldRecordShowsItsQrCodeAndSyncs()
    {
        var app = HoldRecord();
        app.Tap("Petr Svoboda");
        Assert.IsType<HoldRecordPopup>(app.Popup);
        // The expected QR is the held record plus the citizen's name as JSON, at medium error
        // correction; the written file must match those BMP bytes exactly.
        string json = JsonConvert.SerializeObject(new HoldRecordInstance(CacheUtils.Records.Single(), "Petr Svoboda"));
        Assert.Equal(QrCode.EncodeText(json, QrCode.Ecc.Medium).ToBmpBitmap(3, 5), File.ReadAllBytes(CommonUtils.TEMP_QR_FILE_PATH));
        Assert.Contains("TEMP_QR.jpg", app.Screen);

        app.Tap("Synchronizovat");
        // Syncing from the popup offline shows an error; once online it closes the popup and moves
        // the record to the database.
        Assert.Contains("Nelze se připojit k internetu", app.Screen);
        app.Tap("Zavřít");

        HostPlatform.Network.Access = NetworkAccess.Internet;
        app.Tap("Synchronizovat");
        Assert.Null(app.Popup);
        Assert.Empty(CacheUtils.Records);
        Assert.Equal(1L, TestApp.Query("SELECT COUNT(*) FROM Record WHERE Description = @p0", "Nehoda"));
    }

    [Fact]
    public void HeldRecordMarkedDoneIsDroppedUnsent()
    {
        var app = HoldRecord();
        // Equal Popped handler counts before and after show that marking done leaves that number
        // as it found it.
        int handlers = TestApp.PoppedHandlers();
        app.Tap("Petr Svoboda");
        app.Tap("Označit jako hotovo");

        // Marking done removes the record from the list and the file without writing any row.
        Assert.DoesNotContain("Petr Svoboda", app.Screen);
        Assert.Equal(handlers, TestApp.PoppedHandlers());
        Assert.Equal("[]", File.ReadAllText(CommonUtils.RECORDS_FILE_PATH));
        Assert.Equal(0L, TestApp.Query("SELECT COUNT(*) FROM Record WHERE Description = @p0", "Nehoda"));
    }

    [Fact]
    public void TimerReloadsTheCacheAndTheTitleBar()
    {
        var app = TestApp.Start();
        TestApp.Query("UPDATE Citizen SET Lastname = @p0 WHERE ID = 2", "Nováková");

        // Firing the timer reloads the changed surname into the cache, and the bar shows the new
        // sync date beside the check mark.
        FireTimer(app, "✅");
        Assert.Equal("Nováková", CacheUtils.GetCitizenById(2).Lastname);
        Assert.Contains(AppShell.Model.LastSyncDate.ToString() + " · ✅", app.TitleBar);

        using (TestApp.DatabaseDown())
        {
            // With the database down the sync fails and the cross shows, but the cache keeps its
            // last values.
            FireTimer(app, "❌");
            Assert.EndsWith("❌", app.TitleBar);
            Assert.Equal("Nováková", CacheUtils.GetCitizenById(2).Lastname);

            // No local cache to fall back on: the failure is logged and the app keeps running
            File.Delete(CommonUtils.APP_CACHE_FILE_PATH);
            // The log is deleted so that the wait below can only match the new failure message.
            File.Delete("TALVOLIN.log");
            FireTimer(app, "❌");
            // The message is written from the timer's thread, so the log is polled for up to 30
            // seconds.
            Assert.True(SpinWait.SpinUntil(() => File.ReadAllText("TALVOLIN.log").Contains("Cache loading failed"), TimeSpan.FromSeconds(30)));
            Assert.Equal("Nováková", CacheUtils.GetCitizenById(2).Lastname);
        }
    }

    [Fact]
    public void SecondSyncWithoutTheDatabaseKeepsTheLocalCache()
    {
        TestApp.Start();
        using (TestApp.DatabaseDown())
        {
            TestApp.Start(fresh: false);

            // Here LoadCacheAsync returns false, and the two citizens read from the local cache
            // stay loaded.
            Assert.False(CacheUtils.LoadCacheAsync());
            Assert.Equal(2, CacheUtils.Citizens.Count);
        }
    }

    [Fact]
    public void LogIsWritten()
    {
        // The log is deleted first, so the start alone has to write the INFO line and the loaded
        // message.
        File.Delete("TALVOLIN.log");
        TestApp.Start();

        Assert.Contains("(INFO) ", File.ReadAllText("TALVOLIN.log"));
        Assert.Contains("Everything loaded and set correctly", File.ReadAllText("TALVOLIN.log"));
    }

    /// <summary>
    /// A record added offline to Petr Svoboda, on the held records page, still offline.
    /// </summary>
    static TestApp HoldRecord()
    {
        var app = JobTests.OpenCitizen("C-200");
        // The network goes off only after the search and before the add, so the record is held
        // locally.
        HostPlatform.Network.Access = NetworkAccess.None;
        JobTests.AddRecord(app, "Nehoda");
        // The result popup is closed first because the host refuses go while a popup covers the
        // screen.
        app.Tap("Zavřít");
        app.Do("go Neuložené záznamy");
        Assert.Contains("Petr Svoboda", app.Screen);
        return app;
    }

    /// <summary>
    /// Fires the sync timer now rather than in ten minutes, and waits until the title bar shows
    /// its new sync date and the given status.
    /// </summary>
    static void FireTimer(TestApp app, string status)
    {
        // DownloadDatabaseTimer keeps its Timer in a private static field named timer.
        var timer = (Timer)typeof(DownloadDatabaseTimer).GetField("timer", BindingFlags.NonPublic | BindingFlags.Static)!.GetValue(null)!;
        DateTime synced = AppShell.Model.LastSyncDate;
        // A due time of 0 fires the timer now; after that it fires every 600000 ms, which is ten
        // minutes.
        timer.Change(0, 600000);
        // The sync date has to move past its old value, so a bar still showing the earlier sync
        // does not pass.
        Assert.True(SpinWait.SpinUntil(() => AppShell.Model.LastSyncDate != synced
            && app.TitleBar.Contains($"{AppShell.Model.LastSyncDate} · {status}"), TimeSpan.FromSeconds(30)));
    }
}
