/*
 * Declares read-write settings for a window: title and subtitle text, a closing password, enabled
 * user profiles, a closing countdown and a full-screen flag.
 */
using System.Collections.Generic;

namespace TellaLin.UIDataModel.Settings
{
    public interface IRegRentaVioSettings
    {
        string TitleText { get; set; }

        string SubTitleText { get; set; }

        string PasswordForClosing { get; set; }

        List<string> EnabledUserProfiles { get; set; }

        int ClosingCountdown { get; set; }
        bool RentaVioWindowFullScreen { get; set; }
    }
}
