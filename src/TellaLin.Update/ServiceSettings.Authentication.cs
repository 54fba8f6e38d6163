/*
 * Registers ServiceSettings with the IoC kernel and exposes the port of the sign-in host, stored
 * in the registry, together with the URLs built from it.
 */
using System;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Mapping;
using PrilaVia.Utils.Registry;

namespace TellaLin.Update
{
    public partial class ServiceSettings
    {
        public static void Init()
        {
            // Binding happens only once; when TryRegister reports the name as already taken, the
            // method returns without binding again.
            if (!Mapper.TryRegister(typeof(ServiceSettings).FullName))
            {
                return;
            }
            // The ServiceSection registry is handed only to ServiceSettings, and to only one
            // instance.
            IoC.Kernel.Bind<IRegistry>().To<ServiceSection>().WhenInjectedInto<ServiceSettings>().InSingletonScope();
            IoC.Kernel.Bind<ServiceSettings>().ToSelf().InSingletonScope();
        }

        /// <summary>Port of the Windows sign-in host; 0 switches it off.</summary>
        public int AuthenticationPort
        {
            // 34711 is returned when no value is stored.
            get => Registry.GetValue("AuthenticationPort", 34711);
            set => Registry.SetValue("AuthenticationPort", value);
        }

        /// <summary>Scheme and host of the service base address.</summary>
        public string ServerUrl
        {
            get
            {
                var uri = new Uri(ServiceBaseUrl);
                return $"{uri.Scheme}://{uri.Host}";
            }
        }

        public string AuthenticationUrl => ServerUrl + ":" + AuthenticationPort;
    }
}
