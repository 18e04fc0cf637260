/*
 * Exposes the hold-record collection for a list view and removes entries from it. Each removal
 * also raises PropertyChanged for HoldRecords, on top of the collection's own change events.
 */
using Microsoft.Maui.Controls;
using TALVOLIN.Enums;
using TALVOLIN.Instances;
using TALVOLIN.Popups;
using TALVOLIN.Utils;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace TALVOLIN.ViewModels;

public class HoldRecordViewModel : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;
    protected virtual void OnPropertyChanged(string propertyName)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    // -- ATRIBUTY -- 
    private ObservableCollection<HoldRecordInstance> holdRecords;
    public ObservableCollection<HoldRecordInstance> HoldRecords
    {
        get => holdRecords;
        set
        {
            if (holdRecords != value)
            {
                holdRecords = value;
                OnPropertyChanged(nameof(HoldRecords));
            }
        }
    }

    public void RemoveHoldRecord(HoldRecordInstance record)
    {
        HoldRecords.Remove(record);
        OnPropertyChanged(nameof(HoldRecords));
    }

    public void RemoveFirstHoldRecord()
    {
        // Throws ArgumentOutOfRangeException when the collection is empty.
        HoldRecords.RemoveAt(0);
        OnPropertyChanged(nameof(HoldRecords));
    }

    public HoldRecordViewModel() { }
}
