/*
 * Shows a popup page whose bindings read the given record through a view model that holds it.
 */
using Mopups.Pages;
using TALVOLIN.Database.Instances;
using TALVOLIN.ViewModels;

namespace TALVOLIN.Popups;

public partial class RecordPopup : PopupPage
{
    private RecordViewModel model;
    public RecordPopup(RecordInstance record)
    {
        InitializeComponent();

        model = new RecordViewModel();
        model.Record = record;
        // Set last, so the bindings first read a model that already holds the record.
        this.BindingContext = model;
    }
}
