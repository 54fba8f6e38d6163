/*
 * Declares read-write settings: two display texts, a password string, a list of enabled user
 * profile names, a countdown number and a full-screen flag.
 */
using System.Collections.Generic;

namespace TellaLin.Studio.Entities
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
