/*
 * Collects the address of an iCal file and checks that it is an absolute URI. On OK it writes the
 * trimmed value back into the navigation message that opened the dialog, so the caller reads the
 * result from its own message object.
 */
using System.Collections.Generic;
using System.Windows.Input;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Resources;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>Asks for the address of an iCal (.ics) file of public holidays; OK hands it back in the message.</summary>
    public class DownloadICSFileViewModel : TpViewModelBase
    {
        /// <summary>
        /// The message is kept because it carries the result back to the caller.
        /// </summary>
        private NavigateToDownloadICSFile navigation;

        public string DownloadUrl { get => GetPropertyValue(() => DownloadUrl); set => SetPropertyValue(() => DownloadUrl, value); }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            navigation = extraData as NavigateToDownloadICSFile;
            DownloadUrl = navigation?.DownloadUrl;
        }

        public override Dictionary<string, string> ValidateViewModel()
        {
            var errors = base.ValidateViewModel();
            // IsWellFormedUriString returns false for null or empty text, so an empty field fails
            // too. A relative value such as holidays.ics is also rejected.
            if (!System.Uri.IsWellFormedUriString(DownloadUrl, System.UriKind.Absolute))
            {
                errors.Add(nameof(DownloadUrl), string.Format(CoreStrings.MandatoryField, Holidays.DownloadUrl));
            }

            return errors;
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Only the copy written back is trimmed; the bound DownloadUrl keeps any surrounding
            // spaces.
            navigation.DownloadUrl = DownloadUrl.Trim();
            base.ExecuteOkDialogCommand(sender, eventArgs);
        }
    }
}
