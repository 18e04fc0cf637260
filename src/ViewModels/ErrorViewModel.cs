/*
 * Carries an error type and message for an error view. Each setter raises PropertyChanged only
 * when the new string differs in value from the stored one.
 */
using Microsoft.Maui.Controls;
using System.ComponentModel;

namespace TALVOLIN.ViewModels;

public class ErrorViewModel : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;
    protected virtual void OnPropertyChanged(string propertyName)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    // -- ATRIBUTY --
    private string errorType;
    public string ErrorType
    {
        get => errorType;
        set
        {
            if (errorType != value)
            {
                errorType = value;
                OnPropertyChanged(nameof(ErrorType));
            }
        }
    }

    private string message;
    public string Message
    {
        get => message;
        set
        {
            if (message != value)
            {
                message = value;
                OnPropertyChanged(nameof(Message));
            }
        }
    }

    public ErrorViewModel() { }
}
