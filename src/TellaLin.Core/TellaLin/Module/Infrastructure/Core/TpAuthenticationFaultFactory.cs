/*
 * Turns an authentication failure code into a fault object whose Message holds the matching text
 * from ModuleResources. Each listed failure gets its own message. Unknown is left without a
 * message. Any other value, such as an enum member not listed here, gets the generic
 * unexpected-exception text. ServiceHelper in TpExceptions uses this to report rights and profile
 * errors.
 */
namespace TellaLin.Module.Infrastructure.Core
{
    using TellaLin.Core.Services.AuthenticationService.Dto;
    using TellaLin.Core.Services.Core;

    public static class TpAuthenticationFaultFactory
    {
        public static TpAuthenticationFault CreateAuthenticationFault(AuthenticationFailure failure)
        {
            // The fault is created before the switch so that every branch only needs to fill in
            // the message.
            var result = new TpAuthenticationFault
            {
                Failure = failure
            };

            // The switch reads back the Failure just assigned, which is the same value as the
            // parameter.
            switch (result.Failure)
            {
                case AuthenticationFailure.RemoteAccessImpossible:
                    result.Message = ModuleResources.NoRemoteConnection;
                    break;
                case AuthenticationFailure.DatabaseAccessImpossible:
                    result.Message = ModuleResources.NoDatabaseConnection;
                    break;
                case AuthenticationFailure.UserProfileNotExisting:
                    result.Message = ModuleResources.UserProfileNotFound;
                    break;
                case AuthenticationFailure.PasswordMissmatch:
                    result.Message = ModuleResources.IncorrectPassword;
                    break;
                case AuthenticationFailure.NoLogonName:
                    result.Message = ModuleResources.NoLogonName;
                    break;
                case AuthenticationFailure.IdentityProfileNotFound:
                    result.Message = ModuleResources.IdentityProfileNotFound;
                    break;
                case AuthenticationFailure.PasswordRequired:
                    result.Message = ModuleResources.PasswordRequired;
                    break;
                case AuthenticationFailure.OldDatabaseVersion:
                    result.Message = ModuleResources.OldDatabaseVersion;
                    break;
                case AuthenticationFailure.TellaLinOutdated:
                    result.Message = ModuleResources.TellaLinOutdated;
                    break;
                case AuthenticationFailure.InsufficientRightsToMigrateDatabase:
                    result.Message = ModuleResources.InsufficientRightsToMigrateDatabase;
                    break;
                // The profile mismatch code maps to the text about data belonging to a different
                // profile, which pairs with DataBelongsToDifferentProfileException.
                case AuthenticationFailure.ProfileMissmatch:
                    result.Message = ModuleResources.DataBelongsToDifferentProfile;
                    break;
                case AuthenticationFailure.InsufficientRights:
                    result.Message = ModuleResources.InsufficientRights;
                    break;
                case AuthenticationFailure.NotInCoverage:
                    result.Message = ModuleResources.NotInCoverage;
                    break;
                case AuthenticationFailure.NoWindowsPrincipal:
                    result.Message = ModuleResources.NoWindowsPrincipal;
                    break;
                case AuthenticationFailure.ServerNotInDomain:
                    result.Message = ModuleResources.ServerNotInDomain;
                    break;
                case AuthenticationFailure.PasswordLogonDenied:
                    result.Message = ModuleResources.PasswordLogonDenied;
                    break;
                // Unknown deliberately assigns no message, so the fault keeps whatever Message its
                // own construction gives it.
                case AuthenticationFailure.Unknown:
                    break;
                // Covers every value without a case above, including integers cast to the enum, so
                // a failure always carries some text.
                default:
                    result.Message = ModuleResources.UnexpectedException;
                    break;
            }
            return result;
        }
    }
}
