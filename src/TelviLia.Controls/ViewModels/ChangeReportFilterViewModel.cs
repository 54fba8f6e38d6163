using TellaLin.TelviLia.Controls.NavigationEvents;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>Renames a saved report filter or changes who may see it; saving works as for a new filter.</summary>
    public class ChangeReportFilterViewModel : SaveReportFilterViewModel
    {
        public override void InitializePage(object extraData)
        {
            if (extraData is NavigateToChangeReportFilter navigation)
            {
                Authentication = navigation.Authentication;
                TimeEntryFilter = navigation.TimeEntryFilter;
            }

            base.InitializePage(extraData);
        }
    }
}
