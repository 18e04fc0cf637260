/*
 * Wraps one database record for a view. Notification fires only when a different RecordInstance
 * reference is assigned.
 */
using Microsoft.Maui.Controls;
using TALVOLIN.Database;
using TALVOLIN.Database.Instances;
using TALVOLIN.Utils;
using System.ComponentModel;
using System.Security.Cryptography;

namespace TALVOLIN.ViewModels;

class RecordViewModel : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;
    protected virtual void OnPropertyChanged(string propertyName)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    // -- ATRIBUTY --
    private RecordInstance record;
    public RecordInstance Record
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

    public RecordViewModel() { }
}
