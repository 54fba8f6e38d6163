/*
 * Sets each request's thread culture from the preferred language before the MVC action runs, so
 * formatting and resource lookups follow it.
 */
using System.Web.Mvc;

namespace TellaLin.Web.Infrastructure
{
    public partial class BaseController : System.Web.Mvc.Controller
    {
        /// <summary>
        /// Forces the synchronous pipeline so that ExecuteCore, not BeginExecuteCore, handles the
        /// request.
        /// </summary>
        protected override bool DisableAsyncSupport
        {
            get { return true; }
        }
        protected override void ExecuteCore()
        {
            var language = new CurrentLanguageStore();
            var lang = language.GetPreferredLanguage();
            var cultureInfo = new System.Globalization.CultureInfo(lang.ToString());
            System.Threading.Thread.CurrentThread.CurrentCulture = cultureInfo;
            System.Threading.Thread.CurrentThread.CurrentUICulture = cultureInfo;
            base.ExecuteCore();
        }
    }
}
