/*
 * Backs a citizen detail view. Setting Citizen also updates IsWanted. The three Sort flags choose
 * which of the citizen's records the Records getter returns, and each flag change re-announces
 * Records so bound lists re-read it. The license flags are plain notifying properties that callers
 * set themselves.
 */
using System.Collections.Generic;
using TALVOLIN.Database;
using TALVOLIN.Database.Instances;
using TALVOLIN.Enums;
using TALVOLIN.Utils;
using Microsoft.Maui.Controls;
using System.ComponentModel;

namespace TALVOLIN.ViewModels;

public class CitizenViewModel : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;
    protected virtual void OnPropertyChanged(string propertyName)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    // -- ATRIBUTY --
    private CitizenInstance citizen;
    public CitizenInstance Citizen
    {
        get => citizen;
        set
        {
            if (citizen != value)
            {
                citizen = value;
                // IsWanted is derived from the new citizen, so a citizen with a Wanted entry shows
                // as wanted at once. A null value would throw here.
                this.IsWanted = value.Wanted != null;
                OnPropertyChanged(nameof(Citizen));
            }
        }
    }

    private bool isWanted;
    public bool IsWanted
    {
        get => isWanted;
        set
        {
            if (isWanted != value)
            {
                isWanted = value;
                OnPropertyChanged(nameof(IsWanted));
            }
        }
    }

    private bool hasDrivingLicense;
    public bool HasDrivingLicense
    {
        get => hasDrivingLicense;
        set
        {
            if (hasDrivingLicense != value)
            {
                hasDrivingLicense = value;
                OnPropertyChanged(nameof(HasDrivingLicense));
            }
        }
    }

    private bool hasGunLicense;
    public bool HasGunLicense
    {
        get => hasGunLicense;
        set
        {
            if (hasGunLicense != value)
            {
                hasGunLicense = value;
                OnPropertyChanged(nameof(HasGunLicense));
            }
        }
    }

    private bool hasBusinessLicense;
    public bool HasBusinessLicense
    {
        get => hasBusinessLicense;
        set
        {
            if (hasBusinessLicense != value)
            {
                hasBusinessLicense = value;
                OnPropertyChanged(nameof(HasBusinessLicense));
            }
        }
    }

    private List<RecordInstance> records;
    public List<RecordInstance> Records
    {
        get
        {
            // Builds a new filtered list on each read. A record is kept when the flag for its type
            // is on, so with all three flags off the result is empty. The stored list itself is
            // never changed by filtering.
            List<RecordInstance> sort = new List<RecordInstance>();

            foreach (RecordInstance record in records)
            {
                if (record.RecordType == (int)RecordType.MISDEDEMEANOR && this.sortMisdemeanor)
                    sort.Add(record);

                if (record.RecordType == (int)RecordType.MALFEASANCE && this.sortMalfeasance)
                    sort.Add(record);

                if (record.RecordType == (int)RecordType.JAIL && this.sortJail)
                    sort.Add(record);
            }

            return sort;
        }
        set
        {
            if (records != value)
            {
                records = value;
                OnPropertyChanged(nameof(Records));
            }
        }

    }

    private bool sortMisdemeanor;
    public bool SortMisdemeanor
    {
        get => sortMisdemeanor;
        set
        {
            if (sortMisdemeanor != value)
            {
                sortMisdemeanor = value;
                OnPropertyChanged(nameof(SortMisdemeanor));
                // Raising Records here makes bindings call the getter again and apply the new
                // filter.
                OnPropertyChanged(nameof(Records));
            }
        }
    }

    private bool sortMalfeasance;
    public bool SortMalfeasance
    {
        get => sortMalfeasance;
        set
        {
            if (sortMalfeasance != value)
            {
                sortMalfeasance = value;
                OnPropertyChanged(nameof(SortMalfeasance));
                OnPropertyChanged(nameof(Records));
            }
        }
    }

    private bool sortJail;
    public bool SortJail
    {
        get => sortJail;
        set
        {
            if (sortJail != value)
            {
                sortJail = value;
                OnPropertyChanged(nameof(SortJail));
                OnPropertyChanged(nameof(Records));
            }
        }
    }

    public ImageSource Photo
    {
        // Computed from the current Citizen on every read; it holds no cached image.
        get => Citizen.LoadImageFromFile();
    }

    public CitizenViewModel() { }
}
