/*
 * Drives an assistant page that shows a title, help text and image, all copied with the
 * authentication and an optional continuation from a NavigateToDeviceHelp payload in
 * InitializePage. NextStep runs that continuation when present, otherwise it publishes navigation
 * to the terminal overview using the stored authentication. Both step buttons are disabled while
 * IsLoading is true.
 */
using System;
using TellaLin.Datafox.Client.NavigationEvents;
using TellaLin.Wpf.Common.UI;
using TellaLin.Wpf.Common.UI.Assistent;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.Datafox.Client.ViewModels
{
    public class DeviceHelpViewModel : TpAssistantViewModel
    {
        #region constructor

        public DeviceHelpViewModel()
            : base((IClientRegistry)null)
        {
        }

        #endregion

        #region methods

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            // A null or differently typed payload leaves only the base initialization done, so the
            // properties keep whatever values they held before.
            var data = extraData as NavigateToDeviceHelp;
            if (data == null)
            {
                return;
            }

            this.Authentication = data.Authentication;
            NextStepAction = data.NextStep;
            ImageUrl = data.ImageUrl;
            HelpText = data.HelpText;
            Title = data.Title;
        }

        #endregion

        #region Properties

        public string Title
        {
            get { return GetPropertyValue(() => Title); }
            set { SetPropertyValue(() => Title, value); }
        }

        public string HelpText
        {
            get { return GetPropertyValue(() => HelpText); }
            set { SetPropertyValue(() => HelpText, value); }
        }

        public string ImageUrl
        {
            get { return GetPropertyValue(() => ImageUrl); }
            set { SetPropertyValue(() => ImageUrl, value); }
        }

        /// <summary>
        /// This is set only from the payload, and a null value makes NextStep fall back to the
        /// terminal-overview navigation.
        /// </summary>
        public Action NextStepAction { get; private set; }

        public override bool IsNextStepEnabled
        {
            get { return !IsLoading; }
        }

        public override bool IsPreviousStepEnabled
        {
            get { return !IsLoading; }
        }

        #endregion

        #region overrides

        public override void NextStep()
        {
            // The supplied action replaces the default navigation entirely, and the return stops
            // both from happening.
            if (NextStepAction != null)
            {
                NextStepAction();
                return;
            }
            EventAggregator.PublishMessage(new NavigateToTerminalOverview(Authentication));
        }

        #endregion
    }
}
