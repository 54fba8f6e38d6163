/*
 * Localized exception for a locked month. The "MM yyyy" format drops the day and time of the date
 * passed in.
 */
using System;
using System.Security.Permissions;
using TellaLin.Interfaces.Exceptions;

namespace TellaLin.Interfaces.SummaryService
{
    public class TriedToChangeLockedSummaryException : LocalizedException
    {
        private const string MESSAGE = "Can't change the settings for {0} because the summary is locked.";

        public TriedToChangeLockedSummaryException(DateTime date)
            : base(typeof(TriedToChangeLockedSummaryException), MESSAGE, date.ToString("MM yyyy"))
        { }
    }
}
