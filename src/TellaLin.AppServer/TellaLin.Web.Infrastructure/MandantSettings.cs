/*
 * Reads and writes per-customer server settings, the logon method and an experimental flag. They
 * live in the ApplicationServer section of an INI file under the common application data folder,
 * and each value is keyed by customer token.
 */
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Mapping;
using PrilaVia.Utils.Registry;
using TellaLin.Enums.Configuration;
using TellaLin.Module.Infrastructure.Configuration;
using Ninject;

namespace TellaLin.Web.Infrastructure
{
    public class MandantSettings : IMandantenServerSettings
    {
        public class AppServerSection : RegistryBase
        {
            public AppServerSection() : base(System.Environment.SpecialFolder.CommonApplicationData, @"TellaLin\TellaLin.ini", "ApplicationServer", true) { }
        }

        public IRegistry Registry { get; }

        public static void InitBindings()
        {
            // Bindings are made only when TryRegister returns true, so repeated calls do not
            // rebind.
            if (!Mapper.TryRegister(typeof(MandantSettings).FullName))
            {
                return;
            }

            // The INI-backed registry is injected only into MandantSettings, as a singleton.
            IoC.Kernel.Bind<IRegistry>().To<AppServerSection>().WhenInjectedInto<MandantSettings>().InSingletonScope();
            IoC.Kernel.Bind<MandantSettings>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<IMandantenServerSettings>().To<MandantSettings>().InSingletonScope();
        }

        public MandantSettings(IRegistry registry)
        {
            this.Registry = registry;
        }

        public LogonMethod GetEmployeeLogonMethod(string customerToken)
        {
            // Stored as an integer, defaulting to 0 when absent, and cast directly to LogonMethod.
            return (LogonMethod)this.Registry.GetValue<int>("LogonMethod", 0, customerToken);
        }

        public void SetEmployeeLogonMethod(string customerToken, LogonMethod logonMethod)
        {
            this.Registry.SetValue<int>("LogonMethod", (int)logonMethod, customerToken);
        }

        public bool GetExperimentalFeatures(string customerToken)
        {
            // Defaults to false for a customer token without an entry.
            return Registry.GetValue<bool>("Experimental", false, customerToken);
        }
    }
}
