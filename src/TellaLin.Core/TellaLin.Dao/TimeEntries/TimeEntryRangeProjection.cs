/*
 * Groups TimeEntry rows by UserId and returns each user's earliest LogonTime and latest
 * LogoffTime, which is the range that user's bookings cover.
 */
using System;
using PrilaVia.Data.Projection.Attributes;

namespace TellaLin.Dao.TimeEntries
{
    public class TimeEntryRangeProjection : ITimeEntryRangeProjection
    {
        [ProjectOntoProperty(typeof(TimeEntry), "UserId")]
        [GroupBy]
        public Guid UserId { get; set; }

        [ProjectOntoProperty(typeof(TimeEntry), "LogonTime")]
        [Min]
        public DateTime LogonTime { get; set; }

        [ProjectOntoProperty(typeof(TimeEntry), "LogoffTime")]
        [Max]
        public DateTime LogoffTime { get; set; }
    }
}
