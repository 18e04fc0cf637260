/*
 * Shows a message under the name of its ErrorType through an ErrorViewModel binding; the popup's
 * button takes the top popup off the Mopups stack.
 */
using Mopups.Pages;
using TALVOLIN.Enums;
using TALVOLIN.ViewModels;

namespace TALVOLIN.Popups;

public partial class ErrorPopup : PopupPage
{
    ErrorViewModel model;

    public ErrorPopup(ErrorType errorType, string message)
    {
        InitializeComponent();

        model = new ErrorViewModel();
        model.ErrorType = errorType.ToString();
        model.Message = message;

        BindingContext = model;
    }

    void Button_Pressed(object sender, EventArgs e)
    {
        Mopups.Services.MopupService.Instance.PopAsync(true);
    }
}
