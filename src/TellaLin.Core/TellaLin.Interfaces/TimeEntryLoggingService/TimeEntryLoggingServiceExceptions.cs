/*
 * Parameterless exception whose whole message is the RecordingTooLongException resource text.
 */
using System;

namespace TellaLin.Interfaces.TimeEntryLoggingService
{
    [Serializable]
    public class RecordingTooLongException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        public RecordingTooLongException()
            : base(ExceptionResources.RecordingTooLongException)
        {
        }
    }
}
