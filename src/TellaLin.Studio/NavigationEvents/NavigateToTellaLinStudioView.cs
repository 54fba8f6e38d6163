using System.Collections.Generic;
using TellaLin.Studio.Entities;

namespace TellaLin.Studio.NavigationEvents
{
    /// <summary>
    /// Event for the navigation to the tellalin studio view
    /// </summary>
    public class NavigateToTellaLinStudioView
    {
        #region Constructor

        /// <summary>
        /// Ctor of the class
        /// </summary>
        /// <param name="enabledProfiles">List of enabled user profiles</param>
        /// <param name="settings">Studio settings</param>
        public NavigateToTellaLinStudioView(IEnumerable<UserProfileItem> enabledProfiles, IRegRentaVioSettings settings)
        {
            // The sequence is kept as given and not materialised, so a lazy query runs again for
            // each reader. The settings are the same instance, so later changes show through this
            // event.
            EnabledProfiles = enabledProfiles;
            StudioSettings = settings;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Getter/Setter of the property EnabledProfiles
        /// </summary>
        public IEnumerable<UserProfileItem> EnabledProfiles { get; private set; }

        /// <summary>
        /// Getter/Setter of the property StudioSettings
        /// </summary>
        public IRegRentaVioSettings StudioSettings { get; private set; }

        #endregion
    }
}
