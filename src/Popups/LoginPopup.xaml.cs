/*
 * Login popup that binds a view model, checks the entered login through CacheUtils, and on success
 * saves the registration code to the auto-login file and closes; otherwise it pushes a warning
 * popup.
 */
using Mopups.Pages;
using Mopups.Services;
using TALVOLIN.Enums;
using TALVOLIN.Utils;
using TALVOLIN.ViewModels;

namespace TALVOLIN.Popups;

public partial class LoginPopup : PopupPage
{
    LoginViewModel model;


    public LoginPopup()
	{
		InitializeComponent();

        model = new LoginViewModel();
        model.UseId = true;
        // UseRegCode starts false and is passed with Login to Successlogin on each press.
        model.UseRegCode = false;

        BindingContext = model;
    }

    private void LoginPressed(object sender, EventArgs e)
    {
        if (CacheUtils.Successlogin(model.UseRegCode, model.Login))
        {
            File.WriteAllText(CommonUtils.AUTO_LOGIN_FILE_PATH, CacheUtils.LoggedPoliceman.RegistrationCode);
            MopupService.Instance.PopAsync();
        }
        else
        {
            MopupService.Instance.PushAsync(new ErrorPopup(ErrorType.WARN, "Špatné přihlášení"));
        }
    }
}
