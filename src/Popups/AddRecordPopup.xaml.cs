/*
 * Collects a new record for one citizen, checks it, and stores it. The save handler requires a
 * selected type, a description and a solution, and rejects a record if the same logged-in
 * policeman added one for this citizen in the last five minutes. When online, the record goes to
 * the database. Otherwise it is appended to a local JSON file and the in-memory record list.
 * Either success adds it to the citizen's cached records, sets CacheUtils.RecordSaveStatus (1
 * online, 2 offline) and closes the popup, while a failed JSON write sets -1 and leaves it open.
 */
using Mopups.Pages;
using Mopups.Services;
using Newtonsoft.Json;
using TALVOLIN.Utils;
using TALVOLIN.ViewModels;
using TALVOLIN.Database;
using TALVOLIN.Database.Instances;
using TALVOLIN.Enums;

namespace TALVOLIN.Popups;

public partial class AddRecordPopup : PopupPage
{
    /// <summary>
    /// Binding context of the page; the typed description, solution and type list are read from it.
    /// </summary>
    RecordInstanceViewModel model;
    CitizenInstance citizen;

    public AddRecordPopup(CitizenInstance citizen)
	{
		InitializeComponent();
        model = new RecordInstanceViewModel();
        this.citizen = citizen;
        BindingContext = model;
    }

    private void CloseButtonClicked(object sender, EventArgs e)
    {
        MopupService.Instance.PopAsync();
    }

    private void SaveButtonClicked(object sender, EventArgs e)
    {
        if (RecordTypesListView.SelectedItem == null || string.IsNullOrEmpty(model.Description) || string.IsNullOrEmpty(model.Solution))
        {
            MopupService.Instance.PushAsync(new ErrorPopup(ErrorType.WARN, "První musíš vyplnit popisek, výsledek řešení a vybrat typ záznamu"));
            return;
        }
        if (CheckDuplicity())
        {
            MopupService.Instance.PushAsync(new ErrorPopup(ErrorType.WARN, "Tento záznam je již vytvořen. Prosím vyčkej 5 minut nebo vypiš záznam jinak"));
            return;
        }
        // Index of the selection among the first three entries of model.RecordTypes, e.g.
        // selecting the second entry gives 1; stays -1 if none match.
        int recordType = -1;
        for (int i = 0; i < 3; i++)
        {
            if (model.RecordTypes[i].Equals(RecordTypesListView.SelectedItem))
            {
                recordType = i;
                break;
            }
        }
        RecordInstance record = new RecordInstance(-1, recordType, DateTime.Now, model.Description, model.Solution, CacheUtils.LoggedPoliceman.Fullname);
        record.CitizenID = citizen.ID;
        record.PoliceManID = CacheUtils.LoggedPoliceman.ID;
        if (CommonUtils.IsInternetAvailable()) 
        {
            DatabaseUtils.AddCitizenRecord(record);
            UpdateCache(record);
            CacheUtils.RecordSaveStatus = 1;
            MopupService.Instance.PopAsync();
        }
        else
        {
            // The popup closes only when the file write succeeds.
            if (SaveJson(record))
            {
                CacheUtils.Records.Add(record);
                UpdateCache(record);
                CacheUtils.RecordSaveStatus = 2;
                MopupService.Instance.PopAsync();
            }
            else
            {
                CacheUtils.RecordSaveStatus = -1;
            }
        }
    }

    void UpdateCache(RecordInstance record)
    {
        // Uses the cached citizen looked up by ID, not the citizen passed in, then persists the
        // whole cache.
        CacheUtils.GetCitizenById(record.CitizenID).Records.Add(record);
        CacheUtils.SaveCacheLocal();
    }

    private bool SaveJson(RecordInstance record)
    {
        try
        {
            List<RecordInstance> records = new List<RecordInstance>();
            // A missing file starts an empty list, and the full list is rewritten on every save.
            if (File.Exists(CommonUtils.RECORDS_FILE_PATH))
            {
                // Read stored records from the records file if it exists
                records = JsonConvert.DeserializeObject<List<RecordInstance>>(File.ReadAllText(CommonUtils.RECORDS_FILE_PATH));
            }
            // Add new record to the list
            records.Add(record);
            // Serialize updated list to JSON format
            string updatedData = JsonConvert.SerializeObject(records);
            // Write JSON data back to the records file
            File.WriteAllText(CommonUtils.RECORDS_FILE_PATH, updatedData);
            return true;
        }
        catch (Exception ex)
        {
            LogUtils.Log(LogType.ERROR, "Error while saving record json: " + ex.Message);
            return false;
        }
    }

    private bool CheckDuplicity() 
    {
        foreach (RecordInstance record in CacheUtils.GetCitizenById(citizen.ID).Records)
        {
            if (record.PoliceManID == CacheUtils.LoggedPoliceman.ID)
            {
                // A record created at 10:00 blocks new ones until 10:05 inclusive.
                if (record.CreateDate.AddMinutes(5) >= DateTime.Now)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
