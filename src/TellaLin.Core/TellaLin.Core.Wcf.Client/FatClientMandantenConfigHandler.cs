/*
 * Single-tenant configuration handler for the fat client. Every lookup, whether by customer token
 * or by URL, ignores its argument and returns the one configuration resolved from the IoC kernel.
 * Init binds both the configuration and this handler as singletons, so all callers share that
 * configuration and, through it, the connection provider's default connection. Init must run
 * before any lookup, because the handler resolves the configuration from the kernel each time it
 * is used.
 */
using System;
using System.Collections.Generic;
using PrilaVia.Utils.IoC;
using TellaLin.Module.Infrastructure.Configuration;

namespace TellaLin.Core.Wcf.Client
{
    public class FatClientMandantenConfigHandler : IMandantenConfigHandler
    {
        public static void Init()
        {
            // Bindings are made only when TryRegister, keyed by this type's full name, returns
            // true; otherwise Init returns without touching the kernel.
            if (!PrilaVia.Utils.Mapping.Mapper.TryRegister(typeof(FatClientMandantenConfigHandler).FullName))
            {
                return;
            }

            IoC.Kernel.Bind<IMandantenConfiguration>().To<FatClientMandantenConfiguration>().InSingletonScope();
            IoC.Kernel.Bind<IMandantenConfigHandler>().To<FatClientMandantenConfigHandler>().InSingletonScope();
        }

        private IMandantenConfiguration MandantenConfiguration
        {
            get { return IoC.Kernel.Get<IMandantenConfiguration>(); }
        }

        #region Implementation of IMandantenConfigHandler

        public string GetDbConnectionStringByCustomerToken(string customerToken)
        {
            return MandantenConfiguration.ConnectionString;
        }

        public IMandantenConfiguration GetConfigurationByCustomerToken(string customerToken)
        {
            return MandantenConfiguration;
        }

        public string GetDbConnectionStringByUrl(Uri url, out string customerToken)
        {
            // The token comes from the bound configuration, so with
            // FatClientMandantenConfiguration bound it is the process-wide token created when that
            // type is initialized.
            customerToken = MandantenConfiguration.CustomerToken;

            return MandantenConfiguration.ConnectionString;
        }

        public IMandantenConfiguration GetMandantenConfigByUrl(Uri url)
        {
            return MandantenConfiguration;
        }

        public List<IMandantenConfiguration> GetAllMandantenConfigs()
        {
            return new List<IMandantenConfiguration> { MandantenConfiguration };
        }

        public void AddMandantenConfigurationToJsonFile(IMandantenConfiguration config)
        {
        }

        public void EditMandantenConfiguration(IMandantenConfiguration config)
        {
        }

        public void DeleteMandantenConfiguration(string customerToken)
        {
        }

        public event Action OnMandantenteConfigurationUpdate;

        public void Initialize()
        {
            
        }
        #endregion
    }
}
