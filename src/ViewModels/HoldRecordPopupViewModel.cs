/*
 * Wraps one hold record for a popup. The change event fires only when a different object reference
 * is assigned to Record.
 */
using TALVOLIN.Instances;
using System.ComponentModel;

namespace TALVOLIN.ViewModels;

public class HoldRecordPopupViewModel : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;
    protected virtual void OnPropertyChanged(string propertyName)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    // -- ATRIBUTY -- 
    private HoldRecordInstance record;
    public HoldRecordInstance Record
    {
        get => record;
        set
        {
            if (record != value)
            {
                record = value;
                OnPropertyChanged(nameof(Record));
            }
        }
    }

    public HoldRecordPopupViewModel() { }
}
