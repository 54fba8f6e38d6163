/*
 * Immutable message carrying a time entry's Guid and a flag marking whether that entry is the
 * active one.
 */
using System;

namespace TellaLin.TelviLia.Controls.NavigationEvents;

public class DeleteTimeEntryEvent {
    public DeleteTimeEntryEvent(Guid id, bool isActiveEntry) {
        TimeEntryId = id;
        IsActiveEntry = isActiveEntry;
    }

    public Guid TimeEntryId {
        get;
        private set;
    }

    public bool IsActiveEntry {
        get;
        private set;
    }
}
