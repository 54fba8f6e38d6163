namespace TellaLin.Update
{
    using PrilaVia.Utils.IoC;
    using Business;
    using Business.Config;
    using Core.Services;
    using Core.Wcf.Client;
    using Module.Infrastructure.Configuration;
    using Module.Infrastructure.Core;

    /// <summary>
    /// Bindings of the update provider: its settings, the business layer and core services (for the sign-in host)
    /// and the service locator that the timers call the application server through.
    /// </summary>
    public static class UpdateProviderSetup
    {
        public static void Init()
        {
            AppSettings.Register();
            UpdateSettings.InitBindings();
            ServiceSettings.Init();
            Module.Infrastructure.Configuration.ServiceSettings.Init();
            TechnicalAccounts.InitBindings();
            IoC.Kernel.Bind<IMandantenServerSettings>().To<MandanenServerSettingStub>().InSingletonScope();

            var locator = new TpUpdateProviderServiceLocator();
            IoC.Kernel.Bind<TpUpdateProviderServiceLocator>().ToConstant(locator);
            locator.InitConfigurationBindings();
            // No tenant is bound until a timer's region enters one; the locator takes the first configured tenant meanwhile.
            IoC.Kernel.Unbind<IMandantenConfiguration>();
            locator.InitServiceBindings(ClientSetting.Intranet);

            Factory.Init();
            ServiceSetup.Init();

            IoC.Kernel.Bind<DownloadService>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<InstallationService>().ToSelf().InSingletonScope();
        }
    }
}
