/*
 * Exception for a time entry whose start time lies after its end time, with a fixed message and a
 * serialization constructor.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Interfaces.Core;

namespace TellaLin.Interfaces.TimeEntryService
{
    [Serializable]
    public class StartIsLaterThanEndException : LocalizedException
    {
        private const string MESSAGE = "The start time is later than the work end time.";

        /// <summary>
        /// Passes its own type along with the fixed message to the base class.
        /// </summary>
        public StartIsLaterThanEndException()
            : base(typeof(StartIsLaterThanEndException), MESSAGE)
        {
        }

        public StartIsLaterThanEndException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
