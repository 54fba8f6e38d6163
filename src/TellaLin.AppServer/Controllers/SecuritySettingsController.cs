/*
 * Shows and saves three server security settings held in AppSettings: the admin email, logon only
 * from the local network, and email on logon. The GET copies them into the model. The POST writes
 * each one through its setter and redirects back to the GET.
 */
using System.Web.Mvc;
using PrilaVia.Utils.IoC;
using Ninject;
using TellaLin.AppServer.Models;
using TellaLin.Web.Infrastructure;
using TellaLin.Web.Infrastructure.Controller;
using AppSettings = TellaLin.AppServer.Configuration.AppSettings;

namespace TellaLin.AppServer.Controllers
{
	public class SecuritySettingsController : BaseController
	{
		[Authorize]
		public ActionResult Index()
		{
			var appSettings = IoC.Kernel.Get<AppSettings>();

			var model = new SecuritySettingsModel
			{
				EmailOfApplicationServerAdmin = appSettings.EmailOfApplicationServerAdmin,
				AllowLogonOnlyInLocalNetwork = appSettings.AllowLogonOnlyInLocalNetwork,
				SendEmailOnLogon = appSettings.SendEmailOnLogon
			};

			return View(model);
		}

		[Authorize]
		[HttpPost]
		public ActionResult Index(SecuritySettingsModel model)
		{
			var appSettings = IoC.Kernel.Get<AppSettings>();
			appSettings.SetEmailOfApplicationServerAdmin(model.EmailOfApplicationServerAdmin);
			appSettings.SetAllowLogonOnlyInLocalNetwork(model.AllowLogonOnlyInLocalNetwork);
			appSettings.SetSendEmailOnLogon(model.SendEmailOnLogon);

			// Redirecting makes the GET reread the stored values, so a browser refresh does not
			// post the form again.
			return RedirectToAction("Index");
		}
	}
}
