/*
 * Authenticates each service call from a TpAuthentication request, resolves a database connection
 * and puts a TellaLinPrincipal on the current thread. That principal's function list drives every
 * later rights check. Evaluate is the central step: it reuses a connection already stored in the
 * current OperationContext, or else opens the default or web-authorized connection, loads or
 * creates the user, checks the license and password hash, handles identity switching and stores
 * the connection for the rest of the operation. Public methods call Evaluate first and then run
 * their work through ExecuteSafeCall, which turns exceptions into a TpFault. PrincipalId and
 * IdentityId read the principal, so they are only valid after Evaluate has installed it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using PrilaVia.Utils;
using TellaLin.Business.Client;
using static TellaLin.Business.Factory;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.AuthenticationService.Mappings;
using TellaLin.Dao;
using TellaLin.Dao.Core;
using TellaLin.Dao.Licensing;
using TellaLin.Dao.Security;
using TellaLin.Dao.Users;
using TellaLin.Interfaces.Core;
using TellaLin.Interfaces.DatabaseProvider;
using TellaLin.Interfaces.LicensingService;
using TellaLin.Interfaces.UserService;
using TellaLin.UIDataModel.Settings;
using TellaLin.Xtras;

namespace TellaLin.Core.Services.AuthenticationService
{
    /// <summary>
    /// Base class for services that need an authenticated caller; LicensingService derives from it
    /// to reuse Evaluate, ExecuteSafeCall and PrincipalId.
    /// </summary>
    public class TpAuthenticationService : ITpAuthenticationService
    {
        /// <summary>
        /// Set once per instance in the constructor and used whenever a request has no WebId; a
        /// null value or TpDatabaseType.None is reported as NoDatabaseConnection.
        /// </summary>
        private readonly ITellaLinConnection defaultConnection;

        public TpAuthenticationService()
        {
            defaultConnection = ClientFactory.TelviLiaProvider.GetDefaultConnection();
        }

        protected Guid IdentityId
        {
            // The casts throw InvalidCastException unless the thread principal carries a
            // TellaLinIdentity; this is the identity profile, which differs from PrincipalId after
            // an identity switch.
            get {return ((TellaLinIdentity)Thread.CurrentPrincipal.Identity).UserId;}            
        }

        protected Guid PrincipalId
        {
            // The logged-on user whose credentials were checked, as opposed to the possibly
            // switched identity returned by IdentityId.
            get { return ((TellaLinPrincipal)Thread.CurrentPrincipal).LogonUserId;}
        }

        /// <summary>
        /// Returns the function names granted to the logged-on user, or null with fault set. Any
        /// non-null fault counts as failure here, including a TpLicenseFault that Evaluate returns
        /// alongside a valid connection, so an unlicensed user gets null even though logon
        /// succeeded with View rights.
        /// </summary>
        public List<string> ValidateAuthentication(out TpFault fault, TpAuthentication authentication)
        {
            TpFault authFault;
            Evaluate(authentication, out authFault, Permissions.CAN_LOGON);
            if (authFault != null)
            {
                fault = authFault;
                return null;
            }

            fault = null;
            // Reads the principal Evaluate just installed; the list is the permission array
            // EvaluateAllowedFunctions picked for the user's rights level.
            return ((TellaLinPrincipal) Thread.CurrentPrincipal).LogonUserFunctions.ToList();
        }

        /// <summary>
        /// Users holding CAN_SWITCH_IDENTITY get every authorized user, others a one-element list
        /// with their own profile. If the delegate throws, ExecuteSafeCall sets fault and null is
        /// returned, because resultProfiles is only assigned after the whole mapping succeeds.
        /// </summary>
        public List<UserProfileDto> GetCoveredUserProfiles(out TpFault fault, TpAuthentication authentication)
        {
            TpFault evaluationFault;
            ITellaLinConnection connection = Evaluate(authentication, out evaluationFault, Permissions.CAN_LOGON);
            if (evaluationFault != null)
            {
                fault = evaluationFault;
                return null;
            }

            List<UserProfileDto> resultProfiles = null;
            fault = ExecuteSafeCall(() =>
                                        {
                                            if (Thread.CurrentPrincipal.IsInRole(Permissions.CAN_SWITCH_IDENTITY))
                                            {
                                                var profiles = UserService.SearchAuthorizedUsers(connection, new UserSearchStub());
                                                resultProfiles = profiles.Select(u =>
                                                                           UserProfileMapping.ToUserProfileDto(u))
                                                                   .ToList();
                                            }
                                            else
                                            {
                                                // connection.CurrentUserId was set by Evaluate to
                                                // the logon user, not to a switched identity.
                                                IUser userProfile = UserService.LoadUser(connection, connection.CurrentUserId);
                                                UserProfileDto dto = UserProfileMapping.ToUserProfileDto(userProfile);
                                                resultProfiles = new List<UserProfileDto> { dto };
                                            }
                                        });

            return resultProfiles;
        }

        /// <summary>
        /// Unlike GetCoveredUserProfiles this always returns all authorized users, whether or not
        /// the caller holds CAN_SWITCH_IDENTITY; only CAN_LOGON is checked.
        /// </summary>
        public List<UserProfileDto> GetEntitledUserProfiles(out TpFault fault, TpAuthentication authentication)
        {
            TpFault evaluationFault;
            ITellaLinConnection connection = Evaluate(authentication, out evaluationFault, Permissions.CAN_LOGON);
            if (evaluationFault != null)
            {
                fault = evaluationFault;
                return null;
            }

            List<UserProfileDto> resultProfiles = null;
            fault = ExecuteSafeCall(() =>
                                        {
                                            var profiles = UserService.SearchAuthorizedUsers(connection, new UserSearchStub());
                                            resultProfiles = profiles.Select(u =>
                                                                        UserProfileMapping.ToUserProfileDto(u))
                                                                .ToList();
                                        });

            return resultProfiles;
        }

        /// <summary>
        /// Performs only the connection part of Evaluate: it picks the default or web connection
        /// and runs the database check. It loads no user, checks no license or password and
        /// installs no principal. It returns null with a TpAuthenticationFault on any failure.
        /// </summary>
        protected ITellaLinConnection MapTellaLinConnection(TpAuthentication authentication, out TpFault fault)
        {
            // Culture must be a valid culture name; this runs before the try, so a bad value
            // throws to the caller rather than producing a fault.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(authentication.Culture);
            try
            {
                ITellaLinConnection connection;
                // An empty WebId selects the local default connection; otherwise WebId and
                // WebHashedPwd are authorized to obtain a remote one. Each path reports its own
                // failure code.
                if (string.IsNullOrEmpty(authentication.WebId))
                {
                    connection = defaultConnection;
                    if (connection == null || connection.TpDatabaseType == TpDatabaseType.None)
                    {
                        fault = new TpAuthenticationFault(AuthenticationFailure.NoDatabaseConnection);
                        return null;
                    }
                }
                else
                {
                    connection = WebServiceProvider.AuthorizeWebRequest(authentication.WebId, authentication.WebHashedPwd);
                    if (connection == null || connection.TpDatabaseType == TpDatabaseType.None)
                    {
                        fault = new TpAuthenticationFault(AuthenticationFailure.NoRemoteConnection);
                        return null;
                    }
                }

                // Exceptions raised while connecting or in this check are mapped by the catch
                // blocks below: the two version exceptions get their own failure codes, and
                // anything else becomes UnexpectedException carrying the exception message.
                DatabaseProvider.IsDatabaseValid(connection);

                fault = null;
                return connection;
            }
            catch (TellaLinOutdatedException tpOutdatedException)
            {
                TechLogService.LogException(GetType(), tpOutdatedException);
                fault = new TpAuthenticationFault(AuthenticationFailure.TellaLinOutdated);
                return null;
            }
            catch (OldDatabaseVersionException oldVersionException)
            {
                TechLogService.LogException(GetType(), oldVersionException);
                fault = new TpAuthenticationFault(AuthenticationFailure.OldDatabaseVersion);
                return null;
            }
            catch (Exception exception)
            {
                TechLogService.LogException(GetType(), exception);
                fault = new TpAuthenticationFault(AuthenticationFailure.UnexpectedException) {Message = exception.Message};
                return null;
            }
        }

        /// <summary>
        /// Returns the caller's connection when neededRight is granted, else null with fault set. A
        /// non-null connection can still come with a TpLicenseFault in fault, which means the user
        /// was downgraded to View rights after a failed license check.
        /// </summary>
        protected ITellaLinConnection Evaluate(TpAuthentication authentication, out TpFault fault, string neededRight = Permissions.CAN_LOGON)
        {
            // Set first so that anything built later on this thread uses the caller's UI culture;
            // as in MapTellaLinConnection, it sits outside the try.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(authentication.Culture);
            object potentialConnection;
            // A connection stored by an earlier Evaluate in the same operation skips all database,
            // license and password work; only the role check against the existing principal is
            // repeated.
            if (OperationContext.Current.IncomingMessageProperties.TryGetValue("Connection", out potentialConnection))
            {
                // Both conditions must hold; if either fails, the full evaluation below runs
                // again.
                if (potentialConnection is ITellaLinConnection && Thread.CurrentPrincipal is TellaLinPrincipal)
                {
                    if (!Thread.CurrentPrincipal.IsInRole(neededRight))
                    {
                        fault = new TpFault(new NotAllowedFunctionException());
                        return null;
                    }
                    fault = null;
                    return (ITellaLinConnection) potentialConnection;
                }
            }

            try
            {
                ITellaLinConnection connection;
                if (string.IsNullOrEmpty(authentication.WebId))
                {
                    connection = defaultConnection;
                    if (connection == null || connection.TpDatabaseType == TpDatabaseType.None)
                    {
                        fault = new TpAuthenticationFault(AuthenticationFailure.NoDatabaseConnection);
                        return null;
                    }
                }
                else
                {
                    connection = WebServiceProvider.AuthorizeWebRequest(authentication.WebId, authentication.WebHashedPwd);
                    if (connection == null || connection.TpDatabaseType == TpDatabaseType.None)
                    {
                        fault = new TpAuthenticationFault(AuthenticationFailure.NoRemoteConnection);
                        return null;
                    }
                }

                DatabaseProvider.IsDatabaseValid(connection);

                // Guid.Empty means no stored user has this name. The user is then created; if
                // CreateUser gave it no rights it is rejected with UserProfileNotFound, otherwise
                // it is saved.
                Guid realUserId = UserService.EvaluateUserId(connection, authentication.TpUser);
                IUser userProfile;
                if (realUserId == Guid.Empty)
                {
                    userProfile = UserService.CreateUser(connection, authentication.TpUser);
                    if (userProfile.Rights == UserRights.None)
                    {
                        fault = new TpAuthenticationFault(AuthenticationFailure.UserProfileNotFound);
                        return null;
                    }
                    userProfile = UserService.SaveUser(connection, userProfile);
                }
                else
                {
                    userProfile = UserService.LoadUser(connection, realUserId);
                }

                TpLicenseFault licenseFault;
                // A failed license keeps the user logged on but lowers rights to View on the
                // ForceClone result. licenseFault can still be null here, since the Unchecked and
                // FreeLicenseEvaluation states also return false without an exception.
                if (!CheckLicense(connection, authentication.ApplicationKey, userProfile, out licenseFault))
                {
                    userProfile = userProfile.ForceClone<UserStub, IUser>();
                    userProfile.Rights = UserRights.View;
                }

                // Computed after the possible downgrade, so an unlicensed Admin receives
                // ImportantViewRights.
                IEnumerable<string> allowedUserFunctions = EvaluateAllowedFunctions(userProfile.Rights);

                // The hashes are compared as strings. If they differ but both are null or empty
                // (for example null stored and an empty string supplied), the inner check is
                // skipped and logon continues.
                if (userProfile.Md5PassHash != authentication.TpHashedPwd)
                {
                    if (!string.IsNullOrEmpty(userProfile.Md5PassHash) || !string.IsNullOrEmpty(authentication.TpHashedPwd))
                    {
                        // -> Invalidate Profile
                        UserService.InvalidateUser(connection, userProfile.Id);

                        // On a mismatch the user is invalidated first; a caller who would lack the
                        // needed right anyway gets the license or rights fault rather than a
                        // password fault.
                        if (!allowedUserFunctions.Contains(neededRight))
                        {
                            fault = licenseFault ?? new TpFault(new NotAllowedFunctionException());
                            return null;
                        }

                        // An empty supplied hash against a stored one reports PasswordRequired; a
                        // non-empty wrong hash reports IncorrectPassword.
                        fault = string.IsNullOrEmpty(authentication.TpHashedPwd)
                                    ? new TpAuthenticationFault(AuthenticationFailure.PasswordRequired)
                                    : new TpAuthenticationFault(AuthenticationFailure.IncorrectPassword);
                        return null;
                    }
                }

                IUser identityProfile;
                // Switching only happens when Identity is set and differs from TpUser, and the
                // permission is checked against the logon user's functions, not the target's.
                if (!string.IsNullOrEmpty(authentication.Identity) && authentication.Identity != authentication.TpUser)
                {
                    if (!allowedUserFunctions.Contains(Permissions.CAN_SWITCH_IDENTITY))
                    {
                        fault = new TpAuthenticationFault(AuthenticationFailure.InsufficientRightsToSwitchIdentity);
                        return null;
                    }
                    Guid identityId = UserService.EvaluateUserId(connection, authentication.Identity);
                    if (identityId == Guid.Empty)
                    {
                        fault = new TpAuthenticationFault(AuthenticationFailure.IdentityProfileNotFound);
                        return null;
                    }
                    identityProfile = UserService.LoadUser(connection, identityId);
                }
                else
                {
                    identityProfile = userProfile;
                }

                // The principal holds the logon user and its functions, while its identity is the
                // possibly switched profile; PrincipalId and IdentityId read these two sides.
                var principal = new TellaLinPrincipal(userProfile, allowedUserFunctions, new TellaLinIdentity(identityProfile));
                Thread.CurrentPrincipal = principal;
                // CurrentUserId is the logon user, so later work on this connection is attributed
                // to that user even after an identity switch.
                connection.CurrentUserId = userProfile.Id;
                // The connection is stored before the final role check, so a call that fails the
                // check still leaves principal and connection in place, and the next Evaluate in
                // the same operation takes the short path above.
                OperationContext.Current.IncomingMessageProperties.Add("Connection", connection);

                if (!principal.IsInRole(neededRight))
                {
                    fault = licenseFault ?? new TpFault(new NotAllowedFunctionException());;
                    return null;
                }

                // On success fault holds the license fault, usually null; a non-null value tells
                // the caller the user runs with View rights.
                fault = licenseFault;
                return connection;
            }
            catch (TellaLinOutdatedException tpOutdatedException)
            {
                TechLogService.LogException(GetType(), tpOutdatedException);
                fault = new TpAuthenticationFault(AuthenticationFailure.TellaLinOutdated);
                return null;
            }
            catch (OldDatabaseVersionException oldVersionException)
            {
                TechLogService.LogException(GetType(), oldVersionException);
                fault = new TpAuthenticationFault(AuthenticationFailure.OldDatabaseVersion);
                return null;
            }
            catch (NoLogonNameException noNameException)
            {
                TechLogService.LogException(GetType(), noNameException);
                fault = new TpAuthenticationFault(AuthenticationFailure.NoLogonName);
                return null;
            }
            catch (Exception exception)
            {
                TechLogService.LogException(GetType(), exception);
                fault = new TpAuthenticationFault(AuthenticationFailure.UnexpectedException) { Message = exception.Message };
                return null;
            }
        }

        /// <summary>
        /// Returns true only for users with no rights or whose license state is Allocated or
        /// GrantedExtended. licenseFault is set only when one of the three license exceptions is
        /// caught, and it carries the state read so far; any other exception propagates to the
        /// caller.
        /// </summary>
        public bool CheckLicense(ITellaLinConnection connection, string applicationKey, IUser user, out TpLicenseFault licenseFault)
        {
            // Zur Sicherheit die LicenseFault erstmal null setzen
            licenseFault = null;

            // A user without rights needs no license
            if (user.Rights == UserRights.None)
            {
                return true;
            }

            LocalizedException licenseException = null;
            var userStubs = new List<Guid> { user.Id };
            bool isValid = false;
            // Stays Unchecked if GetLicensingState itself throws, so the resulting fault then
            // reports Unchecked.
            LicensingState state = LicensingState.Unchecked;
            try
            {
                // The licensing service is chosen per application key taken from the request.
                ILicensingService licencingService = Business.Factory.GetTpClientLicensingService(applicationKey);
                int count;
                state = licencingService.GetLicensingState(connection, user.Id, out count);
                switch (state)
                {
                    case LicensingState.Allocated:
                    case LicensingState.GrantedExtended:
                        isValid = true;
                        break;
                    case LicensingState.FreeLicenseEvaluation:
                        // Registers the user for a free evaluation license but leaves isValid
                        // false, so this call still returns false and Evaluate downgrades the user
                        // to View.
                        licencingService.RegisterUsers(connection, userStubs);
                        break;
                    case LicensingState.ExpiredExtended:
                    case LicensingState.Expired:
                        // Example: state Expired throws here; the catch below logs a warning and
                        // the method returns false with a TpLicenseFault holding state Expired.
                        throw new LicenseExpiredException();
                    case LicensingState.Unchecked:
                        break;
                    default:
                        TechLogService.LogUndefinedState(typeof (TellaLinHelper), "CheckLicense", state);
                        break;
                }
            }
            catch (LicenseExpiredException exception)
            {
                licenseException = exception;
                TechLogService.LogWarning(GetType(), exception.Message);
            }
            catch (NoUserLicenseLeftException exception)
            {
                licenseException = exception;
                TechLogService.LogWarning(GetType(), exception.Message);
            }
            catch (ApplicationLicenseException exception)
            {
                licenseException = exception;
                TechLogService.LogWarning(GetType(), exception.Message);
            }

            if (licenseException != null)
            {
                licenseFault = new TpLicenseFault(licenseException, state);
            }

            return isValid;
        }

        #region Static Methods

        /// <summary>
        /// Maps a rights level to its fixed permission array from Permissions. An undefined enum
        /// value throws ArgumentOutOfRangeException, which Evaluate's generic catch reports as
        /// UnexpectedException.
        /// </summary>
        private static IEnumerable<string> EvaluateAllowedFunctions(UserRights rights)
        {
            switch (rights)
            {
                case UserRights.None:
                    // No rights yields an empty list, so every IsInRole check on the resulting
                    // principal fails.
                    return new List<string>();
                case UserRights.View:
                    return Permissions.ImportantViewRights;
                case UserRights.Edit:
                    return Permissions.ImportantEditRights;
                case UserRights.Full:
                    return Permissions.ImportantFullRights;
                case UserRights.Admin:
                    return Permissions.ImportantAdminRights;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Runs the action and returns null on success; any exception is wrapped in a TpFault and
        /// logged. Results leave the delegate only through captured variables, which stay at their
        /// initial values when it throws.
        /// </summary>
        protected static TpFault ExecuteSafeCall(Action action)
        {
            TpFault fault = null;
            try
            {
                action.Invoke();
            }
            catch (Exception e)
            {
                fault = new TpFault(e);
                ClientFactory.TechLogService.LogException(typeof (TpAuthenticationService), e);
            }

            return fault;
        }

        #endregion Static Methods
    }
}
