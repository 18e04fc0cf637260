/*
 * Shows one held record as a QR code and lets the user either upload it to the database or discard
 * it. Both actions remove the record from the cache list and the hold view model, save the cache,
 * then close the popup. Uploading needs an internet connection.
 */
using Mopups.Services;
using Newtonsoft.Json;
using TALVOLIN.Database;
using TALVOLIN.Enums;
using TALVOLIN.Instances;
using TALVOLIN.ViewModels;

namespace TALVOLIN.Popups;

public partial class HoldRecordPopup
{
    /// <summary>
    /// Bound as the page's BindingContext; its Record is set only after InitializeComponent.
    /// </summary>
    private HoldRecordPopupViewModel model;
    private HoldRecordViewModel holdRecordViewModel;
    
    public HoldRecordPopup(HoldRecordViewModel holdRecordViewModel, HoldRecordInstance record)
    {
        this.holdRecordViewModel = holdRecordViewModel;
        this.model = new();
        InitializeComponent();
        
        model.Record = record;
        BindingContext = model;
    }

    private void SynchronizeButtonClicked(object? sender, EventArgs e)
    {
        // When offline, a warning popup is shown and the record stays held and cached.
        if (!Utils.CommonUtils.IsInternetAvailable())
        {
            MopupService.Instance.PushAsync(new ErrorPopup(ErrorType.WARN, "Nelze se připojit k internetu a tedy nelze uložit záznam do databáze. Prosím zkus to později nebo načti QR kód v HQ"), true);
            return;
        }

        // The record is written to the database before it is dropped from the cache and saved, so
        // a failure here leaves it held.
        DatabaseUtils.AddCitizenRecord(model.Record.Record);
        Utils.CacheUtils.Records.Remove(model.Record.Record);
        holdRecordViewModel.RemoveHoldRecord(model.Record);
        Utils.CacheUtils.SaveHoldRecords();
        MopupService.Instance.PopAsync();
    }

    private void MarkDoneButtonClicked(object? sender, EventArgs e)
    {
        // Discards the record without writing it to the database.
        Utils.CacheUtils.Records.Remove(model.Record.Record);
        holdRecordViewModel.RemoveHoldRecord(model.Record);
        Utils.CacheUtils.SaveHoldRecords();
        MopupService.Instance.PopAsync();
    }

    private void PopupPage_Loaded(object? sender, EventArgs e)
    {
        // The whole instance is serialized to JSON and encoded with medium error correction.
        var qr = Net.Codecrete.QrCodeGenerator.QrCode.EncodeText(JsonConvert.SerializeObject(model.Record), Net.Codecrete.QrCodeGenerator.QrCode.Ecc.Medium);
        // The bitmap goes to one fixed temp path, overwritten on each load, and the image loads it
        // from there.
        File.WriteAllBytes(Utils.CommonUtils.TEMP_QR_FILE_PATH, qr.ToBmpBitmap(3, 5));
        QrImage.Source = Utils.CommonUtils.TEMP_QR_FILE_PATH;
    }
}
