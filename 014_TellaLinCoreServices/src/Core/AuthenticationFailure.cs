/*
 * Lists the reasons an authentication attempt can fail, as carried in
 * TpAuthenticationFault.Failure.
 */
namespace TellaLin.Core.Services.Core
{
    public enum AuthenticationFailure
    {
        /// <summary>
        /// As the first member it has value 0, so it is also what an unset Failure property holds.
        /// </summary>
        UnexpectedException,
        NoDatabaseConnection,
        NoRemoteConnection,
        UserProfileNotFound,
        IncorrectPassword,
        IdentityProfileNotFound,
        PasswordRequired,
        OldDatabaseVersion,
        TellaLinOutdated,
        NoLogonName,
        DataBelongsToDifferentProfile,
        InsufficientRightsToMigrateDatabase,
        NotInCoverage,
        InsufficientRights,
        NoWindowsPrincipal,
        ServerNotInDomain,
        UserLockedOut,
        PasswordLogonDenied
    }

}
