// Stand-in for the Microsoft.AspNet.Identity.Owin package: signing users in through the OWIN authentication manager.
using System;
using System.Threading.Tasks;
using Microsoft.Owin;
using Microsoft.Owin.Security;

namespace Microsoft.AspNet.Identity.Owin
{
    public class SignInManager<TUser, TKey> : IDisposable where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
    {
        public SignInManager(UserManager<TUser, TKey> userManager, IAuthenticationManager authenticationManager)
        {
            UserManager = userManager;
            AuthenticationManager = authenticationManager;
        }

        public string AuthenticationType { get; set; } = DefaultAuthenticationTypes.ApplicationCookie;

        public UserManager<TUser, TKey> UserManager { get; set; }

        public IAuthenticationManager AuthenticationManager { get; set; }

        public virtual async Task SignInAsync(TUser user, bool isPersistent, bool rememberBrowser)
        {
            var identity = await UserManager.CreateIdentityAsync(user, AuthenticationType);
            // This stub ignores rememberBrowser and signs out the application cookie. The library
            // signs out the external and two-factor cookies and, when rememberBrowser is true,
            // also signs in a remember-browser identity.
            AuthenticationManager.SignOut(DefaultAuthenticationTypes.ApplicationCookie);
            AuthenticationManager.SignIn(new AuthenticationProperties { IsPersistent = isPersistent }, identity);
        }

        public void Dispose() { }
    }

    public static class SignInManagerExtensions
    {
        public static void SignIn<TUser, TKey>(this SignInManager<TUser, TKey> manager, TUser user, bool isPersistent, bool rememberBrowser)
            where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
            => manager.SignInAsync(user, isPersistent, rememberBrowser).GetAwaiter().GetResult();
    }

    public static class OwinContextExtensions
    {
        private const string IdentityKeyPrefix = "AspNet.Identity.Owin:";

        public static TManager GetUserManager<TManager>(this IOwinContext context) => context.Get<TManager>(IdentityKeyPrefix + typeof(TManager).AssemblyQualifiedName);

        public static IOwinContext SetUserManager<TManager>(this IOwinContext context, TManager manager) => context.Set(IdentityKeyPrefix + typeof(TManager).AssemblyQualifiedName, manager);

        /// <summary>The object of type T registered in the context under the type's name.</summary>
        public static T Get<T>(this IOwinContext context) => context.Get<T>(IdentityKeyPrefix + typeof(T).AssemblyQualifiedName);

        public static IOwinContext Set<T>(this IOwinContext context, T value) => context.Set(IdentityKeyPrefix + typeof(T).AssemblyQualifiedName, value);
    }
}
