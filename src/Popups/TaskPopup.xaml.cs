/*
 * Displays a task instance in a popup whose XAML bindings read from it, and closes the popup when
 * its button is pressed.
 */
using Mopups.Pages;
using Mopups.Services;
using TALVOLIN.Database.Instances;

namespace TALVOLIN.Popups
{
    public partial class TaskPopup : PopupPage
    {
        public TaskInstance task;

        public TaskPopup(TaskInstance task)
        {
            this.task = task;
            InitializeComponent();
            BindingContext = task;
        }

        private void Button_Pressed(object sender, EventArgs e)
        {
            // Removes the topmost popup from the Mopups stack without awaiting the returned task.
            MopupService.Instance.PopAsync();
        }
    }
}
