/*
 * Stores per-user values of a web module in the ASP.NET session, under keys made from the store's
 * runtime type name and the property name. Without a current request or session, reads return the
 * type's default and writes are dropped.
 */
using System.Web;
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.Web.Infrastructure.Controller
{
    /// <summary>
    /// Per-user values of a web module, kept in the ASP.NET session under the store's type name.
    /// </summary>
    public class SessionStoreBase
    {
        /// <summary>
        /// The key is the runtime type name plus the key, for example MyStore.Checkcode, so stores
        /// of different types never share values. A missing value or one of another type returns
        /// the default, for example false for HideMainHeader.
        /// </summary>
        protected virtual T Get<T>(string key) => HttpContext.Current?.Session?[GetType().Name + "." + key] is T value ? value : default(T);

        protected virtual void Set<T>(string key, T value)
        {
            var session = HttpContext.Current?.Session;
            // Without a session the value is lost silently, and a later Get returns the default.
            if (session != null)
            {
                session[GetType().Name + "." + key] = value;
            }
        }

        public TpAuthentication TpAuthentication { get => Get<TpAuthentication>(nameof(TpAuthentication)); set => Set(nameof(TpAuthentication), value); }

        public string LoggedOnUser { get => Get<string>(nameof(LoggedOnUser)); set => Set(nameof(LoggedOnUser), value); }

        public string OpenIdProvider { get => Get<string>(nameof(OpenIdProvider)); set => Set(nameof(OpenIdProvider), value); }

        public string Checkcode { get => Get<string>(nameof(Checkcode)); set => Set(nameof(Checkcode), value); }

        public bool HideMainHeader { get => Get<bool>(nameof(HideMainHeader)); set => Set(nameof(HideMainHeader), value); }

        public string LastLogonError { get => Get<string>(nameof(LastLogonError)); set => Set(nameof(LastLogonError), value); }
    }
}
