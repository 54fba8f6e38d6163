/*
 * Shows and saves the language and proxy settings held by the AppSettings instance from the IoC
 * kernel. The GET action copies them into a SettingsModel, and the POST action writes them back
 * and then redirects to the GET action.
 */
using System;
using System.Globalization;
using System.Web.Mvc;
using PrilaVia.Utils.IoC;
using Ninject;
using TellaLin.AppServer.Configuration;
using TellaLin.AppServer.Models;

namespace TellaLin.AppServer.Controllers
{
    public class SettingsController : Web.Infrastructure.BaseController
    {
        [Authorize]
        public ActionResult Index()
        {
            var settings = IoC.Kernel.Get<AppSettings>();

            var model = new SettingsModel
            {
                Language = settings.CultureInfo.TwoLetterISOLanguageName,
                UseProxy = settings.UseProxy,
                ProxyServer = settings.ProxyServer,
                ProxyPort = settings.ProxyPort,
                UseProxyAuthentication = settings.UseProxyAuthentication,
                ProxyUser = settings.ProxyUser,
                ProxyPassword = settings.ProxyPassword
            };

            return View(model);
        }

        [Authorize]
        [HttpPost]
        public ActionResult Index(SettingsModel model)
        {
            var settings = IoC.Kernel.Get<AppSettings>();

            settings.UseProxy = model.UseProxy;
            // Server, port and the authentication flag are written only when the proxy is enabled,
            // and user and password only when authentication is also enabled. Otherwise the
            // previously stored values stay as they were.
            if (settings.UseProxy)
            {
                settings.ProxyServer = model.ProxyServer;
                settings.ProxyPort = model.ProxyPort;
                settings.UseProxyAuthentication = model.UseProxyAuthentication;
                if (settings.UseProxyAuthentication)
                {
                    settings.ProxyPassword = model.ProxyPassword;
                    settings.ProxyUser = model.ProxyUser;
                }
            }

            // The two-letter code from the form becomes a new CultureInfo, e.g. "de" gives the
            // neutral German culture.
            settings.CultureInfo = new CultureInfo(model.Language);

            return RedirectToAction("Index");
        }
    }
}
