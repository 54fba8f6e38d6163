/*
 * View model of one task for lists, holding plain settable properties with no change notification.
 * Initialize and InitializePage do nothing. Its one piece of logic is a case-insensitive text
 * filter on the description.
 */
using System;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Enums.TimeEntries;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.Wpf.Common.UI.Entities
{
    public class TaskItem : TpViewModelBase
    {
        public TaskItem(IClientRegistry clientRegistry) : base(clientRegistry, null, null)
        {
        }

        public Guid Id { get; set; }
        public string Description { get; set; }
        public string TaskNameId { get; set; }
        public bool IsDeleted { get; set; }
        public TimeEntryType Usage { get; set; }
        public TaskDto TaskBacking { get; set; }

        public override void Initialize()
        {
        }

        public override void InitializePage(object extraData)
        {
        }

        /// <summary>An empty filter accepts every task; otherwise the description must contain it, ignoring case.</summary>
        public bool IsValueAccepted(string filter)
        {
            // For example, the filter "rev" accepts "Review" under the current culture. A null
            // description counts as empty, so only an empty filter accepts it.
            return string.IsNullOrEmpty(filter) || (Description ?? string.Empty).IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }
    }
}
