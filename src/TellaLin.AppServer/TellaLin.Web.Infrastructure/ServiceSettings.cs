/*
 * Exposes service connection settings stored as keyed values in an IRegistry and derives server
 * and authentication URLs from them. Call Init before resolving ServiceSettings: it gives only
 * this class a ServiceSection registry, with both as singletons.
 */
using System;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Registry;

namespace TellaLin.Web.Infrastructure
{
    public class ServiceSettings
    {
        public ServiceSettings(IRegistry registry)
        {
            Registry = registry;
        }

        public static void Init()
        {
            IoC.Kernel.Bind<IRegistry>()
                .To<ServiceSection>()
                .WhenInjectedInto<ServiceSettings>()
                .InSingletonScope();
            IoC.Kernel.Bind<ServiceSettings>().ToSelf().InSingletonScope();
        }

        public string ServiceBaseUrl => Registry.GetValue("ServiceBaseUrl", string.Empty);
        public IRegistry Registry { get; }

        public int AuthenticationPort
        {
            // Defaults to 34711 when nothing is stored; a stored 0 turns on UseFallbackLogin.
            get => Registry.GetValue("AuthenticationPort", 34711);
            set => Registry.SetValue("AuthenticationPort", value);
        }

        public string AuthenticationCertificate
        {
            get => Registry.GetValue("AuthenticationCertificate", "");
            set => Registry.SetValue("AuthenticationCertificate", value);
        }

        public string ServerUrl
        {
            get
            {
                // An unset ServiceBaseUrl returns an empty string, which the Uri constructor
                // rejects with an exception.
                var uri = new Uri(ServiceBaseUrl);
                return $"{uri.Scheme}://{uri.Host}";
            }
        }

        public string AuthenticationUrl => ServerUrl + ":" + AuthenticationPort;
        public bool UseFallbackLogin => AuthenticationPort == 0;

        public class ServiceSection : RegistryBase
        {
            /// <summary>
            /// Passes RegistryBase the common application-data folder, the TellaLin.ini path and
            /// the CoreServices name.
            /// </summary>
            public ServiceSection() : base(Environment.SpecialFolder.CommonApplicationData,
                "TellaLin\\TellaLin.ini", "CoreServices")
            {
            }
        }
    }
}
