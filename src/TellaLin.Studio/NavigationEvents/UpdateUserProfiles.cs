/*
 * Message carrying the enabled user profiles together with the studio settings. Both are set once
 * in the constructor and exposed as read-only properties.
 */
using System.Collections.Generic;
using TellaLin.Studio.Entities;

namespace TellaLin.Studio.NavigationEvents
{
    public class UpdateUserProfiles
    {
        public UpdateUserProfiles(IEnumerable<UserProfileItem> enabledProfiles, IRegRentaVioSettings settings)
        {
            EnabledProfiles = enabledProfiles;
            StudioSettings = settings;
        }

        public IEnumerable<UserProfileItem> EnabledProfiles { get; }

        public IRegRentaVioSettings StudioSettings { get; }
    }
}
