/*
 * Time-entry editor that narrows the inherited task list and supplies a text filter for a picker
 * control. Setting Tasks keeps only child, parent and production-mode tasks, sorted by
 * Description, before storing them in the base property. FilterDelegate exposes a static,
 * case-insensitive substring match that the picker can call per item.
 */
using System.Globalization;
using System.Linq;
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using TellaLin.MVVM.EventAggregation;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.ViewModels;

namespace TellaLin.Studio.ViewModels
{
    public class StudioEditTimeEntryViewModel : EditTimeEntryViewModel
    {
        public StudioEditTimeEntryViewModel(IClientRegistry clientRegistry) : base(clientRegistry, null, null, false, null)
        {
        }

        protected internal StudioEditTimeEntryViewModel(IClientRegistry clientRegistry, ITechLogService techLogService, IEventAggregator eventAggregator) 
                : base(clientRegistry, techLogService,  eventAggregator, false, null)
        {
        }

        public override System.Collections.ObjectModel.ObservableCollection<Wpf.Common.UI.Entities.TaskItem> Tasks
        {
            get { return base.Tasks; }
            set
            {
                // A null list stays null. Otherwise a list holding, for example, "Build"
                // (PARENT_TASK), "Audit" (CHILD_TASK) and one entry of another usage is stored as
                // the two tasks, ordered "Audit" then "Build".
                base.Tasks = value != null
                    ? value
                        .Where(t => t.Usage == TellaLin.Enums.TimeEntries.TimeEntryType.CHILD_TASK
                                    || t.Usage == TellaLin.Enums.TimeEntries.TimeEntryType.PARENT_TASK
                                    || t.Usage == TellaLin.Enums.TimeEntries.TimeEntryType.PRODUCTION_MODE_TASK)
                        .OrderBy(t => t.Description)
                        .ToObservableCollection()
                    : null;
            }
        }

        #region Filter Delegates

        // required for the PickerControl
        private static bool FilterStatic(string text, string filter)
        {
            // An empty or null filter matches every item. Otherwise both strings are lowercased
            // with the current UI culture, so "Design Review" matches the filter "REV".
            return string.IsNullOrEmpty(filter) || text.ToLower(CultureInfo.CurrentUICulture).Contains(filter.ToLower(CultureInfo.CurrentUICulture));
        }

        public Metro.Wpf.Controls.Picker.ListPickerFilterDelegate FilterDelegate { get; } = FilterStatic;

        #endregion
    }
}
