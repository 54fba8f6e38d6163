/*
 * Shows one tip and lets the user suppress it. The tip passed as extra data is kept and its text
 * is shown. The checkbox starts ticked when the registry already hides the tip, and confirming
 * with the box ticked records the tip as hidden.
 */
using System.Windows.Input;
using TellaLin.Enums.Configuration;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>Shows the tip the page was opened with; ticking <see cref="HideTip"/> keeps it from being shown again.</summary>
    public class TipOfTheDayViewModel : TpViewModelBase
    {
        private TipResources tip;

        public string Tip { get => GetPropertyValue(() => Tip); set => SetPropertyValue(() => Tip, value); }

        public bool HideTip { get => GetPropertyValue(() => HideTip); set => SetPropertyValue(() => HideTip, value); }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            if (extraData is TipResources resource)
            {
                tip = resource;
                Tip = resource.ToString();
                // Unticking the box and pressing OK calls nothing, so a tip that is already hidden
                // stays hidden.
                HideTip = !ClientRegistry.IsTipResourceVisible(resource);
            }
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            if (HideTip)
            {
                ClientRegistry.HideTipResource(tip);
            }

            base.ExecuteOkDialogCommand(sender, eventArgs);
        }
    }
}
