/*
 * Declares an empty class, so an instance carries no data beyond its type.
 */
namespace TellaLin.Wpf.Common.UI.NavigationEvents
{
    public class NavigateToEditProjects
    {
    }
}
