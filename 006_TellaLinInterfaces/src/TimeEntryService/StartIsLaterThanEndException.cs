/*
 * Localized exception with a fixed text, looked up under its type name with MESSAGE passed as the
 * default.
 */
using TellaLin.Interfaces.Exceptions;

namespace TellaLin.Interfaces.TimeEntryService
{
    public class StartIsLaterThanEndException : LocalizedException
    {
        private const string MESSAGE = "The start time is later than the work end time.";

        public StartIsLaterThanEndException()
            : base(typeof(StartIsLaterThanEndException), MESSAGE)
        { }
    }
}
