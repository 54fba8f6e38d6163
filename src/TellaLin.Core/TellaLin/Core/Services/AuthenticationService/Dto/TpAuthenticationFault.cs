/*
 * Carries an authentication failure reason across a data-contract boundary as a TpFault with an
 * added Failure value. The failure constructor stores the reason and takes the matching
 * ModuleResources text as Message, while ErrorCode stays 0 and FaultType and InnerFault stay null.
 * The exception constructor takes Message, FaultType and any inner faults from the exception
 * instead. It leaves Failure at 0, which is UnexpectedException.
 */
using System;
using System.Runtime.Serialization;

using TellaLin.Module.Infrastructure;

namespace TellaLin.Core.Services.AuthenticationService.Dto
{
    [Serializable, DataContract]
    public class TpAuthenticationFault : TpFault
    {
        public TpAuthenticationFault() { }

        /// <summary>Message and FaultType from the exception (the licence fault).</summary>
        public TpAuthenticationFault(Exception ex) : base(ex) { }

        public TpAuthenticationFault(AuthenticationFailure failure)
        {
            Failure = failure;

            // Alias members share the values of the members they name, so WrongPassword,
            // InvalidLogon or PasswordInvalid reach the IncorrectPassword case, and
            // UserWasNotFound or WrongLogonName reach the UserProfileNotFound case.
            switch (Failure)
            {
                case AuthenticationFailure.NoRemoteConnection:
                    Message = ModuleResources.NoRemoteConnection;
                    break;
                case AuthenticationFailure.NoDatabaseConnection:
                    Message = ModuleResources.NoDatabaseConnection;
                    break;
                case AuthenticationFailure.UserProfileNotFound:
                    Message = ModuleResources.UserProfileNotFound;
                    break;
                case AuthenticationFailure.IncorrectPassword:
                    Message = ModuleResources.IncorrectPassword;
                    break;
                case AuthenticationFailure.IdentityProfileNotFound:
                    Message = ModuleResources.IdentityProfileNotFound;
                    break;
                case AuthenticationFailure.PasswordRequired:
                    Message = ModuleResources.PasswordRequired;
                    break;
                case AuthenticationFailure.OldDatabaseVersion:
                    Message = ModuleResources.OldDatabaseVersion;
                    break;
                case AuthenticationFailure.TellaLinOutdated:
                    Message = ModuleResources.TellaLinOutdated;
                    break;
                case AuthenticationFailure.NoLogonName:
                    Message = ModuleResources.NoLogonName;
                    break;
                case AuthenticationFailure.DataBelongsToDifferentProfile:
                    Message = ModuleResources.DataBelongsToDifferentProfile;
                    break;
                case AuthenticationFailure.NotInCoverage:
                    Message = ModuleResources.NotInCoverage;
                    break;
                case AuthenticationFailure.InsufficientRights:
                    Message = ModuleResources.InsufficientRights;
                    break;
                case AuthenticationFailure.InsufficientRightsToMigrateDatabase:
                    Message = ModuleResources.InsufficientRightsToMigrateDatabase;
                    break;
                case AuthenticationFailure.NoWindowsPrincipal:
                    Message = ModuleResources.NoWindowsPrincipal;
                    break;
                case AuthenticationFailure.ServerNotInDomain:
                    Message = ModuleResources.ServerNotInDomain;
                    break;
                // Every failure without its own case, such as AccessDenied, GeneralError or
                // UnexpectedException itself, gets the generic unexpected-exception text, while
                // Failure still holds the specific value.
                default:
                    Message = ModuleResources.UnexpectedException;
                    break;
            }
        }

        /// <summary>
        /// Serialized as a data member next to the base fields, so receivers can tell apart
        /// failures whose Message is the same generic default text.
        /// </summary>
        [DataMember]
        public AuthenticationFailure Failure { get; set; }
    }
}
