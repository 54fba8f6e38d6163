/*
 * Carries no data; its type alone requests the project selection page.
 */
namespace TellaLin.Synchronize.NavigationEvents
{
    public class NavigateToChooseProjectsToUploadPage
    {
    }
}
