/*
 * Shows one citizen and their records. Each time the page appears, the citizen is reloaded from
 * the cache by ID and the view is rebound. Adding a record opens a popup. When that popup closes,
 * the save status it left in the cache selects a message, the status is reset and the page
 * reloads. Selecting a record opens its detail popup.
 */
using TALVOLIN.Database.Instances;
using TALVOLIN.ViewModels;
using TALVOLIN.Popups;

namespace TALVOLIN.Pages;

public partial class CitizenViewPage : ContentPage
{
	CitizenViewModel model;
	/// <summary>
	/// The constructor only stores the given citizen. The first LoadContent, on Appearing, replaces
	/// it with the cached copy that has the same ID.
	/// </summary>
	public CitizenViewPage(CitizenInstance citizen)
	{
		InitializeComponent();
        model = new CitizenViewModel();
		model.Citizen = citizen;
    }

    private void OnAddRecordClicked(object sender, EventArgs e)
    {
		
        Mopups.Services.MopupService.Instance.PushAsync(new AddRecordPopup(model.Citizen));
        // subscribe on event when popup is save and closet so we can refresh data
        Mopups.Services.MopupService.Instance.Popped += Instance_Popped;
    }

    /// <summary>
    /// Every popup closing fires this, so anything but AddRecordPopup is ignored; the handler is
    /// removed when the add popup closes, and the next add click subscribes it again.
    /// </summary>
    private void Instance_Popped(object? sender, Mopups.Events.PopupNavigationEventArgs e)
    {
        if(e.Page.GetType() != typeof(AddRecordPopup))
            return;
        Mopups.Services.MopupService.Instance.Popped -= Instance_Popped;
        // Only -1, 1 and 2 show a message. Any other value, such as the reset value 0, closes
        // silently.
        switch (Utils.CacheUtils.RecordSaveStatus)
        {
            case -1:
                Mopups.Services.MopupService.Instance.PushAsync(new ErrorPopup(Enums.ErrorType.WARN, "Nepodarilo se spravne ulozit zaznam ani do databaze ani lokalne. Prosim zkus to znovu nebo kontaktuj HQ"));
                break;
            case 1:
                Mopups.Services.MopupService.Instance.PushAsync(new ErrorPopup(Enums.ErrorType.INFO, "Zaznam uspesne vytvoren a zapsan do databaze"));
                break;
            case 2:
                Mopups.Services.MopupService.Instance.PushAsync(new ErrorPopup(Enums.ErrorType.INFO, "Zaznam uspesne vytvoren a zapsan lokalne"));
                break;
        }
       
        // Resetting the status keeps an old result from being reported after a later add popup
        // closes.
        Utils.CacheUtils.RecordSaveStatus = 0;
        LoadContent();
    }

    private void OnRecordSelected(object sender, SelectionChangedEventArgs e)
    {
        // If the selection is empty or the item is not a RecordInstance, this is null and no popup
        // opens.
        var selectedRecord = e.CurrentSelection.FirstOrDefault() as RecordInstance;
        if (selectedRecord != null)
        {
            Mopups.Services.MopupService.Instance.PushAsync(new RecordPopup(selectedRecord));
        }
    }
    void LoadContent()
    {
        // Reloading by ID picks up records saved through the add popup.
        model.Citizen = Utils.CacheUtils.GetCitizenById(model.Citizen.ID);

        model.IsWanted = model.Citizen.Wanted != null;
        model.HasDrivingLicense = model.Citizen.DrivingLicense != null;
        model.HasGunLicense = model.Citizen.GunLicense != null;
        model.HasBusinessLicense = model.Citizen.BusinessLicense != null;
        model.Records = model.Citizen.Records;
        // Every reload sets all three sort flags back to true.
        model.SortMalfeasance = model.SortJail = model.SortMisdemeanor = true;
        BindingContext = model;
        RecordCollectionView.ItemsSource = model.Records;
    }

    private void ContentPage_Appearing(object sender, EventArgs e)
    {
        LoadContent();
    }

    private void CheckBox_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        // Rebinds the same model and record list without reloading from the cache.
        BindingContext = model;
        RecordCollectionView.ItemsSource = model.Records;
    }
}
