namespace TellaLin.Core.Services.AuthenticationService.Dto
{
    /// <summary>
    /// The enum contains all possible reasons for authentication failure.
    /// </summary>
    public enum AuthenticationFailure
    {
        /// <summary>
        /// The members after DataBelongsToDifferentProfile are numbered explicitly.
        /// InsufficientRightsToMigrateDatabase is 11, which places it directly after
        /// DataBelongsToDifferentProfile, which is 10. ServerNotInDomain follows NoWindowsPrincipal
        /// as 15. Because these values travel over the wire, the numbers must not change.
        /// </summary>
        UnexpectedException = 0,

        /// <summary>
        /// No database connection available.
        /// </summary>
        NoDatabaseConnection,

        /// <summary>
        /// No remote connection available.
        /// </summary>
        NoRemoteConnection,

        /// <summary>
        /// An user profile could not be found.
        /// </summary>
        UserProfileNotFound,

        /// <summary>
        /// Password was incorrect.
        /// </summary>
        IncorrectPassword,

        /// <summary>
        /// No identity profile could be found.
        /// </summary>
        IdentityProfileNotFound,

        /// <summary>
        /// The password was empty.
        /// </summary>
        PasswordRequired,

        /// <summary>
        /// The database version is older than the one supported by this application.
        /// </summary>
        OldDatabaseVersion,

        /// <summary>
        /// The application version is outdated.
        /// </summary>
        TellaLinOutdated,

        /// <summary>
        /// The logon name is empty.
        /// </summary>
        NoLogonName,

        /// <summary>
        /// The currently logged on user is not the owner of this database connection.
        /// </summary>
        DataBelongsToDifferentProfile,

        /// <summary>
        /// The user is not allowed to perform an exceptional authentication because he is currently not in coverage.
        /// </summary>
        NotInCoverage = 12,

        /// <summary>
        /// The user has insufficient database rights. 
        /// </summary>
        InsufficientRights = 13,

        /// <summary>
        /// User has insufficient rights to migrate the TellaLin database.
        /// </summary>
        InsufficientRightsToMigrateDatabase = 11,

        /// <summary>
        /// The WindowsIdentity could not be resolved.
        /// </summary>
        NoWindowsPrincipal = 14,

        /// <summary>
        /// The server is no longer in a domain, or the database is accessed from another domain.
        /// </summary>
        ServerNotInDomain,
        AccessDenied,
        CouldNotAuthenticate,
        CoverageDenied,
        CredentialsInvalid,
        DatabaseAccessImpossible,
        DatabaseCheckFailed,
        DatabaseOutdated,
        EmptyPassword,
        ForeignAuthenticationFailed,
        ForeignAuthenticationMultipleUsers,
        ForeignAuthenticationNoMapping,
        GeneralError,
        IdentityFailure,
        InsufficientRightsToSwitchIdentity,
        InternalError,
        MandantenNotFound,
        NoAdmin,
        NoIdentifiersExist,
        NoInternet,
        NoPasswordHasBeenSet,
        NoPasswordSpecified,
        NoTellaLinDatabase,
        OpenIdAuthenticationRequired,
        PasswordLogonDenied,
        PasswordNotChange,
        PermissionCheckFailed,
        ProfileMissmatch,
        RemoteAccessImpossible,
        RequestedIdentityNotFound,
        RequestedUserNotFound,
        RoleBasedAccessControl,
        SwitchIdentityNotAllowed,
        SyncAccessRestricted,
        TellaLinLicenseFault,
        TpUserNotFound,
        Unknown,
        UnspecifiedError,
        UserCouldNotBeFound,
        UserIsLockedOut,
        UserIsMissing,
        UserNameAndPasswordInValid,
        UserNameIsEmpty,
        WebCallConnectionIsNull,

        /// <summary>
        /// The answer the service gives a profile that needs a password (the Studio opens its password page on it).
        /// </summary>
        AuthPromiseMissing = PasswordRequired,

        /// <summary>
        /// The names the services and the fault factory give a wrong password (the factory's message is IncorrectPassword's,
        /// the log-on lock counts PasswordInvalid) and an unknown logon name (the lock counts UserWasNotFound).
        /// </summary>
        InvalidLogon = IncorrectPassword, PasswordMissmatch = IncorrectPassword, PasswordInvalid = IncorrectPassword, WrongPassword = IncorrectPassword,
        FalseUser = UserProfileNotFound, UserWasNotFound = UserProfileNotFound, UserProfileNotExisting = UserProfileNotFound, WrongLogonName = UserProfileNotFound
    }
}
