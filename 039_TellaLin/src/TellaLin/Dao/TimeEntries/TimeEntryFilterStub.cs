using System;

namespace TellaLin.Dao.TimeEntries
{
    /// <summary>
    /// Filter values built by a caller; searches like TimeEntryFilter.
    /// </summary>
    [Serializable]
    public class TimeEntryFilterStub : TimeEntryFilter
    {
    }

    /// <summary>
    /// Filter values built by a caller; searches like ActiveTimeEntryFilter.
    /// </summary>
    [Serializable]
    public class ActiveTimeEntryFilterStub : ActiveTimeEntryFilter
    {
    }

    /// <summary>
    /// A change request not yet stored; it behaves as the model class.
    /// </summary>
    [Serializable]
    public class ChangeRequestTimeEntryStub : ChangeRequestTimeEntry
    {
    }
}
