/*
 * Keeps each customer's employee logon method as an integer under the key "LogonMethod" in a
 * registry backed by the shared application-server ini section. InitBindings registers that
 * registry for injection into MandantSettings only, and exposes the settings class both as itself
 * and as IMandantenServerSettings, each in singleton scope.
 */
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Registry;
using TellaLin.Enums.Configuration;
using TellaLin.Module.Infrastructure.Configuration;

namespace TellaLin.AppServer.Configuration
{
    public class MandantSettings : IMandantenServerSettings
    {
        public IRegistry Registry { get; }

        public static void InitBindings()
        {
            // The WhenInjectedInto condition limits this IRegistry binding to MandantSettings, so
            // other IRegistry consumers keep their own bindings.
            IoC.Kernel.Bind<IRegistry>().To<AppServerSection>()
                .WhenInjectedInto<MandantSettings>().InSingletonScope();

            IoC.Kernel.Bind<MandantSettings>().ToSelf().InSingletonScope();

            IoC.Kernel.Bind<IMandantenServerSettings>().To<MandantSettings>().InSingletonScope();
        }

        public class AppServerSection : RegistryBase
        {
            /// <summary>
            /// Reads the machine-wide TellaLin.ini under CommonApplicationData, section
            /// "ApplicationServer", so all tenants share one file.
            /// </summary>
            public AppServerSection()
                : base(
                    System.Environment.SpecialFolder.CommonApplicationData,
                    @"TellaLin\TellaLin.ini",
                    "ApplicationServer",
                    true)
            {

            }            
        }

        public MandantSettings(IRegistry registry)
        {
            Registry = registry;
        }

        public LogonMethod GetEmployeeLogonMethod(string customerToken)
        {
            // The stored integer is cast straight to LogonMethod, with 0 passed as the default
            // alongside customerToken.
            return (LogonMethod)Registry.GetValue<int>("LogonMethod", 0, customerToken);
        }

        public void SetEmployeeLogonMethod(string customerToken, LogonMethod logonMethod)
        {
            // Writes the enum's integer value, the same form GetEmployeeLogonMethod reads back and
            // casts.
            Registry.SetValue<int>("LogonMethod", (int)logonMethod, customerToken);
        }
    }
}
