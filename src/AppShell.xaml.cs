using Mopups.Services;
using TALVOLIN.Popups;
using TALVOLIN.Utils;
using TALVOLIN.ViewModels;
using TALVOLIN.Enums;


namespace TALVOLIN
{
    /// <summary>
    /// Shell used for application overall routing
    /// </summary>
    public partial class AppShell : Shell
    {
        /// <summary>
        /// Static so other code can update sync status and officer without reaching the shell; one
        /// instance lives for the whole process.
        /// </summary>
        public static ShellViewModel Model = new ShellViewModel();
        public AppShell()
        {
            InitializeComponent();
            BindingContext = Model;
        }

        /// <summary>
        /// Odhlásí uživatele smazáním souboru pro automatické přihlášení a vyzve ho k restartu aplikace
        /// </summary>
        private void Button_Clicked(object sender, EventArgs e)
        {
            // Only the auto-login file is removed; the officer stays signed in until the app
            // restarts.
            File.Delete(CommonUtils.AUTO_LOGIN_FILE_PATH); //ODHLÁŠ se
            // Not awaited, so the handler returns before the popup shows.
            MopupService.Instance.PushAsync(new ErrorPopup(ErrorType.INFO, "Úspěšně odhlášen. Prosím restartuj aplikaci (včetně vymazání dat z mezipaměti) pro znovu přihlášení."));

        }
    }
}
