/*
 * Code-behind for the startup user-profile view. Besides loading the markup, it handles a
 * selection change by refreshing the password box binding.
 */
using System.Windows.Controls;
using TellaLin.Metro.Wpf.Helper;
using TellaLin.Wpf.Extensions.ViewTemplates;

namespace TellaLin.Watcher.Views
{
    /// <summary>
    /// Interaction logic for StartupUserProfileView.xaml
    /// </summary>
    public partial class StartupUserProfileView : TpApplicationBarView
    {
        public StartupUserProfileView()
        {
            InitializeComponent();
        }

        void ReValidatePassword(object sender, SelectionChangedEventArgs e)
        {
            // UpdateTarget copies the bound source value back into the password box after a
            // selection changes.
            PasswordBox.GetBindingExpression(PasswordBoxAssistant.BoundPasswordProperty).UpdateTarget();
        }
    }
}
