/*
 * Serializable, logic-free implementation of ITimeEntrySeries. It pairs logon and logoff TimeOfDay
 * values and a Weekdays value with the same entry fields TimeEntryStub stores.
 */
using System;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Dao.TimeEntries
{
    [Serializable]
    public class TimeEntrySeriesStub : ITimeEntrySeries
    {
        public TimeOfDay LogonTimeOfDay { get; set; }
        public TimeOfDay LogoffTimeOfDay { get; set; }
        public Weekdays Weekdays { get; set; }
        public Guid ProjectId { get; set; }
        public Guid TaskId { get; set; }
        public Guid UserId { get; set; }
        /// <summary>
        /// These full DateTime values sit beside the TimeOfDay values, and nothing here derives one
        /// from the other.
        /// </summary>
        public DateTime LogonTime { get; set; }
        public DateTime LogoffTime { get; set; }
        public double Duration100 { get; set; }
        public bool IsPaid { get; set; }
        public TimeEntryType Usage { get; set; }
        public double BreakTime100 { get; set; }
        public string Description { get; set; }
        public Guid CustomerId { get; set; }
    }
}
