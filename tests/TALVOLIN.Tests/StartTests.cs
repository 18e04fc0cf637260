/*
 * Covers the app's start. With the database up, the cache fills from it and the title bar ends in
 * a check mark. With it down, the local cache written by an earlier start is read and the bar ends
 * in a cross. A saved code skips the login popup, and search opens the citizen or warns.
 */
using TALVOLIN.Pages;
using TALVOLIN.Popups;
using TALVOLIN.Utils;

namespace TALVOLIN.Tests;

public class StartTests
{
    [Fact]
    public void StartWithTheDatabaseFillsTheCacheAndAsksForALogin()
    {
        var app = TestApp.Start(autoLogin: null);

        Assert.Equal(["Petr", "Anna"], CacheUtils.Citizens.Select(citizen => citizen.Firstname));
        var petr = CacheUtils.GetCitizenById(1);
        Assert.Equal(2, petr.Records.Count);
        Assert.NotNull(petr.DrivingLicense);
        Assert.NotNull(petr.GunLicense);
        Assert.NotNull(petr.BusinessLicense);
        Assert.Equal("Útěk z vazby", petr.Wanted.Reason);
        Assert.Equal(2, CacheUtils.Tasks.Count);
        Assert.Equal(2, CacheUtils.Polices.Count);
        Assert.Contains("Králová", File.ReadAllText(CommonUtils.APP_CACHE_FILE_PATH));
        Assert.EndsWith("✅", app.TitleBar);
        Assert.IsType<LoginPopup>(app.Popup);
    }

    [Fact]
    public void StartWithoutTheDatabaseReadsTheLocalCache()
    {
        // This first start, made while the database is reachable, writes the local cache file that
        // the next start reads.
        TestApp.Start(autoLogin: "P-100");
        using (TestApp.DatabaseDown())
        {
            var app = TestApp.Start(fresh: false);

            Assert.EndsWith("❌", app.TitleBar);
            app.Type("Registrační číslo", "C-300");
            app.Tap("Vyhledat");
            Assert.Contains("Králová", app.Screen);
        }
    }

    [Fact]
    public void StartWithASavedLoginSignsIn()
    {
        var app = TestApp.Start(autoLogin: "P-200");

        Assert.Contains("Eva Malá", app.Screen);
        Assert.Null(app.Popup);
    }

    [Fact]
    public void SearchOpensTheCitizenOrWarns()
    {
        var app = TestApp.Start();

        app.Type("Registrační číslo", "C-200");
        app.Tap("Vyhledat");
        Assert.IsType<CitizenViewPage>(app.Host.CurrentPage);
        Assert.Contains("Svoboda", app.Screen);

        // Back returns to the main page; an unknown code then keeps that page and puts a WARN
        // popup over it.
        app.Do("back");
        app.Type("Registrační číslo", "C-999");
        app.Tap("Vyhledat");
        Assert.IsType<MainPage>(app.Host.CurrentPage);
        Assert.IsType<ErrorPopup>(app.Popup);
        Assert.Contains("WARN", app.Screen);
    }
}
