/*
 * Shows the team's task list and opens a popup for the task the user picks. The list is reloaded
 * from CacheUtils when the page is constructed and each time it appears.
 */
using System;
using Microsoft.Maui.Controls;
using Mopups.Services;
using TALVOLIN.Database.Instances;
using TALVOLIN.Popups;
using TALVOLIN.Utils;
using TALVOLIN.ViewModels;
namespace TALVOLIN.Pages;
	
public partial class TaskPage : ContentPage
{
    TaskViewModel viewModel;

    public TaskPage()
    {
        InitializeComponent();
        viewModel = new TaskViewModel();

        UpdateContent();
    }

    private void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
    {
        var taskInstance = args.SelectedItem as TaskInstance;

        MopupService.Instance.PushAsync(new TaskPopup(taskInstance), true);
    }

    private void UpdateContent()
    {
        viewModel.Tasks = CacheUtils.TeamTasks;
        BindingContext = viewModel;
    }

    /// <summary>
    /// Reloads on every appearance, so changes to the cached team tasks made while the page was
    /// hidden show up.
    /// </summary>
    private void ContentPage_Appearing(object sender, EventArgs e)
    {
        UpdateContent();
    }
}
