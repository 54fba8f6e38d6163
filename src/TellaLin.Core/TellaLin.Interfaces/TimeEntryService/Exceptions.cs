/*
 * Exceptions about time entry limits, each formatting its arguments into an ExceptionResources
 * message.
 */
using System;

namespace TellaLin.Interfaces.TimeEntryService
{
    [Serializable]
    public class TimeEntryNotInRangeException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        /// <summary>
        /// ToShortTimeString keeps only the time of day in the current culture's pattern, so the
        /// dates do not appear.
        /// </summary>
        public TimeEntryNotInRangeException(DateTime logonTime, DateTime logoffTime)
            : base(string.Format(ExceptionResources.TimeEntryNotInRangeException, logonTime.ToShortTimeString(), logoffTime.ToShortTimeString()))
        {
        }
    }

    [Serializable]
    public class TimeEntryRangeTooLongException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        public TimeEntryRangeTooLongException(int days)
            : base(string.Format(ExceptionResources.TimeEntryRangeTooLongException, days))
        {
        }
    }

    [Serializable]
    public class TimeEntryTooLongException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        /// <summary>
        /// The hh\:mm format shows only the hours component and minutes, so a span of 1 day 2 hours
        /// prints as "02:00".
        /// </summary>
        public TimeEntryTooLongException(TimeSpan maxTime)
            : base(string.Format(ExceptionResources.TimeEntryTooLongException, maxTime.ToString(@"hh\:mm")))
        {
        }
    }
}
