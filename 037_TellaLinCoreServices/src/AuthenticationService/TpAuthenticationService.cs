/*
 * Authenticates incoming WCF requests against the TellaLin database and offers user profile
 * queries that build on that check. Each public service method first calls Evaluate. Evaluate
 * checks the database, looks up and loads the service user, checks the license and compares the
 * password hash. It can also switch identity, then stores a TellaLinPrincipal on the thread and
 * caches the connection in the current operation's message properties. Later Evaluate calls in the
 * same operation reuse that cached connection and only check the needed right. Failures come back
 * through an out TpFault rather than as exceptions, and query work runs inside ExecuteSafeCall so
 * its exceptions are logged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Principal;
using System.ServiceModel;
using System.Threading;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using TellaLin.Business;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.AuthenticationService.Mappings;
using TellaLin.Dao;
using TellaLin.Dao.Core;
using TellaLin.Dao.Licensing;
using TellaLin.Dao.Security;
using TellaLin.Dao.Users;
using TellaLin.Enums.Core;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.Core;
using TellaLin.Interfaces.DatabaseProvider;
using TellaLin.Interfaces.LicensingService;
using TellaLin.Interfaces.ModuleProvider;
using TellaLin.Interfaces.UserService;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.LicensingService;

namespace TellaLin.Core.Services.AuthenticationService 
{
    /// <summary>
    /// Implementation of the TellaLin authentication service.
    /// Provides methods to evaluate the validity of authentication data and services to maintain the relation of users e.g. authorized objects
    /// </summary>
    public class TpAuthenticationService : ITpAuthenticationService, IInternalAuthentication
    {
        /// <summary>
        /// Set once by the constructor, either from the arguments or from the IoC kernel. They are
        /// exposed to subclasses only through the protected properties below.
        /// </summary>
        private readonly ITechModuleProvider techModuleProvider;
        private readonly IConnectionProvider connectionProvider;
        private readonly Func<string, ITellaLinConnection> createConnectionFunc;

        private readonly ITechLogService techLogService;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="TpAuthenticationService"/> class.
        /// </summary>
        public TpAuthenticationService()
            : this(null, null, null, null)
        {
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="TpAuthenticationService"/> class.
        /// </summary>
        public TpAuthenticationService(ITechLogService techLogService, IConnectionProvider connectionProvider, ITechModuleProvider techModuleProvider, Func<string, ITellaLinConnection> createConnection)
        {
            // Each null argument falls back to the IoC kernel, so the parameterless constructor
            // resolves every dependency there. Tests can pass their own instances instead.
            this.techLogService = techLogService ?? IoC.Kernel.Get<ITechLogService>();
            this.techModuleProvider = techModuleProvider ?? IoC.Kernel.Get<ITechModuleProvider>();
            this.connectionProvider = connectionProvider ?? IoC.Kernel.Get<IConnectionProvider>();
            // The default factory asks the kernel for a new ITellaLinConnection and passes the
            // string as the constructor argument named "connectionString".
            this.createConnectionFunc = createConnection ?? (c => IoC.Kernel.Get<ITellaLinConnection>(new Ninject.Parameters.Parameter("connectionString", c, false)));
        }

        /// <summary>
        /// Valid only after Evaluate has set a TellaLinPrincipal on the thread; otherwise the cast
        /// throws. It reads the identity built from appUser, which is the switched-to user when an
        /// identity switch took place.
        /// </summary>
        public virtual Guid IdentityId { get { return ((TellaLinIdentity)Thread.CurrentPrincipal.Identity).UserId; } }

        /// <summary>
        /// Returns the logon user id of the principal, which Evaluate builds from the
        /// authenticating service user. It is not the switched identity.
        /// </summary>
        public virtual Guid PrincipalId { get { return ((TellaLinPrincipal)Thread.CurrentPrincipal).LogonUserId; } }

        protected ITellaLinConnection DefaultConnection
        {
            get
            {
                // Every read builds a new connection from the default connection string. It yields
                // null when no default string is configured, which callers report as
                // NoTellaLinDatabase.
                var connectionString = ConnectionProvider.GetDefaultConnection();
                var conn = !String.IsNullOrEmpty(connectionString) ? CreateConnectionFunc.Invoke(connectionString) : null;

                return conn;
            }
        }

        protected ITechModuleProvider TechModuleProvider { get { return this.techModuleProvider; } }
        protected IConnectionProvider ConnectionProvider { get { return this.connectionProvider; } }
        protected Func<string, ITellaLinConnection> CreateConnectionFunc { get { return this.createConnectionFunc; } }

        protected ITechLogService TechLogService { get { return techLogService; } }

        #region IoC

        public static void InitBinding()
        {
            // Transient scope means each resolve of IInternalAuthentication gets a new instance.
            IoC.Kernel.Bind<IInternalAuthentication>().To<TpAuthenticationService>().InTransientScope();
        }

        #endregion

        #region ITpAuthenticationService

        /// <summary>
        /// Versucht Zugang gemäß den übergebenen Authentifizierungsdaten zu erhalten.
        /// Im Fehlerfall wird ein TpFault als Ergebnis zurückgegeben.
        /// Bei erfolgreicher Authentifizierung wird eine Liste der für den Benutzer verfügbaren Functions zurückgegeben.
        /// </summary>
        /// <param name="fault">The fault.</param>
        /// <param name="authentication">The authentication.</param>
        /// <param name="applicationKeys">The application keys.</param>
        public List<string> ValidateAuthentication(out TpFault fault, TpAuthentication authentication, string[] applicationKeys)
        {
            const string rightNeeded = "core@logon";

            ITellaLinConnection connection = Evaluate(authentication, out fault, rightNeeded, applicationKeys);

            // Evaluate can also return a connection together with a license fault. Any non-null
            // fault, including that one, makes this method return null.
            if (fault != null)
            {
                return null;
            }
            fault = null;
            // The cast relies on Evaluate having set a TellaLinPrincipal on the thread, which is
            // the case whenever no fault was returned.
            var principal = (TellaLinPrincipal)Thread.CurrentPrincipal;
            return principal.LogonUserFunctions.ToList();
        }

        /// <summary>
        /// Gets the user profiles co. Requires the thread principal to be in role "core@switchIdentity".
        /// </summary>
        /// <param name="fault">The fault.</param>
        /// <param name="authentication">The authentication.</param>
        public List<UserProfileDto> GetCoveredUserProfiles(out TpFault fault, TpAuthentication authentication)
        {
            const string rightNeeded = "core@logon";

            // Only the logon right is demanded up front. The switchIdentity right decides below
            // how many profiles are returned.
            ITellaLinConnection connection = Evaluate(authentication, out fault, rightNeeded);

            if (fault != null)
            {
                return null;
            }

            List<UserProfileDto> result = null;

            // Any exception thrown inside the lambda is handed to ExecuteSafeCall, which logs it.
            // In that case result may stay null.
            fault = ExecuteSafeCall(() =>
            {
                // Users holding the switchIdentity role may see every authorized user, since they
                // can act as any of them.
                if (Thread.CurrentPrincipal.IsInRole("core@switchIdentity"))
                {
                    List<IUser> users = Factory.UserService.SearchAuthorizedUsers(connection, new UserSearchStub { });
                    result = users.Select(u => UserProfileMapping.ToUserProfileDto(u)).ToList();
                    return;
                }

                // No sufficient rights but able to authenticate - at least provide the authenticating user as selectable
                IUser user = Factory.UserService.LoadUser(connection, connection.CurrentUserId);
                UserProfileDto authenticatingUser = UserProfileMapping.ToUserProfileDto(user);
                result = new List<UserProfileDto>() { authenticatingUser };
            });

            return result;
        }

        /// <summary>
        /// Gets the authorized user profiles for the authenticaing user - just for testing purpose.
        /// </summary>
        /// <param name="fault">The fault.</param>
        /// <param name="authentication">The authentication.</param>
        public List<UserProfileDto> GetEntitledUserProfiles(out TpFault fault, TpAuthentication authentication)
        {
            const string rightNeeded = "core@logon";

            ITellaLinConnection connection = Evaluate(authentication, out fault, rightNeeded);

            if (fault != null)
            {
                return null;
            }

            List<UserProfileDto> result = null;

            // Unlike GetCoveredUserProfiles, this method checks no role beyond logon and always
            // returns all authorized users.
            fault = ExecuteSafeCall(() =>
            {
                List<IUser> users = Factory.UserService.SearchAuthorizedUsers(connection, new UserSearchStub { });
                result = users.Select(u => UserProfileMapping.ToUserProfileDto(u)).ToList();
            });

            return result;
        }

        /// <summary>
        /// Gets the license authorized user profiles for the licensed users..
        /// </summary>
        /// <param name="fault">The fault.</param>
        /// <param name="authentication">The authentication.</param>
        /// <param name="applicationKeys">The application keys.</param>
        public List<UserProfileDto> GetLicensedUserProfiles(out TpFault fault, TpAuthentication authentication, string[] applicationKeys)
        {
            // A null key list means all application keys. The same array goes to Evaluate and to
            // the licensing service so both check the same applications.
            applicationKeys = applicationKeys ?? Factory.AllApplicationKeys;

            const string rightNeeded = "core@logon";

            ITellaLinConnection connection = Evaluate(authentication, out fault, rightNeeded, applicationKeys);
            if (fault != null)
            {
                return null;
            }

            List<UserProfileDto> result = null;

            fault = ExecuteSafeCall(() =>
            {
                int daysLeft;

                ILicensingService licensingService = Factory.GetTpClientLicensingService(applicationKeys);
                IUserService userService = Factory.UserService;

                List<IUser> users = userService.SearchAuthorizedUsers(connection, new UserSearchStub { });
                List<IUserLicense> userLicenses = licensingService.SearchUserLicenses(connection, new UserSearchStub { });
                // Keeps only application licenses the licensing service accepts as valid for date
                // and version. The out daysLeft value is discarded.
                List<IApplicationLicense> appLicenses = licensingService.GetApplicationLicenses(connection).Where(license => licensingService.IsLicenseValid(connection, license.ValidUntil, license.ValidForVersion, out daysLeft)).ToList();

                // A user appears once for each user license that points to a valid application
                // license. Example: licenses for two valid applications give the same user twice,
                // and a user without a valid license is dropped. Duplicates are not removed.
                result = users.Join(userLicenses, user => user.Id, license => license.UserId, (user, license) => new { user, license })
                    .Join(appLicenses,
                          userLicenseJoin => userLicenseJoin.license.ApplicationLicenseId,
                          appLicense => appLicense.Id,
                          (userLicense, appLicense) => userLicense.user).Select(u => UserProfileMapping.ToUserProfileDto(u)).ToList();
            });

            return result;
        }

        #endregion

        #region ITellaLinAuthenticationService

        /// <summary>
        /// Runs necessary checks to ensure that we can mine the database.
        /// Provides us with an ITellaLinConnection object that can be used to safely request
        /// data without breaking tenancy.
        /// </summary>
        /// <param name="authentication">The authentication.</param>
        /// <param name="fault">The fault.</param>
        public ITellaLinConnection MapTellaLinConnection(TpAuthentication authentication, out TpFault fault)
        {
            // Dieses Property muss hier gesetzt werden, bevor irgendwelche Loginprozesse da rüber laufen.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(authentication.Culture);

            // The culture line above runs outside this try. An unknown culture name or a null
            // authentication therefore throws to the caller instead of becoming a fault.
            try
            {
                ITellaLinConnection connection = DefaultConnection;

                // A connection whose database type is None is treated the same as having no
                // connection at all.
                if (connection == null || connection.TpDatabaseType == TpDatabaseType.None)
                {
                    fault = new TpAuthenticationFault(AuthenticationFailure.NoTellaLinDatabase);
                    return null;
                }

                // The return value is ignored. The method is relied on to throw
                // TellaLinOutdatedException or OldDatabaseVersionException, which the catches
                // below map to faults.
                Factory.DatabaseProvider.IsDatabaseValid(connection);

                fault = null;

                return connection;
            }
            catch (TellaLinOutdatedException exc)
            {
                TechLogService.LogException(GetType(), exc);
                fault = new TpAuthenticationFault(AuthenticationFailure.TellaLinOutdated);
                return null;
            }
            catch (OldDatabaseVersionException exc)
            {
                TechLogService.LogException(GetType(), exc);
                fault = new TpAuthenticationFault(AuthenticationFailure.DatabaseOutdated);
                return null;
            }
            catch (Exception exc)
            {
                TechLogService.LogException(GetType(), exc);
                fault = new TpAuthenticationFault(AuthenticationFailure.UnspecifiedError) { Message = exc.Message };
                return null;
            }
        }

        /// <summary>
        /// Evaluates the authentication with the other parts of TellaLin.
        /// </summary>
        /// <param name="authentication">The authentication.</param>
        /// <param name="fault">The fault.</param>
        /// <param name="neededRight">The needed rights.</param>
        /// <param name="applicationKeys">The application keys.</param>
        public ITellaLinConnection Evaluate(TpAuthentication authentication, out TpFault fault, string neededRight = "core@logon", string[] applicationKeys = null)
        {
            // Same defaulting as in GetLicensedUserProfiles. It must run before CheckLicense
            // receives the keys.
            applicationKeys = applicationKeys ?? Factory.AllApplicationKeys;

            // Dieses Property muss hier gesetzt werden, bevor irgendwelche Loginprozesse da rüber laufen.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(authentication.Culture);

            // der Authentifizierungsboss soll die Service nur einmal aufrufen damit die Festplatte nicht so sehr belastet wird
            object connectionObject;
            if (OperationContext.Current.IncomingMessageProperties.TryGetValue("Connection", out connectionObject) &&
                connectionObject is ITellaLinConnection &&
                Thread.CurrentPrincipal is TellaLinPrincipal)
            {
                // The principal from the earlier pass is reused here. A different neededRight on a
                // later call can still be refused.
                if (!Thread.CurrentPrincipal.IsInRole(neededRight))
                {
                    fault = new TpFault(new NotAllowedFunctionException());
                    return null;
                }

                fault = null;
                return (ITellaLinConnection)connectionObject;
            }

            try
            {
                ITellaLinConnection connection = DefaultConnection;

                if (connection == null || connection.TpDatabaseType == TpDatabaseType.None)
                {
                    fault = new TpAuthenticationFault(AuthenticationFailure.NoTellaLinDatabase);
                    return null;
                }

                Factory.DatabaseProvider.IsDatabaseValid(connection);

                // An empty Guid means no user matches the name. Example: an unknown TpUser leads
                // to RequestedUserNotFound before any password check.
                Guid webServiceUserId = Factory.UserService.EvaluateUserId(connection, authentication.TpUser);

                if (webServiceUserId == Guid.Empty)
                {
                    fault = new TpAuthenticationFault(AuthenticationFailure.RequestedUserNotFound);
                    return null;
                }

                // der Service user, im UserPluralModel auch TpUser genannt
                IUser webServiceUser = Factory.UserService.LoadUser(connection, webServiceUserId);

                // From here on the supplied hash is known to be non-empty, which the password
                // branch below depends on.
                if (String.IsNullOrEmpty(authentication.TpHashedPwd))
                {
                    fault = new TpAuthenticationFault(AuthenticationFailure.NoPasswordSpecified);
                    return null;
                }

                // need an extra local variable because major stuff must be finished before setting the current principal - but in this method we want to fill in the out parameter of the method
                TpLicenseFault current;

                // Liegt ein Problem bei der Lizenzierung vor?
                if (!CheckLicense(connection, webServiceUser, applicationKeys, out current))
                {
                    // Clone the user to prevent changes in the original business object instance
                    webServiceUser = ObjectHelper.ForceClone<UserStub, IUser>(webServiceUser);

                    // Wenn die Lizenz abgelaufen ist, Anmelden nur mit System_Connect-Rechten erlauben.
                    webServiceUser.Rights = UserRights.None;
                }

                // die berechtigungen des Users in eine Liste von strings konvertieren
                var authorizedToFunctions = TechModuleProvider.GetInstalledModules().SelectMany(m => m.EvaluateAllowedFunctions(webServiceUser.Rights.ToString())).ToList();

                // A matching hash skips the block. A mismatch still passes when an installed
                // module accepts the name and hash as a technical user.
                if (webServiceUser.Md5PassHash != authentication.TpHashedPwd)
                {
                    if (!String.IsNullOrEmpty(webServiceUser.Md5PassHash) || !String.IsNullOrEmpty(authentication.TpHashedPwd))
                    {
                        if (!Factory.TechModuleProvider.GetInstalledModules().Any(mod => mod.IsTechnicalUserValid(authentication.TpUser, authentication.TpHashedPwd)))
                        {
                            // kann eine betreibertechnische Funktion sein
                            // es schien sich aber nicht um einen technischen User zu handeln

                            Factory.UserService.InvalidateUser(connection, webServiceUser.Id);

                            // muss noch beachtet werden dass durch die gesetzten Rechte das Recht zum Einloggen entfernt worden ist
                            if (!authorizedToFunctions.Contains(neededRight))
                            {
                                fault = current ?? new TpFault(new NotAllowedFunctionException());
                                return null;
                            }
                            fault = String.IsNullOrEmpty(authentication.TpHashedPwd) ? new TpAuthenticationFault(AuthenticationFailure.NoPasswordSpecified) : new TpAuthenticationFault(AuthenticationFailure.IncorrectPassword);
                            return null;
                        }
                    }
                }

                // soll der zu verwendende User noch durch Identitätswechsel geändert werden?
                IUser appUser;
                // An identity equal to TpUser counts as no switch, so no switchIdentity right is
                // needed to name yourself.
                if (!String.IsNullOrEmpty(authentication.Identity) && authentication.Identity != authentication.TpUser)
                {
                    // identitätswechsel einleiten

                    // wenn der angemeldete User diese Berechtigung nicht hat schmeißen wir einen Fehler
                    if (!authorizedToFunctions.Contains("core@switchIdentity"))
                    {
                        fault = new TpAuthenticationFault(AuthenticationFailure.SwitchIdentityNotAllowed);
                        return null;
                    }

                    // der Benutzer - also die Identity für die der Identitätswechsel ausgelöst wurde
                    Guid appUserId = Factory.UserService.EvaluateUserId(connection, authentication.Identity);
                    if (appUserId == Guid.Empty)
                    {
                        fault = new TpAuthenticationFault(AuthenticationFailure.RequestedIdentityNotFound);
                        return null;
                    }
                    appUser = Factory.UserService.LoadUser(connection, appUserId);
                }
                else
                {
                    appUser = webServiceUser;
                }

                // create principal
                var principal = new TellaLinPrincipal(webServiceUser, authorizedToFunctions, new TellaLinIdentity(appUser));

                // The principal and the connection cache are set before the role check. After a
                // refusal they stay in place for the rest of the operation.
                Thread.CurrentPrincipal = principal;
                // GetCoveredUserProfiles reads this to load the authenticating user, which is
                // never the switched identity.
                connection.CurrentUserId = webServiceUser.Id;

                OperationContext.Current.IncomingMessageProperties.Add("Connection", connection);

                // Example: core@logon was demanded but the license downgrade left no functions.
                // The result is the license fault, or NotAllowedFunctionException when no license
                // problem was recorded.
                if (!principal.IsInRole(neededRight))
                {
                    fault = current ?? new TpFault(new NotAllowedFunctionException());
                    return null;
                }

                // es sollte kein Fehler zu Stande gekommen sein. Da aber noch die Lizenzierung übrig ist und der fault über current geht haben wir hier ein bisschen ein Workaround
                fault = current;
                return connection;
            }
            catch (TellaLinOutdatedException exc)
            {
                TechLogService.LogException(GetType(), exc);
                fault = new TpAuthenticationFault(AuthenticationFailure.TellaLinOutdated);
                return null;
            }
            catch (OldDatabaseVersionException exc)
            {
                TechLogService.LogException(GetType(), exc);
                fault = new TpAuthenticationFault(AuthenticationFailure.DatabaseOutdated);
                return null;
            }
            catch (NoLogonNameException exc)
            {
                TechLogService.LogException(GetType(), exc);
                fault = new TpAuthenticationFault(AuthenticationFailure.NoLogonName);
                return null;
            }
            catch (Exception exc)
            {
                TechLogService.LogException(GetType(), exc);
                fault = new TpAuthenticationFault(AuthenticationFailure.UnspecifiedError) { Message = exc.Message };
                return null;
            }
        }

        /// <summary>
        /// Returns true when the user may keep its rights. A false result is reported as a license
        /// problem only through licenseFault; failures of other kinds propagate to the caller's
        /// catch.
        /// </summary>
        internal bool CheckLicense(ITellaLinConnection connection, IUser user, string[] applicationKeys, out TpLicenseFault licenseFault)
        {
            licenseFault = null;

            // In case of no rights everything is fine with the license - otherwise we get an exception on the logon "permission not set"
            if (user.Rights == UserRights.Undefined)
            {
                return true;
            }
            if (user.UserAccountType == UserAccountType.ApplicationUser)
            {
                return true;
            }

            LocalizedException licensingException = null;
            var licensingUserIds = new List<Guid>() { user.Id };
            var result = false;

            LicensingState licensingState = LicensingState.Undefined;

            try
            {
                ILicensingService licensingService = Factory.GetTpClientLicensingService(applicationKeys);
                int days;
                string serial;
                // The out days and serial values are not used. Only the state drives the decision.
                licensingState = licensingService.GetLicensingState(connection, user.Id, out days, out serial);

                switch (licensingState)
                {
                    case LicensingState.ApplicationUser:
                    case LicensingState.TechnicalUser:
                        result = true;
                        break;
                    case LicensingState.NotRegistered:
                        // Registration does not set result, so on this request the user is still
                        // downgraded to no rights and no fault is reported.
                        licensingService.RegisterUsers(connection, licensingUserIds);
                        break;
                    case LicensingState.NotTheRegisteredUser:
                    case LicensingState.Expired:
                        // Thrown only to reach the shared catch below. The fault then records the
                        // state Expired or NotTheRegisteredUser.
                        throw new LicenseExpiredException();
                    case LicensingState.Undefined:
                        break;
                    default:
                        // Any state not listed here is logged and leaves result false with no
                        // fault.
                        TechLogService.LogUndefinedState(typeof(TpAuthenticationService), "CheckLicense", licensingState);
                        break;
                }
            }
            catch (LicenseExpiredException exc)
            {
                licensingException = exc;
                TechLogService.LogWarning(GetType(), exc.Message);
            }
            catch (NoUserLicenseLeftException exc)
            {
                licensingException = exc;
                TechLogService.LogWarning(GetType(), exc.Message);
            }
            catch (ApplicationLicenseException exc)
            {
                licensingException = exc;
                TechLogService.LogWarning(GetType(), exc.Message);
            }

            // Only the three caught license exceptions produce a fault. Example: state Expired
            // gives a TpLicenseFault holding that exception and Expired, and the method returns
            // false.
            if (licensingException != null)
            {
                licenseFault = new TpLicenseFault(licensingException, licensingState);
            }
            return result;
        }

        protected internal TpFault ExecuteSafeCall(Action action)
        {
            // Logs any exception from the action under this type, and passes back the TpFault that
            // ServiceHelper returns.
            return ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TpAuthenticationService), exc), action);
        }
        #endregion

        #region IoCAccessibleMethods

        /// <summary>
        /// Calls neither Evaluate nor the database. The result is TimeHelper.Now() converted to
        /// UTC, and fault is always null.
        /// </summary>
        public virtual DateTime Sanity(out TpFault fault)
        {
            fault = null;
            return TimeHelper.Now().ToUniversalTime();
        }
        #endregion
    }
}
