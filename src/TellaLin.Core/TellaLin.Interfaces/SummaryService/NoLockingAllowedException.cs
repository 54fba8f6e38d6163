/*
 * Localized exception that names a month. The "MM yyyy" format keeps only month and year, so month
 * 3 appears as "03" before the four-digit year.
 */
using System;
using System.Security.Permissions;
using TellaLin.Interfaces.Exceptions;

namespace TellaLin.Interfaces.SummaryService
{
    public class NoLockingAllowedException : LocalizedException
    {
        private const string MESSAGE = "Can't lock the summary for {0} because it's the current or a future month.";

        public NoLockingAllowedException(DateTime date)
            : base(typeof(NoLockingAllowedException), MESSAGE, date.ToString("MM yyyy"))
        { }
    }
}
