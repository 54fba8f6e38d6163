/*
 * Localized exception with a fixed text about the one-day maximum. No duration value is passed
 * into it.
 */
using TellaLin.Interfaces.Exceptions;

namespace TellaLin.Interfaces.TimeEntryService
{
    public class SingleTimeEntryTooLongException : LocalizedException
    {
        private const string MESSAGE = "Time entries may not exceed the maximum duration of one day.";

        public SingleTimeEntryTooLongException()
            : base(typeof(SingleTimeEntryTooLongException), MESSAGE) { }
    }
}
