namespace TellaLin.Update
{
    using System.Linq;
    using PrilaVia.Utils.IoC;
    using Core.Wcf.Client;
    using Module.Infrastructure.Configuration;

    /// <summary>
    /// Service locator of the update provider: no web request here, so calls go to the tenant of the current
    /// SingularMandantRegion, else to the first configured tenant.
    /// </summary>
    public class TpUpdateProviderServiceLocator : ServiceLocator
    {
        public IMandantenConfiguration FirstConfiguration => IoC.Kernel.Get<IMandantenConfigHandler>().GetAllMandantenConfigs().FirstOrDefault();

        public string CustomerToken => CurrentMandantConfiguration?.CustomerToken;

        protected override IMandantenConfiguration CurrentMandantConfiguration
            => IoC.Kernel.IsRegistered<IMandantenConfiguration>() ? IoC.Kernel.Get<IMandantenConfiguration>() : FirstConfiguration;
    }
}
