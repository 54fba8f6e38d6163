using System;
using PrilaVia.Data.Queries;
using TellaLin.Dao.TimeEntries;

namespace TellaLin.Dao.OrderConditions
{
    /// <summary>
    /// Order by time entry.
    /// </summary>
    [Serializable]
    public class OrderByTimeEntryAscending : OrderBy
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TellaLin.Dao.OrderConditions.OrderByTimeEntryAscending"/> class.
        /// </summary>
        public OrderByTimeEntryAscending()
            : base(typeof(TimeEntry), "LogonTime", Ordering.Ascending)
        {
        }
    }  // End of class OrderByTimeEntryAscending
}
