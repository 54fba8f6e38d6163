/*
 * Tenant configuration for the fat client. Its customer token is created once per process from a
 * new GUID and shared by all instances, while the connection string is read from and written to
 * the connection provider in the IoC kernel.
 */
using System;
using System.Collections.Generic;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Core.Wcf.Client
{
    public class FatClientMandantenConfiguration : IMandantenConfiguration, ICloneable
    {
        /// <summary>
        /// This is static, so every instance and clone returns the same token for the life of the
        /// process; the CustomerToken setter discards any value given to it.
        /// </summary>
        private static readonly string customerToken = GuidHelper.ConvertGuidToRawString(System.Guid.NewGuid());

        public string CustomerToken { get => customerToken; set{} }

        public string ApplicationBaseUrl { get; set; } = "http://localhost/TellaLin";

        public string ConnectionString { 
            get{
                return IoC.Kernel.Get<IConnectionProvider>().GetDefaultConnection();
            } 
            set{
                IoC.Kernel.Get<IConnectionProvider>().SetDefaultConnection(value);
            }
        }

        public List<ModuleUrl> ModuleUrls { get; set; }

        public object Clone()
        {
            return new FatClientMandantenConfiguration();
        }
    }
}
