/*
 * Client-side tenant configuration that does not store its connection string. Each read or write
 * goes to the connection provider resolved from the IoC kernel, so every instance sees the same
 * default connection. The customer token is always empty and ignores assignments. Cloning copies
 * the base URL and makes a new list holding the same module URL entries.
 */
using System;
using System.Collections.Generic;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using PrilaVia.Utils.IoC;

namespace TellaLin.Core.Wcf.Client
{
    public class ClickOnceClientMandantenConfiguration : IMandantenConfiguration, ICloneable
    {
        public string ApplicationBaseUrl { get; set; } = "http://localhost/TellaLin";

        public string CustomerToken { get {return string.Empty;} set{} }

        public string ConnectionString
        {
            get
            {
                return IoC.Kernel.Get<IConnectionProvider>().GetDefaultConnection();
            }
            set
            {
                IoC.Kernel.Get<IConnectionProvider>().SetDefaultConnection(value);
            }
        }

        public List<ModuleUrl> ModuleUrls { get; set; }

        public object Clone()
        {
            return new ClickOnceClientMandantenConfiguration
            {
                ApplicationBaseUrl = ApplicationBaseUrl,
                ModuleUrls = ModuleUrls == null ? null : new List<ModuleUrl>(ModuleUrls)
            };
        }
    }
}
