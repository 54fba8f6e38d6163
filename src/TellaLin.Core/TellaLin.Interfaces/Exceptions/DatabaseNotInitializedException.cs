/*
 * Localized exception with a fixed text. It is declared in the DatabaseProvider namespace, so code
 * that catches it must import that namespace.
 */
using System.Security.Permissions;
using TellaLin.Interfaces.Exceptions;


namespace TellaLin.Interfaces.DatabaseProvider
{
    public class DatabaseNotInitializedException : LocalizedException
    {
        private const string MESSAGE = "This connection hasn't initialized until now. Please create a new TellaLin Database.";

        public DatabaseNotInitializedException()
            : base(typeof(DatabaseNotInitializedException), MESSAGE) { }
    }
}
