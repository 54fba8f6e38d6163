/*
 * Carries no data; its type alone requests the synchronization choice page.
 */
namespace TellaLin.Synchronize.NavigationEvents
{
    public class NavigateToChooseSynchronizationPage
    {
    }
}
