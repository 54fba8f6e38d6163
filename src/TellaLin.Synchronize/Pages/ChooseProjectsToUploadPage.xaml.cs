/*
 * Code-behind of the project choice page that mirrors the list's selection into its view model.
 */
using System.Windows.Controls;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Synchronize.ViewModels;

namespace TellaLin.Synchronize.Pages
{
    public partial class ChooseProjectsToUploadPage : Page
    {
        public ChooseProjectsToUploadPage()
        {
            InitializeComponent();
        }

        /// <summary>Keeps the view model's SelectedProjects, which the upload takes, as the list's selection.</summary>
        private void OnProjectsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Assumes the DataContext is a ChooseProjectsToUploadViewModel; removals are applied
            // before additions, so SelectedProjects changes by the same amount as the list's
            // selection.
            var selected = ((ChooseProjectsToUploadViewModel)DataContext).SelectedProjects;
            foreach (ProjectDto project in e.RemovedItems) selected.Remove(project);
            foreach (ProjectDto project in e.AddedItems) selected.Add(project);
        }
    }
}
