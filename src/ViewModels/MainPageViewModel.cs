/*
 * Holds the registration code typed on the main page and raises PropertyChanged only when the
 * value changes.
 */
using System.ComponentModel;

namespace TALVOLIN.ViewModels;

public class MainPageViewModel : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;
    protected virtual void OnPropertyChanged(string propertyName)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    // -- ATRIBUTY --
    private string regCode;
    public string RegCode
    {
        get => regCode;
        set
        {
            if (regCode != value)
            {
                regCode = value;
                OnPropertyChanged(nameof(RegCode));
            }
        }
    }

    public MainPageViewModel() { }
}
