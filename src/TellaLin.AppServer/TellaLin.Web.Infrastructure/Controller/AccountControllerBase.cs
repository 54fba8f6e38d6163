/*
 * Handles sign-in, sign-out and password recovery for a web module, backed by remote
 * authentication, profile, mailing and module services. Users arrive through a local-network
 * challenge (AutoLogin, then TellalinLoginCallback), an encrypted one-minute link (BackDoor), an
 * OpenID Connect code exchange (SignInCallback) or the LogOn form, and each path ends in
 * SignInManager sign-in plus a TpAuthentication stored in the session store. Password recovery
 * needs a strict order: ForgotPassword mails a one-time link whose Guid is kept in the static
 * UnlockKeys map, and ResetPassword must present that Guid before a generated password is mailed
 * and then set. Background service calls run under a technical account built per call by
 * CreateTechnicalAccount.
 */
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using FluentValidation.Results;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.DataHandler;
using Microsoft.Owin.Security.DataHandler.Encoder;
using Microsoft.Owin.Security.DataHandler.Serializer;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using System.Xml.Linq;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.MailingService.Dto;
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.Mandant;
using TellaLin.Enums.Configuration;
using TellaLin.Enums.Mails;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.Authentication;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.Properties;
using TellaLin.Web.Infrastructure.Authentication;
using TellaLin.Web.Infrastructure.Encryption;
using TellaLin.Web.Infrastructure.Models;
using TellaLin.Web.Infrastructure.Resources;
using TellaLin.Web.Infrastructure.Validators;

namespace TellaLin.Web.Infrastructure.Controller;

