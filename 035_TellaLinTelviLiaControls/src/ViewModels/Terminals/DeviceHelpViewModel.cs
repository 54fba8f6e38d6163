/*
 * Shows a help page inside the terminal assistant. InitializePage copies the authentication,
 * next-step callback, image URL, help text and title from a NavigateToDeviceHelp message onto
 * bindable properties. NextStep then runs the supplied callback if there is one. Otherwise it
 * publishes a NavigateToTerminalOverview message carrying the stored authentication.
 */
using System;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.TelviLia.Controls.NavigationEvents.Terminals;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.TelviLia.Controls.ViewModels.Terminals
{
    public class DeviceHelpViewModel : TpAssistantViewModel
    {
        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);

            var navigationParameters = extraData as NavigateToDeviceHelp;

            // A null extraData, or one of another type, leaves every property unset, so a later
            // NextStep publishes the overview message with a null Authentication.
            if (navigationParameters == null)
            {
                return;
            }

            Authentication = navigationParameters.Authentication;
            NextStepAction = navigationParameters.NextStep;
            ImageUrl = navigationParameters.ImageUrl;
            HelpText = navigationParameters.HelpText;
            Title = navigationParameters.Title;
        }

        #region Properties

        public string Title
        {
            get => GetPropertyValue(() => Title);
            set => SetPropertyValue(() => Title, value);
        }

        public string HelpText
        {
            get => GetPropertyValue(() => HelpText);
            set => SetPropertyValue(() => HelpText, value);
        }

        public string ImageUrl
        {
            get => GetPropertyValue(() => ImageUrl);
            set => SetPropertyValue(() => ImageUrl, value);
        }

        public Action NextStepAction { get; private set; }

        public override bool IsNextStepEnabled => !IsLoading;

        public override bool IsPreviousStepEnabled => !IsLoading;

        #endregion

        #region Navigation Properties

        public TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication Authentication { get; private set; }

        #endregion

        #region Navigation

        public override void NextStep()
        {
            // A supplied callback replaces the default navigation entirely; the return keeps the
            // overview message from also being published.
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
