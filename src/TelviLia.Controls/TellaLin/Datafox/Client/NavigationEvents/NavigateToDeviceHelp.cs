/*
 * Payload for a help page that bundles the authentication, an image URL, a title, a help text and
 * an optional follow-up action. All five values are set once in the constructor and have private
 * setters, so they cannot change after construction.
 */
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Datafox.Entities;
using System;

namespace TellaLin.Datafox.Client.NavigationEvents
{
    public class NavigateToDeviceHelp
    {
        public NavigateToDeviceHelp(TpAuthentication authentication, string imageUrl, string title, string helpText,
                                    Action nextStep = null)
        {
            Authentication = authentication;
            NextStep = nextStep;

            ImageUrl = imageUrl;
            HelpText = helpText;
            Title = title;
        }

        public TpAuthentication Authentication { get; private set; }

        public Action NextStep { get; private set; }

        public string ImageUrl { get; private set; }
        public string HelpText { get; private set; }
        public string Title { get; private set; }
    }
}
