/*
 * Holds the description and solution text for a record form and offers a fixed list of three
 * record types. Their labels mean misdemeanour, criminal offence and prison.
 */
using TALVOLIN.Instances;
using System.Collections.Generic;
using System.ComponentModel;

namespace TALVOLIN.ViewModels;

public class RecordInstanceViewModel : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;
    protected virtual void OnPropertyChanged(string propertyName)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    // -- ATRIBÚTY --
    private string? description;
    public string? Description
    {
        get => description;
        set
        {
            if(description != value)
            {
                description = value;
                OnPropertyChanged(nameof(Description));
            }
        }
    }

    private string? solution;
    public string? Solution
    {
        get => solution;
        set
        {
            if (solution != value)
            {
                solution = value;
                OnPropertyChanged(nameof(Solution));
            }
        }
    }

    private List<RecordTypeInstance> recordTypes = new List<RecordTypeInstance> {
        new RecordTypeInstance("Přestupek", "Vyber pokud se jedná o přestupek"),
        new RecordTypeInstance("Trestní čin", "Vyber pokud se jedná o přestupek"),
        new RecordTypeInstance("Vězení", "Vyber pokus se jedná o záznam z vězení"),
    };
    /// <summary>
    /// Returns the same list instance each time, not a copy, so callers that change it change what
    /// every later read sees.
    /// </summary>
    public List<RecordTypeInstance> RecordTypes => recordTypes;

    public RecordInstanceViewModel() { }
}
