/*
 * Holds the task list shown by a task view. Only assigning a different list reference raises the
 * change event; changing the list's contents in place does not.
 */
using TALVOLIN.Database.Instances;
using System.Collections.Generic;
using System.ComponentModel;

namespace TALVOLIN.ViewModels;

public class TaskViewModel : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;
    protected virtual void OnPropertyChanged(string propertyName)
         => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    // -- ATRIBUTY -- 
    private List<TaskInstance> tasks;
    public List<TaskInstance> Tasks
    {
        get => tasks;
        set
        {
            if (tasks != value)
            {
                tasks = value;
                OnPropertyChanged(nameof(Tasks));
            }
        }
    }

    public TaskViewModel() { }
}
