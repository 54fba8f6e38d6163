/*
 * Localized exception with a fixed message and no placeholders, so the base class returns the
 * looked-up text without formatting it.
 */
using System.Security.Permissions;
using TellaLin.Interfaces.Exceptions;

namespace TellaLin.Interfaces.DatabaseProvider
{
    public class DatabaseIsInconsistentException : LocalizedException 
    {
        private const string MESSAGE = "The database is in an invalid state. Please delete it and use a backup copy of your TellaLin Database or create a new one.";

        public DatabaseIsInconsistentException()
            : base(typeof(DatabaseIsInconsistentException), MESSAGE) {}
    }
}
