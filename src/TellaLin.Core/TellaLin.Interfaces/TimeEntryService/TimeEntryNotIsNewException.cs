/*
 * Localized exception for a request to make a series or copies from a time entry that is not
 * flagged as new.
 */
using System;
using System.Runtime.Serialization;

using TellaLin.Interfaces.Core;

namespace TellaLin.Interfaces.TimeEntryService
{
    [Serializable()]
    public class TimeEntryNotIsNewException : LocalizedException
    {
        private const string MESSAGE = "The time entry must be set to IsNew, if a serie or copies shall be created";
        public TimeEntryNotIsNewException() : base(typeof(TimeEntryNotIsNewException), MESSAGE) { }
        /// <summary>
        /// Deserialization constructor that restores the exception from serialized data.
        /// </summary>
        public TimeEntryNotIsNewException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
