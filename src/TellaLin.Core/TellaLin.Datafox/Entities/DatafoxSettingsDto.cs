/*
 * Holds the terminal settings the client edits; TimeRecordingPrecision is the stored rounding
 * precision in minutes, and the two Karenzzeit values are stored separately.
 */
using System;

namespace TellaLin.Datafox.Entities
{
    public class DatafoxSettingsDto
    {
        public Guid DefaultProjectId { get; set; }
        public Guid? DefaultTaskId { get; set; }
        public Guid ShortBusinessTripProjectId { get; set; }
        public int TimeRecordingPrecision { get; set; }
        public int TransponderLengthOfId { get; set; }
        public int KarenzzeitBeiAnmeldung { get; set; }
        public int KarenzzeitBeiAbmeldung { get; set; }
    }
}
