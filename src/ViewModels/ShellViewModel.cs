/*
 * Holds the shell-wide sync time, sync status and logged-in officer. CacheUtils sets the sync
 * fields after each load attempt, to ✅ or ❌, and Successlogin sets Police.
 */
using TALVOLIN.Database.Instances;
using TALVOLIN.Utils;
using System;
using System.ComponentModel;

namespace TALVOLIN.ViewModels;

public class ShellViewModel : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;
    protected virtual void OnPropertyChanged(string propertyName)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    // -- ATRIBUTY --
    private DateTime lastSyncDate;
    public DateTime LastSyncDate
    {
        get => lastSyncDate;
        set
        {
            // Assigning the same DateTime again raises nothing, so only a changed timestamp
            // refreshes the view.
            if (lastSyncDate != value)
            {
                lastSyncDate = value;
                OnPropertyChanged(nameof(LastSyncDate));
            }
        }
    }

    public string lastSyncStatus;
    public string LastSyncStatus
    {
        get => lastSyncStatus;
        set
        {
            if (lastSyncStatus != value)
            {
                lastSyncStatus = value;
                OnPropertyChanged(nameof(LastSyncStatus));
            }
        }
    }

    private PoliceManInstance police;
    public PoliceManInstance Police
    {
        get => police;
        set
        {
            if (police != value)
            {
                police = value;
                OnPropertyChanged(nameof(Police));
            }
        }
    }

    public ShellViewModel() { }
}
