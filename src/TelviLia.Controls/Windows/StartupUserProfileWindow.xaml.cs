/*
 * Makes the user-profile selector and bound-password bindings read their sources again when
 * related values change. It also rebuilds a menu of recent database connections, one entry per
 * connection. Clicking an entry saves that connection and then broadcasts ConnectionChangedEvent
 * through the kernel's event aggregator.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using TellaLin.Business.Client;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.MVVM.Controller;
using TellaLin.TelviLia.Controls.Controls.PasswortBox;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.Wpf.Common.UI.Controls.AutoCompleteTextBox;
using TellaLin.Wpf.Common.UI.Events;

namespace TellaLin.TelviLia.Controls.Windows;

public partial class StartupUserProfileWindow : TpWindow
{
    public StartupUserProfileWindow()
    {
        InitializeComponent();
    }

    /// <summary>
    /// UpdateTarget copies the current source values back into the selector and password box, so
    /// the display and binding state match the source after the triggering property change.
    /// </summary>
    private void ReValidate(object sender, DependencyPropertyChangedEventArgs e)
    {
        SelectedUserProfile.GetBindingExpression(Selector.SelectedItemProperty).UpdateTarget();
        PasswordBox.GetBindingExpression(PasswordBoxAssistant.BoundPasswordProperty).UpdateTarget();
    }

    /// <summary>
    /// A selection change refreshes only the password binding, not the profile selector.
    /// </summary>
    private void ReValidatePassword(object sender, SelectionChangedEventArgs e)
    {
        PasswordBox.GetBindingExpression(PasswordBoxAssistant.BoundPasswordProperty).UpdateTarget();
    }

    private void OnUpdateRecentDatabases(object sender, RoutedEventArgs e)
    {
        try
        {
            // Clearing first stops repeated calls from stacking duplicate entries. If loading
            // throws partway, the menu keeps only the items added before the failure.
            RecentDatabases.Items.Clear();

            // Only SQLite and MariaDB connections are listed. Recent connections of any other
            // database type are skipped.
            foreach (var connection in ClientFactory.TelviLiaProvider.GetLastConnections().Where(c =>
                         c.TpDatabaseType == TpDatabaseType.Sqlite || c.TpDatabaseType == TpDatabaseType.MariaDb))
            {
                var databaseItem = new MenuItem
                {
                    Header = connection.DisplayName
                };

                // Each click handler captures its own connection, so clicking an entry saves
                // exactly that entry's connection.
                var connection1 = connection;
                databaseItem.Click += (x, y) =>
                {
                    // The connection is saved before the event is published, so it is already
                    // stored when subscribers receive ConnectionChangedEvent.
                    ClientFactory.TelviLiaProvider.SaveConnection(connection1);
                    Kernel.Instance.EventAggregator.PublishMessage(new ConnectionChangedEvent());
                };

                RecentDatabases.Items.Add(databaseItem);
            }
        }
        catch (Exception ex)
        {
            // A failure while building the menu is shown to the user with this window as owner.
            // Exceptions raised later inside the click handlers are outside this try.
            MessageBox.Show(this, ex.Message, "Exception", MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }
    }
}
