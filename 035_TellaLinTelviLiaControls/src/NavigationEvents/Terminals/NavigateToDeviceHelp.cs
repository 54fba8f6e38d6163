using System;
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents.Terminals
{
    /// <summary>
    /// Message for one help step: image, title and text to show, plus the action that moves on to
    /// the next step.
    /// </summary>
    public class NavigateToDeviceHelp
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NavigateToDeviceHelp"/> class.
        /// </summary>
        /// <param name="authentication">Contains the authentication information</param>
        /// <param name="nextStep">The action to go to the next step</param>
        /// <param name="imageUrl">The image URL to show in the UI</param>
        /// <param name="title">The title of the device help</param>
        /// <param name="helpText">The help text for the user</param>
        public NavigateToDeviceHelp(TpAuthentication authentication, string imageUrl, string title, string helpText, Action nextStep)
        {
            // The constructor order is image URL, title, help text, then next step. The first
            // three are all strings, so swapped arguments still compile. No value is checked for
            // null.
            Authentication = authentication;
            NextStep = nextStep;
            ImageUrl = imageUrl;
            HelpText = helpText;
            Title = title;
        }

        /// <summary>
        /// Gets the current authentication
        /// </summary>
        public TpAuthentication Authentication { get; private set; }

        /// <summary>
        /// Gets the action for the next step 
        /// </summary>
        public Action NextStep { get; private set; }

        /// <summary>
        /// Gets the URL of the image to show
        /// </summary>
        public string ImageUrl { get; private set; }
        
        /// <summary>
        /// Gets the current help text for the user
        /// </summary>
        public string HelpText { get; private set; }
        
        /// <summary>
        /// Gets the current title
        /// </summary>
        public string Title { get; private set; }
    }
}
