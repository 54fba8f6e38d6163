/*
 * Localized exception with two forms: a fixed text, or a text that names the database.
 */
using System.Security.Permissions;

using TellaLin.Interfaces.Exceptions;

namespace TellaLin.Interfaces.DatabaseProvider
{
    public class DatabaseNotAvailableException : LocalizedException
    {
        private const string MESSAGE = "This TellaLin Database is not available.";

        public DatabaseNotAvailableException()
            : base(typeof(DatabaseNotAvailableException), MESSAGE) { }

        /// <summary>
        /// Formats through the same type-name key as the parameterless form. With the default text,
        /// database "Main" gives "The TellaLin database Main is not available."
        /// </summary>
        public DatabaseNotAvailableException(string database)
            : base(typeof(DatabaseNotAvailableException), "The TellaLin database {0} is not available.", database) { }
    }
}
