/*
 * Code-behind that loads the view's XAML and, through two focus event handlers, sets the view
 * model's DescriptionOwnsFocus flag to true on gaining focus and false on losing it.
 */
using System.Windows;
using TellaLin.Watcher.ViewModels;
using TellaLin.Wpf.Extensions.ViewTemplates;
using TellaLin.Metro.Wpf.Controls.TextBox;

namespace TellaLin.Watcher.Views
{
    public partial class EditProjectView : TpApplicationBarView
    {
        public EditProjectView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Both handlers need DataContext to be an EditProjectViewModel; any other value makes the
        /// cast throw.
        /// </summary>
        private void OnDescriptionGetFocus(object sender, RoutedEventArgs e)
        {
            ((EditProjectViewModel)this.DataContext).DescriptionOwnsFocus = true;
        }

        private void OnDescriptionLostFocus(object sender, RoutedEventArgs e)
        {
            ((EditProjectViewModel)this.DataContext).DescriptionOwnsFocus = false;
        }
    }
}
