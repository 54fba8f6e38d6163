/*
 * Pairs a list of time entry Guids with one customer Guid; the list is stored as the caller's own
 * instance, not copied, and DialogResult stays settable.
 */
using System;
using System.Collections.Generic;

namespace TellaLin.TelviLia.Controls.NavigationEvents;

public class NavigateToAssignCustomer {
    public NavigateToAssignCustomer(List<Guid> timeEntryIds, Guid assignedCustomerId) {
        TimeEntryIds = timeEntryIds;
        AssignedCustomerId = assignedCustomerId;
    }

    public Guid AssignedCustomerId {
        get;
        private set;
    }

    public List<Guid> TimeEntryIds {
        get;
        private set;
    }

    public bool DialogResult { get; set; }
}
