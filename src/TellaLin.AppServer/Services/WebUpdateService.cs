/*
 * Checks for a newer release by downloading a PAD-style XML description from
 * AppSettings.ServerConfigUrl and comparing its version with this assembly's version.
 * GetWebUpdateInfo does the download, through the configured proxy when one is enabled, and parses
 * program name, version and URLs into a WebUpdateInfo. A 404 becomes null, which IsUpdateAvailable
 * reports as no update; other web errors propagate to the caller.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Xml;
using System.Xml.XPath;
using PrilaVia.Utils.Logging;
using TellaLin.AppServer.Configuration;

namespace TellaLin.AppServer.Services
{

    public class WebUpdateService : IWebUpdateService
    {
        private readonly ITechLogService techLogService;
        private readonly AppSettings appSettings;

        public WebUpdateService(ITechLogService techLogService, AppSettings appSettings)
        {
            this.techLogService = techLogService;
            this.appSettings = appSettings;
        }

        public bool IsUpdateAvailable(out WebUpdateInfo updateInfo)
        {
            updateInfo = GetWebUpdateInfo(AppSettings.ServerConfigUrl);
            Version version = GetType().Assembly.GetName().Version;

            return updateInfo != null && updateInfo.CompareTo(version) > 0;
        }


        private string UserAgent
        {
            get
            {
                Version version = GetType().Assembly.GetName().Version;
                return string.Concat("TellaLin ", version.ToString());
            }
        }

        protected internal virtual ITechLogService TechLogService
        {
            get { return techLogService; }
        }

        /// <summary>
        /// Gets the web update info.
        /// </summary>
        /// <param name="padUrl">The PAD URL.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">padUrl</exception>
        protected internal virtual WebUpdateInfo GetWebUpdateInfo(string padUrl)
        {
            // The call is logged before the argument check, so rejected calls appear in the log
            // too. An empty URL throws ArgumentNullException just like null.
            TechLogService.LogMethodInvocation(GetType(), "GetWebUpdateInfo", padUrl);

            if (string.IsNullOrEmpty(padUrl))
            {
                throw new ArgumentNullException("padUrl");
            }

            using (var client = new WebClient())
            {
                // With authentication on, the stored user and password form a NetworkCredential;
                // otherwise the proxy uses default credentials. When UseProxy is off, WebClient
                // keeps its default proxy.
                if (appSettings.UseProxy)
                {
                    var proxy = new WebProxy(appSettings.ProxyServer, appSettings.ProxyPort)
                    {
                        UseDefaultCredentials = !appSettings.UseProxyAuthentication,
                        Credentials = appSettings.UseProxyAuthentication ? new NetworkCredential(appSettings.ProxyUser, appSettings.ProxyPassword) : CredentialCache.DefaultCredentials,
                        BypassProxyOnLocal = appSettings.BypassProxyOnLocal
                    };
                    client.Proxy = proxy;
                }

                client.Headers.Add("user-agent", UserAgent);

                try
                {
                    using (var stream = client.OpenRead(padUrl))
                    {
                        // DTD processing is set to Ignore and the resolver to null, so a DOCTYPE
                        // in the feed is skipped and no external resources are fetched while
                        // parsing.
                        var document = new XPathDocument(XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }));
                        var navigator = document.CreateNavigator();

                        var appNameIterator =
                            navigator.Select(@"/XML_DIZ_INFO/Program_Info/Program_Name");
                        var versionIterator =
                            navigator.Select(@"/XML_DIZ_INFO/Program_Info/Program_Version");
                        var infoUrlIterator =
                            navigator.Select(@"/XML_DIZ_INFO/Web_Info/Application_URLs/Application_Info_URL");
                        var downloadUrlIterator =
                            navigator.Select(@"/XML_DIZ_INFO/Web_Info/Download_URLs/Primary_Download_URL");

                        // Each XPath takes its first matching node; later duplicates in the
                        // document are ignored.
                        appNameIterator.MoveNext();
                        versionIterator.MoveNext();
                        infoUrlIterator.MoveNext();
                        downloadUrlIterator.MoveNext();

                        return new WebUpdateInfo(appNameIterator.Current.Value, versionIterator.Current.Value, downloadUrlIterator.Current.Value, infoUrlIterator.Current.Value);
                    }
                }
                catch (WebException wex)
                {
                    // Only an HTTP 404 is absorbed as "no update info". Timeouts, name-resolution
                    // failures and other status codes are rethrown unchanged.
                    var response = wex.Response as HttpWebResponse;
                    if (response != null && response.StatusCode == HttpStatusCode.NotFound)
                    {
                        TechLogService.LogWarning(GetType(), string.Format("Not found: {0}", padUrl));
                        return null;
                    }

                    throw;
                }
            }
        }
    }
}
