/*
 * Declares an empty class whose instance carries nothing but its type.
 */
namespace TellaLin.Wpf.Common.UI.NavigationEvents
{
    public class NavigateToLicenseExpired
    {
    }
}
