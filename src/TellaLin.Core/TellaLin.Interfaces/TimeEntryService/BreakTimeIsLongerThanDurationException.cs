/*
 * Localized exception with a fixed text. No arguments are passed, so the base class uses the
 * looked-up text without formatting it.
 */
using TellaLin.Interfaces.Exceptions;

namespace TellaLin.Interfaces.TimeEntryService
{
    public class BreakTimeIsLongerThanDurationException : LocalizedException
    {
        private const string MESSAGE = "The current break time exceeds the duration of the time entry.";

        public BreakTimeIsLongerThanDurationException()
            : base(typeof(BreakTimeIsLongerThanDurationException), MESSAGE) { }
    }
}
