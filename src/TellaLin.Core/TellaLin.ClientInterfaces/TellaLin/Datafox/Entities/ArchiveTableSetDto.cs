/*
 * Plain holder of a booking's transponder id and logged time, its optional processed time, booking
 * target and error text, plus the device and serial number, tagged with a TimeEntryUsage.
 */
using System;
using TellaLin.Datafox.DataAccessLayer.Database;

namespace TellaLin.Datafox.Entities
{
    /// <summary>
    /// One archived terminal booking.
    /// </summary>
    public class ArchiveTableSetDto
    {
        public TimeEntryUsage Usage { get; set; }
        public string TransponderId { get; set; }
        public DateTime LoggedTime { get; set; }
        public string SaveAsName { get; set; }
        public DateTime? Processed { get; set; }
        public string BookedTo { get; set; }
        public string Error { get; set; }
        public string SerialNr { get; set; }
        public string Device { get; set; }
    }
}
