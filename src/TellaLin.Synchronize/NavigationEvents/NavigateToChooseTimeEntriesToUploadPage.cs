/*
 * Carries no data; its type alone requests the time-entry selection page.
 */
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;

namespace TellaLin.Synchronize.NavigationEvents
{
    public class NavigateToChooseTimeEntriesToUploadPage
    {
    }
}
