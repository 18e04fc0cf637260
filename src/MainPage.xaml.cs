using Mopups.Services;
using TALVOLIN.Enums;
using TALVOLIN.Pages;
using TALVOLIN.Popups;
using TALVOLIN.Timers;
using TALVOLIN.Utils;
using TALVOLIN.ViewModels;

namespace TALVOLIN;

public partial class MainPage : ContentPage
{
    MainPageViewModel model;

    public MainPage()
    {
        InitializeComponent();
        model = new MainPageViewModel();
        BindingContext = model;

        // Database, else the local cache; then the sync every ten minutes
        CacheUtils.LoadCacheAsync();
        DownloadDatabaseTimer.FireTimer();

        // Signs in with the registration code saved by the last login, else asks for a login
        if (!File.Exists(CommonUtils.AUTO_LOGIN_FILE_PATH) || !CacheUtils.Successlogin(true, File.ReadAllText(CommonUtils.AUTO_LOGIN_FILE_PATH)))
        {
            MopupService.Instance.PushAsync(new LoginPopup());
        }
    }

    private void SearchButtonClicked(object sender, EventArgs e)
    {
        var citizen = CacheUtils.GetCitizenByRegCode(model.RegCode);
        if (citizen == null)
        {
            MopupService.Instance.PushAsync(new ErrorPopup(ErrorType.WARN, "Občan s tímto registračním číslem nebyl nalezen"));
            return;
        }
        Navigation.PushAsync(new CitizenViewPage(citizen));
    }
}
