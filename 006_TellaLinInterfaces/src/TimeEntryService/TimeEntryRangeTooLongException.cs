/*
 * Localized exception for an over-long entry series. The 56-day figure exists only as literal text
 * here, not as a value this code checks.
 */
using System.Security.Permissions;
using TellaLin.Interfaces.Exceptions;

namespace TellaLin.Interfaces.TimeEntryService
{
    public class TimeEntryRangeTooLongException : LocalizedException
    {
        private const string MESSAGE = "The time entry series may not exceed a duration of 56 days.";

        public TimeEntryRangeTooLongException()
            : base(typeof(TimeEntryRangeTooLongException), MESSAGE) { }
    }
}
