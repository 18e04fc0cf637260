/*
 * Lists cached records whose citizen can be found, opens a popup for a tapped record, and uploads
 * the listed records to the database when the button is pressed. The list is rebuilt from the
 * cache whenever the page is built, appears, or the record popup closes, so the view model only
 * mirrors the cache.
 */
using Mopups.Services;
using TALVOLIN.Database;
using TALVOLIN.Enums;
using TALVOLIN.Instances;
using TALVOLIN.Popups;
using TALVOLIN.Utils;
using TALVOLIN.ViewModels;

namespace TALVOLIN.Pages;

public partial class HoldRecordsPage : ContentPage
{
    HoldRecordViewModel model;

    public HoldRecordsPage()
    {
        model = new HoldRecordViewModel();
        model.HoldRecords = new();
        UpdateContent();
	}

    private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
    {
        if (e.SelectedItem is not HoldRecordInstance holdRecord)
            return;

        MopupService.Instance.PushAsync(new HoldRecordPopup(model, holdRecord));
        // Subscribed on each selection and removed once the record popup closes.
        MopupService.Instance.Popped += Instance_Popped;
    }

    private void Instance_Popped(object sender, Mopups.Events.PopupNavigationEventArgs e)
    {
        // Other popups, such as the error popup, closing leave the handler subscribed.
        if (e.Page.GetType() != typeof(HoldRecordPopup))
            return;
        MopupService.Instance.Popped -= Instance_Popped;

        UpdateContent();
    }

    private void Button_Clicked(object sender, EventArgs e)
    {
        // Going offline stops the loop, and records not yet sent stay in the cache.
        while (model.HoldRecords.Count > 0)
        {
            if (!CommonUtils.IsInternetAvailable())
            {
                MopupService.Instance.PushAsync(new ErrorPopup(ErrorType.WARN, "Bohuzel nejsi pripojen k internetu. Zkus to prosim pozdeji."));
                break;
            }
            HoldRecordInstance holdRecord = model.HoldRecords[0];
            DatabaseUtils.AddCitizenRecord(holdRecord.Record);
            CacheUtils.Records.Remove(holdRecord.Record);
            model.RemoveFirstHoldRecord();
        }
        UpdateContent();
        CacheUtils.SaveHoldRecords();
    }

    private void UpdateContent()
    {
        // Records whose citizen is missing are skipped here, so the upload loop never reaches
        // them.
        model.HoldRecords.Clear();
        CacheUtils.Records.ForEach(record =>
        {
            var citizen = CacheUtils.GetCitizenById(record.CitizenID);
            if (citizen != null)
                model.HoldRecords.Add(new HoldRecordInstance(record, citizen.Firstname + " " + citizen.Lastname));
        });

        // The view is rebuilt on every refresh before the model is bound again.
        InitializeComponent();
        BindingContext = model;
    }

    private void ContentPage_Appearing(object sender, EventArgs e)
    {
        UpdateContent();
    }
}
