/*
 * Window code-behind that, when a new row is added, supplies a string SelectedResource and
 * subscribes its selection-change event to the view model's UpdateMultiSelection.
 */
namespace TellaLin.TelviLia.Controls.CustomFieldsEditor
{
    using System.Windows;
    using System.Windows.Controls;
    using TellaLin.TelviLia.Controls.Core;
    using TellaLin.Wpf.Common.UI.Entities;
    using TellaLin.Wpf.Extensions.Entities;
    /// <summary>
    /// Interaction logic for EditCustomFieldWindow.xaml
    /// </summary>
    public partial class EditCustomFieldWindow : TpWindow
    {
        public EditCustomFieldWindow()
        {
            InitializeComponent();
        }

        private void OnAddingNewItem(object sender, AddingNewItemEventArgs e)
        {
            // Setting NewItem makes this object the new row instead of one the control would
            // construct itself.
            e.NewItem = new SelectedResource<string>();
            // If DataContext is not an EditCustomFieldViewModel, the row is still added but its
            // selection changes reach no handler.
            if (e.NewItem is SelectedResource<string> selectedResource
                && this.DataContext is EditCustomFieldViewModel editCustomFieldViewModel)
            {
                selectedResource.OnSelectionChanged += editCustomFieldViewModel.UpdateMultiSelection;
            }
        }
    }
}
