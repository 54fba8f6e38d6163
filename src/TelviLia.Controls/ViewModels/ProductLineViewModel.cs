/*
 * Lets a dialog choose a product line. InitializePage copies the value from a
 * NavigateToChooseProductLine payload, OK stays disabled while the choice is ProductLine.None, and
 * on OK the chosen value is written back into that same payload object before the base handler
 * runs.
 */
using System.Windows.Input;
using TellaLin.Enums.Core;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.TelviLia.Controls.ViewModels {
    public class ProductLineViewModel : TpViewModelBase {
        /// <summary>
        /// Kept so OK can return the choice. It is null when the payload had another type, and then
        /// OK only runs the base handler.
        /// </summary>
        private NavigateToChooseProductLine message;

        public override void Initialize() {
            base.Initialize();
            // Lets OK availability follow ProductLine as it changes.
            AddPropertyChangedNotification(() => ProductLine, OkDialogCommand);
        }

        public override void InitializePage(object extraData) {
            base.InitializePage(extraData);
            message = extraData as NavigateToChooseProductLine;
            if(message != null) {
                ProductLine = message.ProductLine;
            }
        }

        public ProductLine ProductLine {
            get {
                return GetPropertyValue(() => ProductLine);
            }
            set {
                SetPropertyValue(() => ProductLine, value, NotifyChangeType.None);
            }
        }

        public override void CanExecuteOkDialogCommand(object sender, CanExecuteRoutedEventArgs eventArgs) {
            base.CanExecuteOkDialogCommand(sender, eventArgs);
            eventArgs.CanExecute &= ProductLine != ProductLine.None;
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs) {
            if(message != null) {
                message.ProductLine = ProductLine;
            }
            base.ExecuteOkDialogCommand(sender, eventArgs);
        }
    }
}
