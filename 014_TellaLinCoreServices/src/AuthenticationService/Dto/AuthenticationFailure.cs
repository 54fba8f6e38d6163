/*
 * Lists the reasons an authentication attempt can fail; UnexpectedException is fixed at zero and
 * the rest follow in order.
 */
namespace TellaLin.Core.Services.AuthenticationService.Dto
{
	public enum AuthenticationFailure
	{
        UnexpectedException = 0,
        NoDatabaseConnection,
        NoRemoteConnection,
        UserProfileNotFound,
        IncorrectPassword,
        InsufficientRightsToSwitchIdentity,
        IdentityProfileNotFound,
        PasswordRequired,
        OldDatabaseVersion,
        TellaLinOutdated,
        NoLogonName
	}
}
