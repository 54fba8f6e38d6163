using System;

namespace TellaLin.Dao.TimeEntries
{
    /// <summary>
    /// Search values built by a caller; searches like TimeEntryFilterSearch.
    /// </summary>
    [Serializable]
    public class TimeEntryFilterSearchStub : TimeEntryFilterSearch
    {
    }
}
