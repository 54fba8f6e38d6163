/*
 * Carries no data; its type alone signals hiding the navigation area.
 */
namespace TellaLin.Synchronize.NavigationEvents
{
    public class HideNavigationArea
    {
    }
}
