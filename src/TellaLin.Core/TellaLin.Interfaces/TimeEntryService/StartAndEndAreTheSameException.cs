/*
 * Localized exception with a fixed text and no arguments, so no formatting is applied to the
 * looked-up message.
 */
using TellaLin.Interfaces.Exceptions;

namespace TellaLin.Interfaces.TimeEntryService
{
    public class StartAndEndAreTheSameException : LocalizedException
    {
        private const string MESSAGE = "Begin and End work times are the same.";

        public StartAndEndAreTheSameException()
            : base(typeof(StartAndEndAreTheSameException), MESSAGE) { }
    }
}
