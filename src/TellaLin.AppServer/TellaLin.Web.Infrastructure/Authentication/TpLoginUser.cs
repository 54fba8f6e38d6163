using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin.Security;

namespace TellaLin.Web.Infrastructure.Authentication
{
    /// <summary>
    /// The signed-in user of a web module: id is "logonName@module assembly".
    /// </summary>
    public class TpLoginUser : IUser
    {
        public string Id { get; set; }

        public string UserName { get; set; }
    }

    public class TpUserManager : UserManager<TpLoginUser>
    {
        public TpUserManager(IUserStore<TpLoginUser> store) : base(store) { }
    }

    public class TpSignInManager : SignInManager<TpLoginUser, string>
    {
        public TpSignInManager(TpUserManager userManager, IAuthenticationManager authenticationManager) : base(userManager, authenticationManager) { }
    }

    /// <summary>One entry of the user picker (jQuery autocomplete: label, value).</summary>
    public class TpUserSelectorOption
    {
        public string label { get; set; }

        public string value { get; set; }
    }

    /// <summary>
    /// The users the membership provider knows, for the logon and reset pages.
    /// </summary>
    public static class TpUserSelector
    {
        public static IEnumerable<MembershipUser> AllUsers => Membership.GetAllUsers().Cast<MembershipUser>();

        public static IEnumerable<TpUserSelectorOption> Search(string term)
        {
            return AllUsers.Where(u => string.IsNullOrEmpty(term) || u.UserName.IndexOf(term, System.StringComparison.OrdinalIgnoreCase) >= 0)
                           .Select(u => new TpUserSelectorOption { label = u.UserName, value = u.ProviderUserKey?.ToString() });
        }
    }

    /// <summary>Asks the given OWIN authentication provider to log the user on and to come back to the redirect URI.</summary>
    public class ChallengeResult : HttpUnauthorizedResult
    {
        public ChallengeResult(string provider, string redirectUri)
        {
            LoginProvider = provider;
            RedirectUri = redirectUri;
        }

        public string LoginProvider { get; }

        public string RedirectUri { get; }

        public override void ExecuteResult(ControllerContext context)
        {
            context.HttpContext.GetOwinContext().Authentication.Challenge(new AuthenticationProperties { RedirectUri = RedirectUri }, LoginProvider);
        }
    }
}
