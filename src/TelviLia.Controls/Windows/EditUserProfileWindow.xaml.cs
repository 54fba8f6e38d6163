/*
 * Code-behind for a TpWindow that refreshes several bindings on user input, pulling current source
 * values back into the controls.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using TellaLin.TelviLia.Controls.Core;

namespace TellaLin.TelviLia.Controls.Windows
{
    public partial class EditUserProfileWindow : TpWindow
    {
        public EditUserProfileWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Selection-changed handler that calls UpdateTarget on three selectors, so each
        /// SelectedItem again shows the value its bound source now holds.
        /// </summary>
        private void RevalidateControls(object sender, SelectionChangedEventArgs e)
        {
            this.OvertimeLimitation.GetBindingExpression(Selector.SelectedItemProperty).UpdateTarget();
            this.LeaveCarryForwards.GetBindingExpression(Selector.SelectedItemProperty).UpdateTarget();
            this.LeaveExpirations.GetBindingExpression(Selector.SelectedItemProperty).UpdateTarget();
        }
        /// <summary>
        /// Text-changed handler that re-reads the bound source into PwdBox's BoundPassword attached
        /// property.
        /// </summary>
        private void UpdatePwdBoxBinding(object sender, TextChangedEventArgs e)
        {
            this.PwdBox.GetBindingExpression(TelviLia.Controls.Controls.PasswortBox.PasswordBoxAssistant.BoundPasswordProperty).UpdateTarget();
        }
    }
}
