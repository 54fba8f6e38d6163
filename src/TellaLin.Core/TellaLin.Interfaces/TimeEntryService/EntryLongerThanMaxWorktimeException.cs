/*
 * Exception for a time entry that is longer than the maximum booking span; its fixed English
 * message asks the user whether the entry should be corrected.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Interfaces.Core;

namespace TellaLin.Interfaces.TimeEntryService
{
    [Serializable]
    public class EntryLongerThanMaxWorktimeException : LocalizedException
    {
        private const string MESSAGE = @"The time entry exceeds your maximum booking timeframe. Shall TellaLin correct the time entry?";

        public EntryLongerThanMaxWorktimeException()
            : base(typeof(EntryLongerThanMaxWorktimeException), MESSAGE)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data by passing it straight to the base class.
        /// </summary>
        public EntryLongerThanMaxWorktimeException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
