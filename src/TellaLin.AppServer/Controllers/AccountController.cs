/*
 * Handles sign-in, registration, lockout recovery and password change for one fixed membership
 * account named "Administrator". A successful logon, registration, step-over or unlock sets a
 * forms-authentication cookie and tries to mail the configured server admin address. When a failed
 * logon finds the account locked, a new unlock key is stored in a static property and mailed as a
 * link to UnlockAccount. That action compares the link's key with the stored one, clears it,
 * unlocks the account, signs in and redirects to ChangePassword. Whether the account exists is
 * cached in a static nullable flag, which Register sets to true.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.Security;

using PrilaVia.Utils.Logging;

using Ninject;

using TellaLin.AppServer.Configuration;
using TellaLin.AppServer.Models;
using TellaLin.Business.Config;
using TellaLin.Dao;
using TellaLin.Dao.Mails;
using TellaLin.Interfaces.MailingService;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Web.Infrastructure;
using TellaLin.Web.Infrastructure.Controller;
using TellaLin.Enums.Mails;

using PrilaVia.Utils.IoC;

using AccountResources = TellaLin.AppServer.Resources.Account;

#endregion
namespace TellaLin.AppServer.Controllers
{
    public class AccountController : BaseController
    {
        /// <summary>
        /// Static, so it is shared by every request and controller instance. SendLockedAccountMail
        /// sets it and a successful UnlockAccount clears it to Guid.Empty, which UnlockAccount
        /// always rejects.
        /// </summary>
        private static Guid UnlockKey { get; set; }

        /// <summary>
        /// Appended to the account name in the auth cookie, so the signed-in name is
        /// "Administrator@TpAppServer" rather than the membership user name.
        /// </summary>
        private const string APPSERVER_ADDON_COOKIE = "@TpAppServer";

        private AppSettings AppSettings { get; } = IoC.Kernel.Get<AppSettings>();
        private MailingServiceRegistry MailingSettings { get; } = IoC.Kernel.Get<MailingServiceRegistry>();
        /// <summary>
        /// Passes null so that the other constructor takes the mailing service from the container.
        /// </summary>
        public AccountController() :
            this(null)
        {
            
        }
        
        public AccountController(
            IMailingService mailingService) : base()
        {
            MailingService = mailingService ?? IoC.Kernel.Get<IMailingService>();
        }

        private IMailingService MailingService
        {
            get;
        }

        public ActionResult LogOn()
        {
            return View();
        }
        
        [HttpPost]
        public ActionResult LogOn(
            LogonModel model,
            string returnUrl)
        {
            // When CanAdminLogon is false, the form is shown again without any model error being
            // added.
            if (ModelState.IsValid && CanAdminLogon())
            {
                // The password is always checked against the fixed account name, whatever else the
                // posted model holds.
                if (Membership.ValidateUser("Administrator", model.Password))
                {
                    FormsAuthentication.SetAuthCookie("Administrator" + APPSERVER_ADDON_COOKIE, model.RememberMe);
                    // The mail result is ignored, so logon goes ahead even when mailing is turned
                    // off or fails.
                    SendSuccessfullLoginMail();

                    // A return URL is used only if it is local, longer than "/", starts with a
                    // single slash and is not "//" or "/\", which browsers can read as a link to
                    // another host. For example, "/Module/Index" is followed, while "//host" falls
                    // through to the Module index.
                    if (Url.IsLocalUrl(returnUrl) && returnUrl.Length > 1 && returnUrl.StartsWith("/")
                        && !returnUrl.StartsWith("//") && !returnUrl.StartsWith("/\\"))
                    {
                        return Redirect(returnUrl);
                    }
                    return RedirectToAction("Index", "Module");
                }
                else
                {
                    var userMemberShip = Membership.GetUser("Administrator");
                    // A null user counts as not locked. A locked account leads to AccountIsLocked
                    // when the unlock mail was sent and to AccountIsLocked2 when it was not.
                    if (userMemberShip?.IsLockedOut ?? false)
                    {
                        return RedirectToAction(SendLockedAccountMail() ? "AccountIsLocked" : "AccountIsLocked2");
                    }
                    else
                    {
                        ModelState.AddModelError("Exception", AccountResources.PasswordDoesNotMatch);
                    }
                }
            }

            return View(model);
        }

        private bool SendLockedAccountMail()
        {
            // The connection string is looked up from the request URL, and the out value is
            // discarded.
            var connString = IoC.Kernel.Get<IMandantenConfigHandler>().GetDbConnectionStringByUrl(HttpContext.Request.Url, out _);
            var conn = string.IsNullOrEmpty(connString)
                ? null
                : new TellaLinConnection(connString);
            // && binds tighter than ||, so this returns false when there is no connection, or when
            // both admin address settings are empty.
            if (conn == null || string.IsNullOrEmpty(AppSettings.EmailOfApplicationServerAdmin)
                && string.IsNullOrEmpty(MailingSettings.SmtpAdministratorMail)) return false;

            // Resource texts are formatted in the configured culture until the context is
            // disposed.
            using (new CultureContext(AppSettings.CultureInfo))
            {
                try
                {
                    // Each new key replaces the previous one, so only the link in the latest mail
                    // can unlock the account.
                    UnlockKey = Guid.NewGuid();
                    // Passing the scheme makes Url.Action return an absolute link, with the key as
                    // the magicKey query value.
                    var escalateUrl = Url.Action("UnlockAccount", "Account", new { magicKey = UnlockKey },                    
                        Request?.Url?.Scheme);
                    var body = string.Format(AccountResources.AccountLockedBody, escalateUrl);
                    // The app-setting address takes priority over the SMTP administrator address.
                    // The chosen string is split on ';' or ',', so "a@x;b@y" gives two technical
                    // recipients.
                    var mailAdresses = (!string.IsNullOrEmpty(AppSettings.EmailOfApplicationServerAdmin) 
                        ? AppSettings.EmailOfApplicationServerAdmin : MailingSettings.SmtpAdministratorMail)
                        .Split(new[] { ';', ',' }).Select(mail => new PlainMailAddressStub()
                        {
                            MailAddress = mail,
                            MailAddressType = MailAddressType.Technical,
                        }).ToList();
                    MailingService.SendMail(conn, AccountResources.AccountLocked, body,  new List<IUserMailAddress>(), mailAdresses, null);
                    return true;
                }
                catch (Exception ex)
                {
                    // Any failure is logged and reported as false, so LogOn then shows
                    // AccountIsLocked2. The key may already have been replaced at this point.
                    IoC.TechLogService.LogException(GetType(), ex);
                    return false;
                }
            }
        }
        private bool SendSuccessfullLoginMail()
        {
            var connString = IoC.Kernel.Get<IMandantenConfigHandler>().GetDbConnectionStringByUrl(HttpContext.Request.Url, out _);
            var conn = string.IsNullOrEmpty(connString)
                ? null
                : new TellaLinConnection(connString);
            // Unlike the lockout mail, this one is also skipped when SendEmailOnLogon is off.
            if (conn == null || !AppSettings.SendEmailOnLogon 
                || (string.IsNullOrEmpty(AppSettings.EmailOfApplicationServerAdmin) 
                && string.IsNullOrEmpty(MailingSettings.SmtpAdministratorMail))) return false;

            using (new CultureContext(AppSettings.CultureInfo))
            {
                try
                {
                    var mailAdresses = (!string.IsNullOrEmpty(AppSettings.EmailOfApplicationServerAdmin)
                        ? AppSettings.EmailOfApplicationServerAdmin : MailingSettings.SmtpAdministratorMail)
                        .Split(new[] { ';', ',' }).Select(mail => new PlainMailAddressStub()
                        {
                            MailAddress = mail,
                            MailAddressType = MailAddressType.Technical,
                        }).ToList();
                    // The body receives the absolute URL of the application root and the caller's
                    // remote IP address.
                    var body = string.Format(AccountResources.AdminSuccessfullyLoggedOnBody, 
                        PathHelper.ToAbsoluteUrl("~"),
                        IpAddressEvaluator.GetRemoteIpAddress());
                    MailingService.SendMail(conn, AccountResources.AdminSuccessfullyLoggedOn, body, 
                        new List<IUserMailAddress>(), mailAdresses, null);
                    return true;
                }
                catch (Exception ex)
                {
                    IoC.TechLogService.LogException(GetType(), ex);
                    return false;
                }
            }
        }
        public ActionResult AccountIsLocked()
        {
            return View();
        }

        public ActionResult AccountIsLocked2()
        {
            return View();
        }

        public ActionResult UnlockAccount(Guid? magicKey)
        {
            var user = Membership.GetUser("Administrator");
            // All five checks must pass: a key is stored, one was supplied, the two match, the
            // user exists and the user is locked. Anything else gets the plain view.
            if (UnlockKey != Guid.Empty && magicKey.HasValue && magicKey.Value == UnlockKey && user != null && user.IsLockedOut)
            {
                // The key is cleared before unlocking, so a link works at most once.
                UnlockKey = Guid.Empty;
                user.UnlockUser();
                FormsAuthentication.SetAuthCookie("Administrator" + APPSERVER_ADDON_COOKIE, false);
                SendSuccessfullLoginMail();
                // ChangePassword requires authorization, which is met by the non-persistent cookie
                // set just above.
                return RedirectToAction("ChangePassword", "Account");
            }
            return View();
        }

        public ActionResult LogOff()
        {
            FormsAuthentication.SignOut();

            return RedirectToAction("Index", "Home");
        }

        public ActionResult Register()
        {
            return View();
        }

        [HttpPost]
        public ActionResult Register(RegisterModel model)
        {
            if (ModelState.IsValid)
            {
                try
                {
                    // Creates the fixed account with the posted password. If this throws, the
                    // exception message is shown on the form instead.
                    Membership.CreateUser(
                            "Administrator",
                            model.Password);
                    // Updating the cache here lets IsAdminRegistered skip the membership lookup
                    // from now on.
                    isAdminRegistered = true;
                    FormsAuthentication.SetAuthCookie("Administrator" + APPSERVER_ADDON_COOKIE, false);
                    SendSuccessfullLoginMail();
                    return RedirectToAction("Index", "Module");
                }
                catch (Exception ex)
                {
                    ModelState.AddModelError("Exception", ex.Message);
                }
            }

            return View(model);
        }

        public ActionResult StepOver()
        {
            var isAdminRegistered = IsAdminRegistered();
            // While no administrator exists, this signs in without a password. Once one exists, it
            // shows the Register view.
            if (!isAdminRegistered)
            {
                FormsAuthentication.SetAuthCookie("Administrator" + APPSERVER_ADDON_COOKIE, false);
                SendSuccessfullLoginMail();
                return RedirectToAction("Index", "Module");
            }
            
            return View("Register");
        }

        public static bool IsAdminRegistered()
        {
            // The fast path reads the cache without locking. Within this class, only Register
            // changes a cached value afterwards.
            if (isAdminRegistered != null)
            {
                return (bool)isAdminRegistered;
            }

            lock (isAdminRegisteredLock)
            {
                try
                {
                    // The lookup result is cached. If the lookup throws, true is returned without
                    // caching, so the next call tries again.
                    isAdminRegistered = Membership.GetUser("Administrator") != null;
                    return isAdminRegistered.Value;
                }
                catch (Exception)
                {
                    return true;
                }
            }
        }

        private static bool? isAdminRegistered = null;
        private static object isAdminRegisteredLock = new Object();


        public static bool CanAdminLogon()
        {
            var appSettings = PrilaVia.Utils.IoC.IoC.Kernel.Get<AppSettings>();

            return (
                !appSettings.AllowLogonOnlyInLocalNetwork ||
                IpAddressEvaluator.IsLocalAddressWithinHost(IpAddressEvaluator.GetRemoteIpAddress())
                || appSettings.LocalIps.Contains(IpAddressEvaluator.GetRemoteIpAddress().ToString()));
        }

        [Authorize]
        public ActionResult ChangePassword()
        {
            var isAdminRegistered = IsAdminRegistered();
            // Without a registered administrator there is no password to change, so the Register
            // view is shown instead.
            if (!isAdminRegistered)
            {
                return View("Register");
            }
            return View();
        }

        [Authorize]
        [HttpPost]
        public ActionResult ChangePassword(ChangePasswordModel model)
        {
            if (ModelState.IsValid)
            {
                bool passwordChanged = false;
                try
                {
                    // The true argument also marks the user as online, updating the last-activity
                    // time.
                    var user = Membership.GetUser("Administrator", true);
                    // user.ChangePassword === user.ResetPassword + user.ChangePassword
                    // A locked account refuses the change, so it is not reset first: its password
                    // would be lost.
                    if (user != null && !user.IsLockedOut)
                    {
                        // The generated password is used at once as the "old" password, so the
                        // current one is not needed. ResetPassword can throw, for example when the
                        // provider does not allow resets; that case is caught below.
                        string resetPassword = user.ResetPassword();
                        passwordChanged = user.ChangePassword(resetPassword, model.NewPassword);
                    }
                }
                catch (Exception)
                {
                    passwordChanged = false;
                }

                // A missing user, a locked account and any exception all end in the same
                // PasswordCouldNotBeChanged error.
                if (passwordChanged)
                {
                    return RedirectToAction("ChangePasswordSuccess");
                }
                else
                {
                    ModelState.AddModelError("Exception", AccountResources.PasswordCouldNotBeChanged);
                }
            }

            return View(model);
        }

        [Authorize]
        public ActionResult ChangePasswordSuccess()
        {
            return View();
        }
    }
}
