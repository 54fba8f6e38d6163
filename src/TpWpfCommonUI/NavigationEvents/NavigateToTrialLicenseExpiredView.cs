/*
 * Declares an empty class that has no members and carries no data.
 */
namespace TellaLin.Wpf.Common.UI.NavigationEvents
{
    public class NavigateToTrialLicenseExpired
    {
    }
}
