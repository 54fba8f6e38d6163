using System;
using PrilaVia.Data.Queries;
using TellaLin.Dao.TimeEntries;

namespace TellaLin.Dao.OrderConditions
{
    /// <summary>
    /// Order by time entry newest first.
    /// </summary>
    [Serializable]
    public class OrderByNewestTimeEntry : OrderBy
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TellaLin.Dao.OrderConditions.OrderByNewestTimeEntry"/> class.
        /// </summary>
        public OrderByNewestTimeEntry()
            : base(typeof(TimeEntry), "LogonTime", Ordering.Descending)
        {
        }
    }  // End of class OrderByNewestTimeEntry
}
