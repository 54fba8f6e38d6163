/*
 * Localized exception whose default text is phrased as a question, so it can be shown as a
 * yes-or-no prompt.
 */
using System.Security.Permissions;
using TellaLin.Interfaces.Exceptions;

namespace TellaLin.Interfaces.TimeEntryService
{
    public class EntryLongerThanMaxWorktimeException : LocalizedException
    {
        private const string MESSAGE =
            "The time entry exceeds your maximum booking timeframe. Shall TellaLin correct the time entry?";

        public EntryLongerThanMaxWorktimeException()
            : base(typeof(EntryLongerThanMaxWorktimeException), MESSAGE)
        { }
    }
}
