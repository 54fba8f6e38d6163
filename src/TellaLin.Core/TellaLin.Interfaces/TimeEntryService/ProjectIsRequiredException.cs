/*
 * Localized exception with a fixed text. The class name is the lookup key, with MESSAGE passed as
 * the default.
 */
using TellaLin.Interfaces.Exceptions;

namespace TellaLin.Interfaces.TimeEntryService
{
    public class ProjectIsRequiredException : LocalizedException
    {
        private const string MESSAGE = "Failed to store due to missing project selection.";

        public ProjectIsRequiredException()
            : base(typeof(ProjectIsRequiredException), MESSAGE)
        { }
    }
}