/// <summary>
/// Abstract base that module controllers close over their own session store and settings types;
/// each closed generic type gets its own copy of the static UnlockKeys map.
/// </summary>
public abstract class AccountControllerBase<TSessionStore, TAppSettings> : ModuleController<TSessionStore, TAppSettings> where TSessionStore : SessionStoreBase
    where TAppSettings : class {
    /// <summary>
    /// The four service fields hold factories, not instances, so every access to the matching
    /// property calls the factory again and, by default, resolves a fresh delegate from the IoC
    /// kernel.
    /// </summary>
    private readonly Func<ModuleServiceDelegate> moduleService;

    private readonly Func<MailingServiceDelegate> mailingService;

    private readonly Func<AuthenticationServiceDelegate> authenticationService;

    private readonly Func<UserProfileServiceDelegate> userProfileService;

    /// <summary>
    /// User name placed in the technical TpAuthentication that CreateTechnicalAccount builds for
    /// background service calls.
    /// </summary>
    private const string BACKGROUND_USER = "tp_background";

    /// <summary>
    /// Number of characters CreateKey produces for a generated password.
    /// </summary>
    private const int KEY_LENGTH = 6;

    private IMandantenConfigHandler MandantenConfiguration { get; }

    private IAuthenticationManager AuthenticationManager => HttpContext.GetOwinContext().Authentication;

    /// <summary>
    /// Maps a logon name to the Guid in its pending reset link; it lives in process memory, so
    /// pending links are lost when the application restarts, and each logon name holds at most one
    /// key.
    /// </summary>
    private static Dictionary<string, Guid> UnlockKeys { get; } = new Dictionary<string, Guid>();

    private ModuleServiceDelegate ModuleService => moduleService();

    private MailingServiceDelegate MailingService => mailingService();

    protected AuthenticationServiceDelegate AuthenticationService => authenticationService();

    private UserProfileServiceDelegate UserProfileService => userProfileService();

    protected string DefaultController { get; }

    protected ServiceSettings ServiceSettings => IoC.Kernel.Get<ServiceSettings>();

    protected TpSignInManager SignInManager { get; }

    protected TpUserManager UserManager { get; }

    protected ServerSettings ServerSettings { get; }

    protected IMandantenServerSettings MandantenServerSettings { get; }

    /// <summary>
    /// Any dependency passed as null is taken from the IoC kernel or the OWIN context instead,
    /// which lets tests inject every collaborator while production code passes only the URL,
    /// managers, origin and application keys.
    /// </summary>
    protected AccountControllerBase(string moduleUrl, TpUserManager userManager, TpSignInManager signInManager, string origin, List<string> applicationKeys, string defaultController = "Home",
        Func<MailingServiceDelegate>                                                           mailingServiceFunc = null,
        Func<ModuleServiceDelegate>                                                            moduleServiceFunc  = null,
        Func<AuthenticationServiceDelegate>                                                    authenticationServiceFunc = null,
        Func<UserProfileServiceDelegate>                                                       userProfileServiceFunc    = null,
        TSessionStore                                                                          sessionStore              = null,
        TAppSettings                                                                           appSettings               = null,
        ITechLogService                                                                        techLogService            = null,
        Func<HttpContextWrapper>                                                               httpContextWrapper        = null,
        IMandantenConfigHandler                                                                mandantenConfiguration    = null) : base(sessionStore, appSettings, techLogService, httpContextWrapper) {
        ModuleUrl     = moduleUrl;
        DefaultController     = defaultController;
        ServerSettings        = IoC.Kernel.Get<ServerSettings>();
        MandantenServerSettings = IoC.Kernel.Get<IMandantenServerSettings>();
        // The OWIN context lookup runs only when no manager was passed in.
        UserManager           = userManager ?? HttpContext.GetOwinContext().GetUserManager<TpUserManager>();
        SignInManager         = signInManager ?? HttpContext.GetOwinContext().Get<TpSignInManager>();
        // Each default is a lambda, so the kernel lookup is deferred until the service property is
        // read.
        moduleService         = moduleServiceFunc ?? (() => IoC.Kernel.Get<ModuleServiceDelegate>());
        mailingService        = mailingServiceFunc ?? (() => IoC.Kernel.Get<MailingServiceDelegate>());
        authenticationService = authenticationServiceFunc ?? (() => IoC.Kernel.Get<AuthenticationServiceDelegate>());
        userProfileService    = userProfileServiceFunc ?? (() => IoC.Kernel.Get<UserProfileServiceDelegate>());
        MandantenConfiguration = mandantenConfiguration ?? IoC.Kernel.Get<IMandantenConfigHandler>();
        Origin = origin;
        ApplicationKeys = applicationKeys;
    }

    /// <summary>
    /// Builds credentials for background calls: the tenant comes from the request URL, and the
    /// password is the SHA-1 hash of today's date in invariant short-date form, then the module
    /// password key, then the date again, so the value changes every day.
    /// </summary>
    private TpAuthentication CreateTechnicalAccount() {
        var today         = TimeHelper.Today.ToString(CultureInfo.InvariantCulture.DateTimeFormat.ShortDatePattern, CultureInfo.InvariantCulture);
        // A null tenant yields a null customer token rather than an error.
        var tenant        = IoC.Kernel.Get<IMandantenConfigHandler>().GetMandantenConfigByUrl(HttpContext.Request.Url);
        var passwordKey = IoC.Kernel.Get<ITechnicalAccounts>().GetModulePasswordKey("TpCoreDb");
        var tpAuth = new TpAuthentication(ServerSettings.CultureInfo.Name, tenant?.CustomerToken, BACKGROUND_USER, (today + passwordKey + today).GetSha1Hash(), Origin);

        return tpAuth;
    }

    /// <summary>
    /// Starts a sign-in without a form: reuses a session TpAuthentication if one exists, otherwise
    /// issues a local-network challenge, otherwise falls back to the LogOn page.
    /// </summary>
    [AllowAnonymous]
    public async Task<ActionResult> AutoLogin(string returnUrl) {
        // A fresh code between 1 and 99999 is stored in the session on every call;
        // TellalinLoginCallback accepts only a returned parameter whose decrypted Checkcode equals
        // it.
        var checkcode = NextSecureRandom(1, 100000);
        SessionStore.Checkcode = checkcode.ToString();
        if (SessionStore.TpAuthentication != null) {
            // The stored hash gets its prefix added before validation, the same form SingleSignOn
            // passes to Membership.ValidateUser.
            if (Membership.ValidateUser(SessionStore.TpAuthentication.TpUser, SessionStore.TpAuthentication.TpHashedPwd.AddHashPrefix())) {
                var userId = CreateUserId(SessionStore.TpAuthentication.TpUser);
                await SignInManager.SignInAsync(new TpLoginUser { Id = userId, UserName = SessionStore.TpAuthentication.TpUser }, false, false);
            }
            else {
                // A session authentication that fails validation ends at the licence error page
                // rather than the logon form.
                return RedirectToAction("InvalidLicense", "Error");
            }

            return RedirectToAction(@"Index", DefaultController);
        }

        var requestUserHost   = Request?.UserHostAddress;
        // IPAddress.Parse throws on a malformed address; a missing request leaves the address
        // null.
        var requestIpAddress  = requestUserHost != null ? System.Net.IPAddress.Parse(requestUserHost) : null;
        var xForwardedAddress = IpAddressEvaluator.GetXForwardedFor(HttpContext);

        // The challenge is used only when fallback login is off and the caller is on the local
        // network; if a forwarded-for header exists it must also be a local address within the
        // host.
        if (ServiceSettings.UseFallbackLogin == false && requestIpAddress.IsLocalNetworkAddress()) {
            if (xForwardedAddress == null || IpAddressEvaluator.IsLocalAddressWithinHost(xForwardedAddress)) {
                // The return URL is made absolute first so the tenant can be looked up from it;
                // its customer token and the check code ride along in the callback URL as t and u.
                returnUrl = returnUrl.ToAbsoluteUrl();
                var customerToken = MandantenConfiguration.GetMandantenConfigByUrl(new Uri(returnUrl))?.CustomerToken;
                var requestUrl = Url.Action("TellalinLoginCallback", "Account", new { returnUrl, u = checkcode, t = customerToken }, Request?.Url?.Scheme)!;
                // ChallengeResult hands control to the TellaLinAuth middleware, which is told to
                // return to TellalinLoginCallback.
                return new ChallengeResult("TellaLinAuth", requestUrl);
            }
        }

        return RedirectToAction("LogOn", new { returnUrl });
    }

    public string ModuleUrl { get; private set; }

    [AllowAnonymous]
    public async Task<ActionResult> BackDoor(string returnUrl, string u) {
        SessionStore.HideMainHeader = true;

        TellaLin.Web.Infrastructure.Encryption.LoginQueryParameter queryParameter = GetUserInfoFromEncryptedParameter(u);

        // The timestamp is read as raw ticks and compared with the current time converted to UTC,
        // so the sender must encode UTC ticks.
        DateTime urlTimestamp = new DateTime(queryParameter.Timestamp);

        if (queryParameter.TpAuthentication != null && queryParameter.IsAuthenticated) {
            var localNow = TimeHelper.Now.Invoke();

            //convert it to Utc using the timezone
            localNow = localNow.ToUniversalTime();

            //calc the span between from current time and from url time
            TimeSpan diff = localNow.Subtract(urlTimestamp).Duration();

            // calculated span shorter than 1 minute?
            if (diff < new TimeSpan(0, 1, 0)) {
                return await SingleSignOn(queryParameter, returnUrl);
            }
        }

        return RedirectToAction("LogOn", new { returnUrl });
    }

    [AllowAnonymous]
    public async Task<ActionResult> TellalinLoginCallback(string returnUrl, string u) {
        var userInfo  = GetUserInfoFromEncryptedParameter(u);
        var urlTimestamp = new DateTime(userInfo.Timestamp);

        if (SessionStore != null && userInfo.TpAuthentication != null && userInfo.IsAuthenticated && userInfo.Checkcode == SessionStore.Checkcode) {
            var localNow  = TimeHelper.Now.Invoke();

            //convert it to Utc using the timezone
            localNow = localNow.ToUniversalTime();

            //calc the span between from current time and from url time
            var diff = localNow.Subtract(urlTimestamp).Duration();

            // calculated span shorter than 1 minute?
            if (diff < new TimeSpan(0, 1, 0)) {
                return await SingleSignOn(userInfo, returnUrl);
            }
        }

        return RedirectToAction("LogOn", new { returnUrl });
    }

    /// <summary>
    /// Decrypts the query value and deserializes the JSON into a LoginQueryParameter; both BackDoor
    /// and TellalinLoginCallback depend on it.
    /// </summary>
    private TellaLin.Web.Infrastructure.Encryption.LoginQueryParameter GetUserInfoFromEncryptedParameter(string u) {
        var decrypter = new QuerystringParameterDecrypter();
        var des = decrypter.Decrypt(u);
        var userInfo  = JsonConvert.DeserializeObject<TellaLin.Web.Infrastructure.Encryption.LoginQueryParameter>(des);
        return userInfo;
    }

    /// <summary>
    /// Shared tail of both encrypted-link logins: validates the user, signs in, fills the session
    /// and loads permissions before redirecting.
    /// </summary>
    private async Task<ActionResult> SingleSignOn(TellaLin.Web.Infrastructure.Encryption.LoginQueryParameter userInfo, string returnUrl) {
        if (Membership.ValidateUser(userInfo.TpAuthentication.TpUser, userInfo.TpAuthentication.TpHashedPwd.AddHashPrefix())) {
            var userId = CreateUserId(userInfo.TpAuthentication.TpUser);
            await SignInManager.SignInAsync(new TpLoginUser { Id = userId, UserName = userInfo.TpAuthentication.TpUser }, false, false);

            // The display name is the selector entry whose provider key equals the user id;
            // without a match the raw id is shown.
            var userName = TpUserSelector.AllUsers?.Where(us => us.ProviderUserKey?.ToString() == userInfo.TpAuthentication.TpUser).Select(us => us.UserName).FirstOrDefault();

            SessionStore.LoggedOnUser  = userName ?? userInfo.TpAuthentication.TpUser;
            SessionStore.TpAuthentication = userInfo.TpAuthentication;

            HashSet<string> permissions = null;
            var errorMsg = string.Empty;
            // A null result means the permission call failed, which EvaluateFault receives as an
            // unsuccessful result.
            permissions = GetPermissions(out TpFault iFault, userInfo.TpAuthentication.CustomerToken, userInfo.TpAuthentication.TpUser);

            // Prüfen ob in der Dienstabfrage ein Fehler aufgetreten ist
            if (!StaticServiceCallHelper.EvaluateFault(iFault, permissions != null, ref errorMsg)) {
                ViewData.ModelState.AddModelError(@"common", errorMsg);

                // On a permission failure the user has already been signed in by this point, yet
                // is sent to LogOn; the model error added just before is not carried across the
                // redirect.
                return RedirectToAction("LogOn", new { returnUrl });
            }

            SessionStore.TpAuthentication.Permissions = permissions.ToHashSet();

            // Only local paths or absolute http(s) URLs on the request's own host are followed;
            // anything else lands on the default controller.
            if (IsOwnHostUrl(returnUrl)) {
                return Redirect(returnUrl);
            }

            return RedirectToAction(@"Index", DefaultController);
        }

        return RedirectToAction("InvalidLicense", "Error");
    }

    private bool IsOwnHostUrl(string returnUrl) {
        if (string.IsNullOrEmpty(returnUrl)) {
            return false;
        }

        if (Url.IsLocalUrl(returnUrl)) {
            return true;
        }

        var requestUrl = Request?.Url;
        return requestUrl != null
               && Uri.TryCreate(returnUrl, UriKind.Absolute, out var target)
               && (target.Scheme == Uri.UriSchemeHttp || target.Scheme == Uri.UriSchemeHttps)
               && string.Equals(target.Host, requestUrl.Host, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Calls the module service for a user's permissions and returns a set: empty when the service
    /// returned nothing, null on failure with fault set to the service fault, which can itself be
    /// null when the call failed before the service answered, so callers must test the return
    /// value.
    /// </summary>
    protected HashSet<string> GetPermissions(out TpFault fault, string customerToken, string logonName) {
        List<string> permissions = new List<string>();
        var          iResult     = false;
        TpFault      iFault      = null;
        var          errorMsg    = string.Empty;

        ModuleService(s => {
                          // The secured call wraps the remote request; iResult is false when the
                          // wrapper caught a communication problem, and iFault is filled by the
                          // service itself.
                          iResult = StaticServiceCallHelper.SecuredWebCall(s as ICommunicationObject, out string iErrorMsg, () => {
                                                                                                                                permissions = s.GetPermissionsForUser(out iFault, customerToken, logonName);
                                                                                                                            });
                      },
                      ClientSetting.Service
                     );

        // Prüfen ob in der Dienstabfrage ein Fehler aufgetreten ist
        if (iResult && StaticServiceCallHelper.EvaluateFault(iFault, iResult, ref errorMsg)) {
            fault = null;

            return permissions.AreNotNullAndNotEmpty() ? permissions.ToHashSet() : new HashSet<string>();
        }

        fault = iFault;
        return null;
    }

    [HttpGet]
    public virtual ActionResult LogOn(string returnUrl, string errorMsg) {
        var model = new LogonModel<TSessionStore> { ReturnUrl = returnUrl };

        if (!string.IsNullOrEmpty(errorMsg)) {
            ModelState.AddModelError("Exception", HttpUtility.UrlDecode(errorMsg));
        }

        try {
            // Reading the tenant's logon method can fail; a missing tenant shows a dedicated
            // message, any other exception shows its own text, and the form is rendered either
            // way.
            model.ServerLogonMethod = GetLogonMethod();
        }
        catch (MandantNotFoundException) {
            ModelState.AddModelError("Exception", Account.MandantNotFound);
        }
        catch (Exception ex) {
            ModelState.AddModelError("Exception", ex.Message);
        }

        return View(model);
    }

    [HttpGet]
    [Authorize]
    public virtual ActionResult ConnectWith(string returnUrl = null) {
        if (SessionStore.TpAuthentication == null) {
            return RedirectToAction(@"LogOff");
        }

        return View();
    }

    [HttpGet]
    [Authorize]
    public virtual ActionResult DisconnectWith() {
        if (SessionStore.TpAuthentication == null) {
            return RedirectToAction(@"LogOff");
        }

        return View();
    }
    
    [HttpGet]
    public virtual ActionResult ConnectWithAzureAD() {
        var authenticationProperties = new AuthenticationProperties {
            RedirectUri = PathHelper.ToAbsoluteUrl("~")
        };

        HttpContext.GetOwinContext().Authentication.Challenge(authenticationProperties, "OpenIdConnect");

        return new EmptyResult();
    }

    [HttpGet]
    [Authorize]
    public virtual ActionResult DisconnectWithAzureAD() {
        TpFault fault = null;
        var     result = false;
        string  errorMsg = null;

        AuthenticationService(s => {
                                  result = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)s, out errorMsg, () => {
                                                                                                       fault = s.ConnectWithOAuth2(SessionStore.TpAuthentication, null, null);
                                                                                                   });
                              },
                              ClientSetting.Service
                             );

        if (!StaticServiceCallHelper.EvaluateFault(fault, result, ref errorMsg)) {
            ViewData.ModelState.AddModelError(@"common", errorMsg);
            
            // The error text is URL-encoded here and decoded again by the LogOn GET action.
            return RedirectToAction("LogOn", "Account", new { returnUrl = (string)null, errorMsg = HttpUtility.UrlEncode(errorMsg) });
        }

        // Remove TpAuthentication from Session
        SessionStore.TpAuthentication = null;
        SessionStore.OpenIdProvider = null;

        // Send an OpenID Connect sign-out request.
        AuthenticationManager.SignOut("ApplicationCookie");

        // The absolute callback URL uses the current request's scheme; SignOutCallback then
        // decides where the browser goes.
        var callbackUrl = Url.Action("SignOutCallback", "Account", null, Request.Url.Scheme);
        HttpContext.GetOwinContext().Authentication.SignOut(new AuthenticationProperties { RedirectUri = callbackUrl }, "OpenIdConnect", "Cookies");

        return new EmptyResult();
    }

    protected string Origin { get; private set; }

    protected List<string> ApplicationKeys { get; private set; }

    /// <summary>
    /// Completes the OpenID Connect authorization-code flow by hand: recovers the PKCE values from
    /// the state, exchanges the code for a token, reads the user info, then either links the
    /// account or signs in. Every failure, including a provider error in the query string, is
    /// turned into an exception and ends on LogOff with the message.
    /// </summary>
    public async Task<ActionResult> SignInCallback(string code, string token, string state, string error_codes, string error, string error_description) {
        var result = false;
        string errorMsg = null;

        try {
            if (!string.IsNullOrEmpty(error)) {
                throw new ApplicationException(error_codes + @": " + error + @" - " + error_description);
            }

            // Only the first '=' splits, so "state=abc=def" yields "abc=def"; a state without '='
            // is used whole.
            var state2 = state.Split(new[] { '=' }, 2).Last();

            // Get from cookie the codeVerifier
            var authProperties = new SecureDataFormat<AuthenticationProperties>(
                                                                                new PropertiesSerializer(),
                                                                                new AuthDataProtectorProvider().Create(["Id"]),
                                                                                TextEncodings.Base64Url).Unprotect(state2);

            // Missing entries leave codeVerifier or codeChallenge null, which are then sent as
            // such in the token request.
            authProperties.Dictionary.TryGetValue("codeVerifier",  out var codeVerifier);
            authProperties.Dictionary.TryGetValue("codeChallenge", out var codeChallenge);

            var appSettings = IoC.Kernel.Get<IApplicationServerSettings>();
            OAuth2TokenResponse stringObj;

            // Token
            using (var client = new HttpClient(new HttpClientHandler { Proxy = appSettings.GetWebProxy(), UseProxy = appSettings.UseProxy })) {
                var clientId     = AzureADSettings.Default.ClientId;
                // The client secret is acquired here for the Basic header and again for the form
                // body, so the credentials travel both ways.
                var clientSecret = await IoC.Kernel.Get<ClientSecret>().Acquire("Microsoft");

                var auth = Encoding.UTF8.GetBytes($"{clientId}:{clientSecret}");
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(auth));

                var uri = new Uri(TpStartup.EnsureTrailingSlash(AzureADSettings.Default.AADInstance) + "/oauth2/v2.0/token");

                var content = new FormUrlEncodedContent(new Dictionary<string, string> {
                                                                                           { @"client_id", AzureADSettings.Default.ClientId },
                                                                                           { @"client_secret", await IoC.Kernel.Get<ClientSecret>().Acquire("Microsoft") },
                                                                                           { @"grant_type", @"authorization_code" },
                                                                                           { @"scope", @"openid" },
                                                                                           { @"code", code },
                                                                                           { @"redirect_uri", AzureADSettings.Default.PostRedirectUrl },
                                                                                           { @"code_challenge", codeChallenge },
                                                                                           { @"code_verifier", codeVerifier }
                                                                                       });

                var request = new HttpRequestMessage(HttpMethod.Post, uri) { Content = content };

                var response2 = await (await client.SendAsync(request)).Content.ReadAsStringAsync();
                // The token endpoint's body is parsed whatever the HTTP status; an error field in
                // it becomes an exception with the first error code.
                stringObj = JsonConvert.DeserializeObject<OAuth2TokenResponse>(response2);

                if (!string.IsNullOrEmpty(stringObj?.Error)) {
                    throw new ApplicationException($"{stringObj.ErrorCodes?.FirstOrDefault()}: {stringObj.Error} - {stringObj.ErrorMessage}");
                }
            }

            OAuth2UserResponse responseUser;

            // User
            using (var client = new HttpClient(new HttpClientHandler { Proxy = appSettings.GetWebProxy(), UseProxy = appSettings.UseProxy })) {
                var apiUri = new Uri(TpStartup.EnsureTrailingSlash(AzureADSettings.Default.GraphApiUrl) + "oidc/userinfo");

                client.DefaultRequestHeaders.Authorization =
                        new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", stringObj.AccessToken);

                var response = await (await client.GetAsync(apiUri)).Content.ReadAsStringAsync();

                responseUser = JsonConvert.DeserializeObject<OAuth2UserResponse>(response);

                if (!string.IsNullOrEmpty(responseUser?.Error)) {
                    throw new ApplicationException(responseUser.ErrorCode + @": " + responseUser.Error + @" - " + responseUser.ErrorMessage);
                }
            }

            TpFault fault = null;
            // Results are reset so that only the service call below decides the outcome.
            result = false;
            errorMsg = null;

            // An already signed-in user gets the external id linked to the session account; an
            // anonymous user is looked up by that external id instead.
            if (Request.IsAuthenticated) {
                var openIdProvider = @"Microsoft";

                // SignIn, when some user is authenticated, connect to webservice
                AuthenticationService(s => {
                                          result = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)s, out errorMsg, () => {
                                                                                                               fault = s.ConnectWithOAuth2(SessionStore.TpAuthentication, responseUser.UserId, openIdProvider);
                                                                                                           });
                                      },
                                      ClientSetting.Service
                                     );

                // A failed link falls through to the exception below, which carries the service's
                // error text.
                if (StaticServiceCallHelper.EvaluateFault(fault, result, ref errorMsg)) {
                    SessionStore.OpenIdProvider = openIdProvider;

                    return RedirectToAction(@"Index", DefaultController);
                }
            }
            else {
                // User isn't authenticated, get logonName from service
                var auth = new TpAuthentication(Thread.CurrentThread.CurrentUICulture.Name, null, @"*", responseUser.UserId, Origin);
                ValidatedAuthenticationDto validatedAuthentication = null;

                AuthenticationService(s => {
                                          result = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)s, out errorMsg, () => {
                                                                                                               validatedAuthentication =
                                                                                                                       s.ValidateAuthentication(out fault, auth, ApplicationKeys);
                                                                                                           });
                                      },
                                      ClientSetting.Service
                                     );
                if (StaticServiceCallHelper.EvaluateFault(fault, result, ref errorMsg)) {
                    // Store authentication object in page session state
                    SessionStore.TpAuthentication = new TpAuthentication(validatedAuthentication);

                    // Login to webclient, then redirect to page trough returnUrl
                    var userId = CreateUserId(validatedAuthentication.TpUser);
                    await SignInManager.SignInAsync(new TpLoginUser { Id = userId, UserName = validatedAuthentication.TpUser }, false, false);

                    var userName =
                            TpUserSelector.AllUsers?.Where(us => us.ProviderUserKey?.ToString() == validatedAuthentication.TpUser).Select(us => us.UserName).FirstOrDefault();
                    SessionStore.LoggedOnUser   = userName ?? validatedAuthentication.TpUser;
                    SessionStore.OpenIdProvider = validatedAuthentication.OpenIdProvider;

                    return RedirectToAction(@"Index", DefaultController);
                }
            }

            // Reached only when the service call failed; throwing sends the flow to the catch
            // block, whose redirect passes the message to LogOff.
            throw new ApplicationException(errorMsg);
        }
        catch (Exception e) {
            ViewData.ModelState.AddModelError(@"common", e.Message);
            // All exceptions end on LogOff with the message URL-encoded in the query string.
            return RedirectToAction("LogOff", new { errorMsg = HttpUtility.UrlEncode(e.Message) });
        }
    }

    /// <summary>
    /// Tenant comes from the current request URL; with no tenant the plain DoLogon method is used.
    /// </summary>
    private LogonMethod GetLogonMethod() {
        var m = IoC.Kernel.Get<IMandantenConfigHandler>().GetMandantenConfigByUrl(IoC.Kernel.Get<HttpContextBase>().Request.Url);

        return m != null
            ? MandantenServerSettings.GetEmployeeLogonMethod(m.CustomerToken)
            : LogonMethod.DoLogon;
    }

    /// <summary>
    /// Returns the selector's matches as JSON; GET is allowed explicitly because MVC blocks JSON
    /// over GET by default.
    /// </summary>
    public virtual JsonResult Search(string term) {
        var suggestions = TpUserSelector.Search(term).ToList();
        return Json(suggestions, JsonRequestBehavior.AllowGet);
    }

    [HttpPost]
    public virtual ActionResult LogOn(LogonModel<TSessionStore> model) {
        model.ServerLogonMethod = GetLogonMethod();

        var validationResults = model.Validate();

        foreach (ValidationError error in validationResults) {
            ModelState.AddModelError(error.name, error.status);
        }

        // A form login clears any provider left from an earlier external sign-in.
        SessionStore.OpenIdProvider = null;

        if (ModelState.IsValid) {
            var users = TpUserSelector.AllUsers
                                      .Select(u => new SelectListItem {
                                                                          Selected = false,
                                                                          Text = u.UserName,
                                                                          Value = u.ProviderUserKey?.ToString()
                                                                      })
                                      .ToList();
            // The user list is passed to the model before the password check; model.LogonName and
            // model.UserName are used after this call.
            model.EnrichModel(users);

            // The password goes to the membership provider as typed, unlike the encrypted-link
            // paths which pass a prefixed hash.
            if (Membership.ValidateUser(model.LogonName, model.Password)) {
                var userId = CreateUserId(model.LogonName);

                SignInManager.SignIn(new TpLoginUser { Id = userId, UserName = model.LogonName }, false, false);

                SessionStore.LoggedOnUser = model.UserName ?? model.LogonName;

                var returnUrl = model.ReturnUrl;
                // Only site-relative paths are followed: "/orders" passes, while "/" is too short
                // and "//host" or "/\host" are refused because browsers can read them as another
                // host.
                if (Url.IsLocalUrl(returnUrl)
                    && returnUrl.Length > 1
                    && returnUrl.StartsWith("/")
                    && !returnUrl.StartsWith("//")
                    && !returnUrl.StartsWith("/\\")) {
                    return Redirect(returnUrl);
                }

                return RedirectToAction(@"Index", DefaultController);
            }

            // Uses the last logon error left in the session when there is one, otherwise a generic
            // mismatch message.
            ModelState.AddModelError("Exception", SessionStore.LastLogonError ?? Account.PasswordDoesNotMatch);
        }

        return View(model);
    }

    /// <summary>
    /// Signs out the application cookie and drops the session authentication only for an
    /// authenticated request; the error text, if any, is shown by the view.
    /// </summary>
    public virtual ActionResult LogOff(string errorMsg = null) {
        ViewBag.ErrorMsg = errorMsg;
        if (Request.IsAuthenticated) {
            AuthenticationManager.SignOut("ApplicationCookie");
            SessionStore.TpAuthentication = null;
        }

        return View();
    }

    /// <summary>
    /// Reached after the OpenID Connect sign-out; a request that still carries authentication goes
    /// to Home, others to LogOn.
    /// </summary>
    public ActionResult SignOutCallback() {
        return Request.IsAuthenticated 
            ? RedirectToAction(@"Index", @"Home") 
            : RedirectToAction(@"LogOn");
    }

    /// <summary>
    /// Any exception from the membership lookup is reported as not registered.
    /// </summary>
    public static bool IsUserRegistered(LogonModel<TSessionStore> model) {
        try {
            return Membership.GetUser(model.UserName) != null;
        }
        catch (Exception) {
            return false;
        }
    }

    [HttpGet]
    public ActionResult ForgotPassword() {
        var model = new ResetModel<TSessionStore>
            { ServerLogonMethod = GetLogonMethod() };

        return View(model);
    }

    [HttpPost]
    public ActionResult ForgotPassword(ResetModel<TSessionStore> model) {
        var users = TpUserSelector.AllUsers
                                  .Select(u => new SelectListItem {
                                                                      Selected = false,
                                                                      Text = u.UserName,
                                                                      Value = u.ProviderUserKey?.ToString()
                                                                  })
                                  .ToList();
        model.EnrichModel(users);
        model.ServerLogonMethod = GetLogonMethod();

        var validationResults = model.Validate();

        foreach (ValidationError error in validationResults) {
            ModelState.AddModelError(error.name, error.status);
        }

        if (ModelState.IsValid) {
            var fault = SendPasswordResetMail(model.LogonName);

            if (fault != null) {
                ModelState.AddModelError("LogonName", fault.Message);
                ModelState.AddModelError("UserName",  fault.Message);
            }
            else {
                return RedirectToAction("ForgotPasswordSuccess");
            }
        }

        return View(model);
    }

    [HttpGet]
    public ActionResult ResetPassword(string logonName, Guid? magicKey) {
        Guid resetKey;
        // A link without a key skips the lookup and shows the authentication error; a key with a
        // null logon name makes TryGetValue throw.
        if (magicKey.HasValue
            && UnlockKeys.TryGetValue(logonName, out resetKey)
            && resetKey == magicKey) {
            var generatedPwd = CreateKey();

            SendNewPasswordByMail(logonName, generatedPwd, out TpFault fault);

            if (fault == null) {
                ResetUserPassword(logonName, generatedPwd, out fault);
            }

            if (fault != null) {
                return View(new BaseModel<TSessionStore> { Exception = fault.Message });
            }

            // The key is removed only after both steps succeed, so after a failure the same link
            // can be tried again.
            UnlockKeys.Remove(logonName);

            return RedirectToAction("ResetPasswordSuccess");
        }

        return View(new BaseModel<TSessionStore> { Exception = Account.AuthenticationFailed });
    }

    [HttpGet]
    public ActionResult ForgotPasswordSuccess() {
        return View();
    }

    [HttpGet]
    public ActionResult ResetPasswordSuccess() {
        return View();
    }

    /// <summary>
    /// Sets a user's password through the technical account, with Identity naming the target user
    /// and the new password sent as an MD5 hash; fault stays null on success.
    /// </summary>
    private void ResetUserPassword(string logonName, string newPwd, out TpFault fault) {
        fault = null;
        var auth = CreateTechnicalAccount();
        auth.Identity = logonName;
        var errorMsg = string.Empty;
        var result = false;
        TpFault iFault = null;

        AuthenticationService(s => {
                                  result = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)s, out errorMsg, () => {
                                                                                                       iFault = s.SetPassword(auth, Crypt.ComputeMd5Hash(newPwd));
                                                                                                   });
                              },
                              ClientSetting.Service
                             );

        if (StaticServiceCallHelper.EvaluateFault(iFault, result, ref errorMsg)) {
            return;
        }

        // A failed call without a service fault still yields a fault built from the transport
        // error text.
        fault = iFault ?? new TpFault(errorMsg);
    }

    /// <summary>
    /// Builds and mails a one-time reset link for the logon name, returning null on success or a
    /// fault describing why no mail was sent.
    /// </summary>
    private TpFault SendPasswordResetMail(string logonName) {
        var technicalAccount = CreateTechnicalAccount();

        TpFault fault = null;
        UserProfileDto userProfile;

        var result = false;
        string errorMsg = null;


        // Runs under the server culture so resource texts in the mail and errors use the server
        // language.
        using (new CultureContext(ServerSettings.CultureInfo)) {
            try {
                // Any earlier pending key is dropped first, so only the newest link for a user can
                // succeed.
                if (UnlockKeys.ContainsKey(logonName)) {
                    UnlockKeys.Remove(logonName);
                }

                userProfile = null;
                AuthenticationService(s => {
                                          result = StaticServiceCallHelper.SecuredWebCall(s as ICommunicationObject, out errorMsg, () => {
                                                                                                                                       userProfile = s.SearchAuthorizedUsers(out fault, technicalAccount,
                                                                                                                                                                                  new UserSearchDto {
                                                                                                                                                                                                        LogonName = logonName,
                                                                                                                                                                                                        UserFiltering = UserFiltering.FilterByLogonName
                                                                                                                                                                                                    })
                                                                                                                                              .FirstOrDefault();
                                                                                                                                   }
                                                                                         );
                                      },
                                      ClientSetting.Service
                                     );

                // An unknown user replaces whatever error text the call produced with the generic
                // authentication failure.
                if (userProfile == null) {
                    errorMsg = Account.AuthenticationFailed;
                }

                if (!StaticServiceCallHelper.EvaluateFault(fault, result, ref errorMsg) || userProfile == null) {
                    return new TpFault(errorMsg);
                }

                if (string.IsNullOrEmpty(userProfile.Email)) {
                    return new TpFault(Account.UserHasNoEmail);
                }

                // reset password
                var unlockKeyId = Guid.NewGuid();
                // The key is stored before the mail is sent; if mailing fails it stays in the map
                // until the next request for the same user replaces it.
                UnlockKeys.Add(logonName, unlockKeyId);


                // Absolute link using the request's scheme, carrying logonName and magicKey, the
                // two parameters ResetPassword checks.
                var unlockUrl = Url.Action("ResetPassword", "Account", new { logonName, magicKey = unlockKeyId }, Request?.Url?.Scheme);
                var unlockBody = string.Format(Account.PasswordResetRequestBody, userProfile.UserName, unlockUrl, IpAddressEvaluator.GetRemoteIpAddress(null));

                var userMailAddresses = new List<UserMailAddressDto> { new UserMailAddressDto { MailAddressType = MailAddressType.PrivateEmail, UserId = userProfile.Id } };
                MailingService(s => {
                                   result = StaticServiceCallHelper.SecuredWebCall(s as ICommunicationObject, out errorMsg, () => {
                                                                                                                                fault = s.SendMail(technicalAccount,
                                                                                                                                                   Account.PasswordResetRequestSubject,
                                                                                                                                                   unlockBody, userMailAddresses,
                                                                                                                                                   new List<PlainMailAddressDto>());
                                                                                                                            });
                               },
                               ClientSetting.Service);

                if (!StaticServiceCallHelper.EvaluateFault(fault, result, ref errorMsg)) {
                    return new TpFault(errorMsg);
                }
            }
            catch (Exception e) {
                // Exceptions are logged and returned as a fault, so the caller never sees them
                // thrown.
                IoC.TechLogService.LogException(GetType(), e);
                return new TpFault(e.Message);
            }
        }

        return null;
    }

    /// <summary>
    /// Loads the target user's profile through the technical account and mails the new password to
    /// the user's private address, reporting a missing user or email as a fault.
    /// </summary>
    private void SendNewPasswordByMail(string logonName, string newPwd, out TpFault fault) {
        fault = null;
        var        auth = CreateTechnicalAccount();
        auth.Identity = logonName;
        var        errorMsg = string.Empty;
        var        result = false;
        TpFault    iFault = null;
        UserProfileDetailsDto user = null;

        UserProfileService(s => {
                               result = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)s, out errorMsg, () => {
                                                                                                                            user = s.LoadUserProfileDetails(out iFault, auth, null).FirstOrDefault();
                                                                                                                        });
                           },
                           ClientSetting.Service);

        if (StaticServiceCallHelper.EvaluateFault(iFault, result, ref errorMsg)) {
            if (user == null) {
                fault = new TpFault(Account.UserNotFound);

                return;
            }

            if (string.IsNullOrEmpty(user.Email)) {
                fault = new TpFault(Account.UserHasNoEmail);

                return;
            }

            // The body is built as XML elements so the password and resource texts are escaped
            // when serialized.
            var body = new XElement(@"div");
            var pw = new XElement(@"p", Account.PasswordResetted);
            pw.Add(new XElement(@"br", Account.PleaseUseTheNewPassword));
            body.Add(pw);
            body.Add(new XElement(@"h4", newPwd));

            List<UserMailAddressDto> receiver = [new UserMailAddressDto { MailAddressType = MailAddressType.PrivateEmail, UserId = user.Id }];
            // Identity is cleared before mailing so the mail is sent under the technical account
            // itself rather than on behalf of the target user.
            auth.Identity = string.Empty;

            MailingService(s => {
                               result = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)s, out errorMsg, () => {
                                                                                                                            iFault = s.SendMail(auth, Account.PasswordResetted,
                                                                                                                                                body.ToString(), receiver, []);
                                                                                                                        });
                           },
                           ClientSetting.Service);

            if (StaticServiceCallHelper.EvaluateFault(iFault, result, ref errorMsg)) {
                return;
            }
        }
        else if (iFault == null && !string.IsNullOrEmpty(errorMsg)) {
            iFault = new TpFault(errorMsg);
        }

        fault = iFault;
    }

    [Authorize]
    public ActionResult ChangePassword() {
        if (SessionStore.TpAuthentication == null) {
            return RedirectToAction(@"LogOff");
        }

        return View();
    }

    [Authorize]
    [HttpPost]
    public ActionResult ChangePassword(ChangePasswordModel<TSessionStore> model) {
        // The current credentials are rebuilt from the session with the old password's MD5 hash,
        // so the service checks the old password as part of SetPassword.
        if (ModelState.IsValid) {
            var  changed = false;
            var  auth = new TpAuthentication(SessionStore.TpAuthentication.Culture, SessionStore.TpAuthentication.CustomerToken, SessionStore.TpAuthentication.TpUser, Crypt.ComputeMd5Hash(model.OldPassword), Origin);
            var  newHashedPwd = Crypt.ComputeMd5Hash(model.NewPassword);
            TpFault fault = null;
            var  result = false;

            var errorMsg = string.Empty;

            AuthenticationService(s => {
                                      result = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)s, out errorMsg, () => {
                                                                                                           fault = s.SetPassword(auth, newHashedPwd);
                                                                                                       });
                                  },
                                  ClientSetting.Service
                                 );

            if (StaticServiceCallHelper.EvaluateFault(fault, result, ref errorMsg)) {
                // Temporary! Set hashed pwd on client side, as long as we call set pwd with auth and hashedNewPwd

                SessionStore.TpAuthentication.TpHashedPwd = newHashedPwd;
                changed = true;
            }

            if (changed) {
                return RedirectToAction("ChangePasswordSuccess");
            }

            ModelState.AddModelError("Exception", Account.PasswordCouldNotBeChanged);
        }

        return View(model);
    }

    [Authorize]
    public ActionResult ChangePasswordSuccess() {
        return View();
    }

    /// <summary>
    /// Lists every selectable user as a label/value pair of user name and provider key.
    /// </summary>
    public ActionResult GetAllUsers() {
        var users = TpUserSelector.AllUsers
                                  .Select(u => new TpUserSelectorOption {
                                                                            label = u.UserName,
                                                                            value = u.ProviderUserKey?.ToString()
                                                                        });

        return Json(users, JsonRequestBehavior.AllowGet);
    }

    private string CreateUserId(string logonName) {
        return logonName + @"@" + typeof(TSessionStore).Assembly.GetName().Name;
    }

    /// <summary>
    /// Builds a KEY_LENGTH-character password: each position first draws one of three cases with
    /// NextSecureRandom(1, 4), then a byte from that case's half-open range, decoded through UTF-8
    /// to one character.
    /// </summary>
    public static string CreateKey() {
        var magicKeyBuilder = new StringBuilder();

        for (var i = 0; i < KEY_LENGTH; i++) {
            // NextSecureRandom(1, 4) returns 1, 2 or 3, so one of the three cases always appends
            // and the result always has exactly KEY_LENGTH characters.
            switch (NextSecureRandom(1, 4)) {
                case 1: {
                    magicKeyBuilder.Append(Encoding.UTF8.GetChars(new[] { (byte)NextSecureRandom(97, 123) }).First());

                    break;
                }
                case 2: {
                    magicKeyBuilder.Append(Encoding.UTF8.GetChars(new[] { (byte)NextSecureRandom(48, 58) }).First());

                    break;
                }
                case 3: {
                    magicKeyBuilder.Append(Encoding.UTF8.GetChars(new[] { (byte)NextSecureRandom(65, 91) }).First());

                    break;
                }
            }
        }

        return magicKeyBuilder.ToString();
    }

    /// <summary>
    /// Returns a value from minValue up to maxValue - 1 using four bytes from the system's
    /// cryptographic generator; for (1, 100000) the result lies in 1..99999.
    /// </summary>
    private static int NextSecureRandom(int minValue, int maxValue) {
        var buffer = new byte[4];
        using (var generator = RandomNumberGenerator.Create()) {
            generator.GetBytes(buffer);
        }

        // The unsigned remainder keeps the offset non-negative; maxValue must exceed minValue,
        // since equal values divide by zero.
        return minValue + (int)(BitConverter.ToUInt32(buffer, 0) % (uint)(maxValue - minValue));
    }
}
