/*
 * Signs in the Windows user running on the current thread and returns an authentication record
 * that carries the user's permissions, or returns null and sets a fault. The steps run in a fixed
 * order. It resolves the customer token and checks that the server is in a domain. It then checks
 * the thread principal and opens a connection through `Authentication` using a fixed background
 * logon. With that connection it looks up the Windows name in the user store. Only a user who is
 * found and has a stored hash gets a result, with permissions gathered from every installed
 * module.
 */
using System;
using System.DirectoryServices.ActiveDirectory;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using static MoreLinq.Extensions.DistinctByExtension;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.AuthenticationService.Mappings;
using TellaLin.Interfaces.ModuleProvider;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Core.Services {
    public class TpWinAuthenticationService : BaseServiceImpl, ITpWinAuthenticationService {
        #region Consts

        /// <summary>
        /// Stamped as the origin on both the connection parameters and the returned authentication.
        /// </summary>
        private const string ORIGIN = "Windows Authentication";

        #endregion Consts
        #region Constructors

        /// <summary>
        /// Passing nulls makes the constructor below resolve `TechModuleProvider` and
        /// `MandantenConfigHandler` from `IoC.Kernel`.
        /// </summary>
        public TpWinAuthenticationService() : this(null, null, null, null, null) { }

        public TpWinAuthenticationService(IInternalAuthentication authenticationService = null, Interfaces.UserService.IUserService userService = null, ITechModuleProvider techModuleProvider = null, ITechLogService techLogService = null, IMandantenConfigHandler mandantenConfigHandler = null)
            : base(internalAuthentication: authenticationService,
                  userService: userService,
                  techLogService: techLogService) {
            TechModuleProvider =
                techModuleProvider ??
                IoC.Kernel.Get<ITechModuleProvider>();

            MandantenConfigHandler =
                mandantenConfigHandler ??
                IoC.Kernel.Get<IMandantenConfigHandler>();
        }

        #endregion Constructors

        #region Properties

        protected ITechModuleProvider TechModuleProvider { get; }

        protected IMandantenConfigHandler MandantenConfigHandler { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Every return path sets `fault`: it is null only when a non-null result is returned.
        /// </summary>
        public TpAuthentication AuthenticateUser(out TpAuthenticationFault fault, string culture, string customerToken) {
            try {
                // A failed URL lookup is only logged, so `customerToken` can still be empty and is
                // handled by the mandant check further down.
                if (string.IsNullOrEmpty(customerToken)) {
                    MandantenConfigHandler.GetDbConnectionStringByUrl(ServiceOperationContext.RequestUri,
                        out customerToken);
                }
            }
            catch (Exception ex) {
                TechLogService.LogException(GetType(), ex);
            }

            // Logged after the lookup, so the recorded token is the resolved one.
            TechLogService.LogMethodInvocation(typeof(TpWinAuthenticationService), nameof(AuthenticateUser),
                new object[] { culture, customerToken });

            try {
                // Only the exception matters here: any throw is treated as the server not
                // belonging to a domain.
                Domain.GetCurrentDomain();
            }
            catch (Exception) {
                TechLogService.LogMethodResult(typeof(TpWinAuthenticationService), "Server is not in domain");
                fault = TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.ServerNotInDomain);
                return null;
            }

            // The `as` cast gives null for any principal that is not a `WindowsPrincipal`, and
            // that leads to CouldNotAuthenticate.
            var windowsIdentity = Thread.CurrentPrincipal as WindowsPrincipal;

            if (windowsIdentity == null || !windowsIdentity.Identity.IsAuthenticated) {
                TechLogService.LogMethodResult(typeof(TpWinAuthenticationService),
                    "User could not be authenticated");
                fault = TpAuthenticationFaultFactory.CreateAuthenticationFault(
                    AuthenticationFailure.CouldNotAuthenticate);
                return null;
            }

            // Mandants are counted by connection string, compared case-insensitively. For example,
            // "Server=A" and "server=a" collapse to one and the call goes on, while "A" and "B"
            // count as two and fail. Zero mandants also passes. This lookup uses `IoC.Kernel`
            // instead of the injected handler.
            if (string.IsNullOrEmpty(customerToken)) {
                /*
                 * no customerToken - look for mandant
                 * 
                 * if there are 2 or more mandants - CAN NOT handle this
                 */
                var mandanten = IoC.Kernel
                    .Get<IMandantenConfigHandler>()
                    .GetAllMandantenConfigs()
                    .DistinctBy(c => c.ConnectionString.ToLower());

                if (mandanten.Count() > 1) {
                    fault = TpAuthenticationFaultFactory.CreateAuthenticationFault(
                        AuthenticationFailure.CouldNotAuthenticate);
                    return null;
                }
            }

            // Uses the fixed "tp_background" logon with a null hash, only to obtain a connection;
            // the user's own credentials come later.
            var parameters = new TpAuthentication(culture, customerToken, "tp_background", null, ORIGIN);

            var connection = Authentication.MapTellaLinConnection(parameters, out var tpFault);

            if (tpFault != null) {
                TechLogService.LogMethodResult(typeof(TpWinAuthenticationService), tpFault.Message);
                // The fault kind is always InternalError, but its message is copied from the
                // mapping fault.
                fault = TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.InternalError);
                fault.Message = tpFault.Message;
                return null;
            }

            var userSearch = UserSearchMapping.ToUserSearch(
                new UserSearchDto(){ UserFiltering = Enums.Users.UserFiltering.ExactLogonName, LogonName = windowsIdentity.Identity.Name },
                Authentication.PrincipalId
            );

            var users = UserServiceBl.SearchAuthorizedUsers(connection, userSearch);
            // If several users match, only the first is used.
            var logonUser = users.FirstOrDefault();

            if (logonUser == null) {
                TechLogService.LogMethodResult(typeof(TpWinAuthenticationService),
                    "User could not be found", windowsIdentity.Identity.Name);
                fault = TpAuthenticationFaultFactory.CreateAuthenticationFault(
                    AuthenticationFailure.UserCouldNotBeFound);
                return null;
            }

            // A user without a stored hash is rejected, even though Windows has already
            // authenticated them.
            if (string.IsNullOrEmpty(logonUser.Md5PassHash)) {
                TechLogService.LogMethodResult(typeof(TpWinAuthenticationService),
                    "No Password has been set", windowsIdentity.Identity.Name);
                fault = TpAuthenticationFaultFactory.CreateAuthenticationFault(
                    AuthenticationFailure.NoPasswordHasBeenSet);
                return null;
            }

            // The rights value is passed to each installed module as a string. Every module's
            // allowed functions are merged, and `ToHashSet` removes duplicates across modules.
            var result = new TpAuthentication(culture, customerToken, logonUser.LogonName, logonUser.Md5PassHash, ORIGIN) {
                Permissions = TechModuleProvider
                    .GetInstalledModules()
                    .SelectMany(m => m.EvaluateAllowedFunctions(logonUser.Rights.ToString()))
                    .ToHashSet()
            };

            TechLogService.LogMethodResult(typeof(TpWinAuthenticationService),
                "User has been correctly authenticated", windowsIdentity.Identity.Name);
            // Cleared so callers can tell success by a null fault.
            fault = null;

            return result;
        }

        #endregion Methods
    }
}
