/*
 * Carries no data; its type alone signals showing the navigation area.
 */
namespace TellaLin.Synchronize.NavigationEvents
{
    public class ShowNavigationArea
    {
    }
}
