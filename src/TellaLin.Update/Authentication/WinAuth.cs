/*
 * OWIN middleware that turns the Windows identity of a request into an encrypted login token and
 * redirects the browser. If the host already authenticated a user, AuthenticateUser looks up an
 * active user with that logon name over a background database connection. The result, the cc
 * checkcode and a UTC tick timestamp are serialized to JSON, encrypted and appended as the u
 * parameter. With usage "1" the redirectUri value is used as given and must pass
 * IsLocalOrSameHost; otherwise it is prefixed with the configured server URL. The next middleware
 * is never called.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using Microsoft.Owin;
using Newtonsoft.Json;
using Ninject;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.AuthenticationService.Mappings;
using TellaLin.Dao;
using TellaLin.Dao.Users;
using TellaLin.Interfaces.ModuleProvider;
using TellaLin.Interfaces.UserService;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Web.Infrastructure;
using TellaLin.Web.Infrastructure.Encryption;

namespace TellaLin.Update.Authentication
{
    public class WinAuth : Microsoft.Owin.OwinMiddleware
    {
        /// <summary>
        /// Service settings
        /// </summary>
        protected ServiceSettings ServiceSettings { get; }
        /// <summary>
        /// initialize authentication service
        /// </summary>
        /// <param name="next"></param>
        public WinAuth(Microsoft.Owin.OwinMiddleware next) : base(next)
        {
            // Dependencies are resolved once, when OWIN constructs the middleware, and are shared
            // by all requests it handles.
            this.Authentication = IoC.Kernel.Get<IInternalAuthentication>();
            this.UserServiceBl = IoC.Kernel.Get<IUserService>();
            this.TechModuleProvider = IoC.Kernel.Get<ITechModuleProvider>();
            this.TechLogService = IoC.TechLogService;
            this.ServiceSettings = IoC.Kernel.Get<ServiceSettings>();
        }

        /// <summary>
        /// User service BL
        /// </summary>
        protected IUserService UserServiceBl { get; }

        /// <summary>
        /// Authentication service
        /// </summary>
        protected IInternalAuthentication Authentication { get; }

        /// <summary>
        /// Tech module provider
        /// </summary>
        protected ITechModuleProvider TechModuleProvider { get; }

        /// <summary>
        /// Tech log service
        /// </summary>
        protected ITechLogService TechLogService { get; }

        public override async Task Invoke(IOwinContext context)
        {
            TpAuthenticationFault fault = null;
            TpAuthentication authentication = null;

            // When no user is present, authentication stays null and the token reports
            // IsAuthenticated false.
            if (context.Authentication.User != null)
            {
                IoC.TechLogService.LogFieldContent(typeof(WinAuth), "context.Authentication.User.Identity.Name", context.Authentication.User.Identity.Name);
                // The culture comes from the current thread's UI culture, and no customer token is
                // passed.
                authentication = AuthenticateUser(out fault, System.Threading.Thread.CurrentThread.CurrentUICulture.Name, context.Authentication.User.Identity.Name, null);
            }

            var encrypter = new QuerystringParameterEncrypter();
            var u = (string)null;

            // if logged in then add authentication info, else mark as not authenticated.
            var cc = context.Request.Query.Get("cc");
            var usage = context.Request.Query.Get("usage");
            LoginQueryParameter data = null;
            // Both branches carry cc and a UTC tick timestamp. Only the authenticated one includes
            // the TpAuthentication with logon name and password hash.
            if (authentication != null)
            {
                IoC.TechLogService.LogFieldContent(typeof(WinAuth), "authentication", authentication.TpUser);
                data = new LoginQueryParameter
                {
                    IsAuthenticated = true,
                    TpAuthentication = authentication,
                    Checkcode = cc,
                    Timestamp = TimeHelper.Now().ToUniversalTime().Ticks
                };
            }
            else
            {
                IoC.TechLogService.LogFieldContent(typeof(WinAuth), "authentication", "not authenticated with owin");
                data = new LoginQueryParameter
                {
                    IsAuthenticated = false,
                    Checkcode = cc,
                    Timestamp = TimeHelper.Now().ToUniversalTime().Ticks
                };
            }
            u = encrypter.Encrypt(JsonConvert.SerializeObject(data));
            var redirectTarget = context.Request.Query.Get("redirectUri");
            // Only usage "1" is checked, since only then is the target used without the server URL
            // prefix. A rejected target ends the request with status 400 and no redirect.
            if (usage == "1" && !IsLocalOrSameHost(redirectTarget, context, ServiceSettings.ServerUrl))
            {
                context.Response.StatusCode = 400;
                return;
            }
            var redirectUri = (usage == "1" ? string.Empty : ServiceSettings.ServerUrl) + redirectTarget;
            IoC.TechLogService.LogFieldContent(typeof(WinAuth), "redirectUri", redirectUri);
            var newUri = redirectUri + "&u=" + u;
            context.Response.Redirect(newUri);
        }

        /// <summary>
        /// Checks that a redirect target is relative or points to the request host or the server host.
        /// </summary>
        private static bool IsLocalOrSameHost(string target, IOwinContext context, string serverUrl)
        {
            // A missing target passes. With usage "1" the redirect is then just the "&u=" part.
            if (string.IsNullOrEmpty(target)) return true;
            // Control characters or surrounding whitespace reject the target outright.
            if (target.Any(char.IsControl) || target.Trim() != target) return false;
            // These prefixes are rejected before the plain "/" check, because browsers can read
            // them as protocol-relative links to another host.
            if (target.StartsWith("//") || target.StartsWith("/\\") || target.StartsWith("\\")) return false;
            if (target.StartsWith("/")) return true;
            Uri absolute;
            // A string that does not parse as absolute, such as "page?x=1", is treated as relative
            // and passes.
            if (!Uri.TryCreate(target, UriKind.Absolute, out absolute)) return true;
            if (absolute.Scheme != Uri.UriSchemeHttp && absolute.Scheme != Uri.UriSchemeHttps) return false;
            if (string.Equals(absolute.Host, context.Request.Uri.Host, StringComparison.OrdinalIgnoreCase)) return true;
            Uri server;
            // An unparsable ServerUrl rejects any remaining absolute target.
            return Uri.TryCreate(serverUrl, UriKind.Absolute, out server)
                && string.Equals(absolute.Host, server.Host, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Authenticate a user based on windows authentication.
        /// </summary>
        protected TpAuthentication AuthenticateUser(out TpAuthenticationFault fault, string culture, string logonName, string customerToken)
        {
            TechLogService.LogMethodInvocation(GetType(), "AuthenticateUser", culture, customerToken);

            var authenticationDto = new TpAuthentication
            {
                Culture = culture,
                CustomerToken = customerToken,
                TpUser = "tp_background"
            };

            // The connection is mapped with the fixed "tp_background" user rather than the caller,
            // so the user lookup runs under that account.
            ITellaLinConnection dbc = Authentication.MapTellaLinConnection(authenticationDto, out TpFault tpFault);
            // A mapping fault is reported as CredentialsInvalid carrying the fault's message.
            if (tpFault != null)
            {
                TechLogService.LogMethodResult(GetType(), tpFault.Message);
                fault = new TpAuthenticationFault(AuthenticationFailure.CredentialsInvalid)
                {
                    Message = tpFault.Message
                };
                return null;
            }
            var searchDto = new UserSearchDto()
            {
                UserFiltering = Enums.Users.UserFiltering.OnlyActive,
                LogonName = logonName
            };

            // The search is limited to active users with this logon name, scoped by the
            // authentication service's principal. If several match, the first is taken.
            var search = UserSearchMapping.ToUserSearch(searchDto, Authentication.PrincipalId);
            var users = UserServiceBl.SearchAuthorizedUsers(dbc, search);
            IUser user = users.FirstOrDefault();
            if (user == null)
            {
                TechLogService.LogMethodResult(GetType(), "User could not be found", logonName);
                fault = new TpAuthenticationFault(AuthenticationFailure.UserIsMissing);
                return null;
            }
            // A user with no stored MD5 hash is refused with NoIdentifiersExist, because the
            // returned authentication carries that hash as its credential.
            if (string.IsNullOrEmpty(user.Md5PassHash))
            {
                TechLogService.LogMethodResult(GetType(), "No Password has been set", logonName);
                fault = new TpAuthenticationFault(AuthenticationFailure.NoIdentifiersExist);
                return null;
            }

            // Permissions stay null. Invoke embeds the logon name and hash, encrypted, in the
            // redirect.
            var authentication = new TpAuthentication
            {
                CustomerToken = customerToken,
                Culture = culture,
                TpUser = user.LogonName,
                TpHashedPwd = user.Md5PassHash,
                Permissions = null
            };

            TechLogService.LogMethodResult(GetType(), "User has been correctly authenticated", logonName);
            fault = null;
            return authentication;
        }
    }
}
