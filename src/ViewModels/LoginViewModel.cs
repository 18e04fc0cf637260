/*
 * Holds the login form state: two mode flags and the typed login text. UseId and UseRegCode are
 * stored independently, and nothing in this class keeps exactly one of them set. Each setter
 * notifies only when the value actually changes.
 */
using System.ComponentModel;

namespace TALVOLIN.ViewModels;

class LoginViewModel : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;
    protected virtual void OnPropertyChanged(string propertyName)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    // -- ATRIBUTY -- 
    private bool useId;
    public bool UseId
    {
        get => useId;
        set
        {
            if (useId != value)
            {
                useId = value;
                OnPropertyChanged(nameof(UseId));
            }
        }
    }

    private bool useRegCode;
    public bool UseRegCode
    {
        get => useRegCode;
        set
        {
            if (useRegCode != value)
            {
                useRegCode = value;
                OnPropertyChanged(nameof(UseRegCode));
            }
        }
    }

    private string login;
    public string Login
    {
        get => login;
        set
        {
            if (login != value)
            {
                login = value;
                OnPropertyChanged(nameof(Login));
            }
        }
    }

    public LoginViewModel() {}
}
