/*
 * Defines a Mopups popup page whose button press closes the top popup.
 */
using Mopups.Animations;
using Mopups.Pages;

namespace TALVOLIN.Popups;

public partial class MainPopup : PopupPage
{
	public MainPopup()
	{
		InitializeComponent();
	}

	void Button_Pressed(object sender, EventArgs e)
	{
		// Passing true animates the removal.
		Mopups.Services.MopupService.Instance.PopAsync(true);
	}
}
