/*
 * Localized exception with a fixed text. Its type name is the lookup key, so renaming the class
 * changes which localized text it gets.
 */
using System.Security.Permissions;
using TellaLin.Interfaces.Exceptions;

namespace TellaLin.Interfaces.TimeEntryService
{
    public class DayIsntAWorkdayException : LocalizedException
    {
        private const string MESSAGE =
            "The entry can't be stored, because the chosen day is not marked as a workday in the Working time model.";

        public DayIsntAWorkdayException()
            : base(typeof(DayIsntAWorkdayException), MESSAGE)
        { }
    }
}
