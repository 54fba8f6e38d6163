/*
 * Holds fixed English messages for logon, rights, connection and version faults. Each is an
 * expression-bodied static property that returns the same literal on every read.
 */
namespace TellaLin.Module.Infrastructure
{
    /// <summary>
    /// Messages of the authentication faults.
    /// </summary>
    public static class ModuleResources
    {
        /// <summary>
        /// The text is written into the code rather than looked up per culture, so it reads the
        /// same under every language setting and changes only by editing these properties.
        /// </summary>
        public static string DataBelongsToDifferentProfile => "The data belongs to a different profile.";
        public static string IdentityProfileNotFound => "The identity profile was not found.";
        public static string IncorrectPassword => "The password is incorrect.";
        public static string InsufficientRights => "Insufficient rights.";
        public static string InsufficientRightsToMigrateDatabase => "Insufficient rights to migrate the database.";
        public static string NoDatabaseConnection => "No connection to the database.";
        public static string NoLogonName => "No logon name was given.";
        public static string NoRemoteConnection => "No connection to the server.";
        /// <summary>
        /// Like the rest, a plain string with no placeholder, so it can't carry a user or server
        /// name.
        /// </summary>
        public static string NoWindowsPrincipal => "No Windows principal.";
        public static string NotInCoverage => "The profile is not in the coverage.";
        public static string OldDatabaseVersion => "The database version is too old.";
        public static string PasswordLogonDenied => "Logon with password is not allowed.";
        public static string PasswordRequired => "A password is required.";
        public static string ServerNotInDomain => "The server is not in the domain.";
        public static string TellaLinOutdated => "This TellaLin version is outdated.";
        public static string UnexpectedException => "An unexpected error occurred.";
        public static string UserProfileNotFound => "The user profile was not found.";
    }
}
