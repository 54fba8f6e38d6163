/*
 * Localized exception. The 4000-character figure is only literal message text, not a limit this
 * code checks.
 */
using System.Security.Permissions;
using TellaLin.Interfaces.Exceptions;

namespace TellaLin.Interfaces.TimeEntryService
{
    public class DescriptionIsTooLongException : LocalizedException
    {
        private const string MESSAGE = "The TimeEntry Description is longer than 4000 characters.";

        public DescriptionIsTooLongException()
            : base(typeof(DescriptionIsTooLongException), MESSAGE)
        { }
    }
}
