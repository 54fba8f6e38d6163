/*
 * Localized exception that names the locked month. The date is written as "MM yyyy" and fills
 * placeholder {0}, dropping the day and time.
 */
using System;
using System.Security.Permissions;
using TellaLin.Interfaces.Exceptions;

namespace TellaLin.Interfaces.TimeEntryService
{
    public class SummaryIsLockedException : LocalizedException
    {
        private const string MESSAGE = "The timesheet for {0} has has been locked. Therefore the current operation has been cancelled.";

        public SummaryIsLockedException(DateTime date)
            : base(typeof(SummaryIsLockedException), MESSAGE, date.ToString("MM yyyy"))
    {
    }
}
}
