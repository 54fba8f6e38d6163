namespace TellaLin.Studio.NavigationEvents
{
    /// <summary>
    /// Event for the navigation to the start view
    /// </summary>
    public class NavigateToStartView
    {
    }
}
