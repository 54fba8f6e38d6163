/*
 * Exposes settings for the core services from the CoreServices section of TellaLin.ini, read and
 * written through an injected IRegistry. Init binds this class as a singleton together with an
 * IRegistry used only for it. Values are read from the registry on every access, and setters write
 * straight back.
 */
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Mapping;
using PrilaVia.Utils.Registry;
using Ninject;
using System;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Module.Infrastructure.Configuration
{
    public class ServiceSettings
    {
        public ServiceSettings(IRegistry registry)
        {
            Registry = registry;
        }

        public static void Init()
        {
            // Bindings are added only when TryRegister accepts this type's full name; otherwise
            // Init returns without binding.
            if (!Mapper.TryRegister(typeof(ServiceSettings).FullName))
            { 
                return;
            }

		    IoC.Kernel.Bind<IRegistry>().To<ServiceSection>().WhenInjectedInto<ServiceSettings>().InSingletonScope();
            
            IoC.Kernel.Bind<ServiceSettings>().ToSelf().InSingletonScope();
        }
        
        public IRegistry Registry { get; }

        public int AuthenticationPort
        {
            get
            {
                // The default port is used when the key is missing.
                return Registry.GetValue("AuthenticationPort", 34711);
            }
            set
            {
                Registry.SetValue("AuthenticationPort", value);
            }
        }

        public string AuthenticationCertificate
        {
            get
            {
                return Registry.GetValue("AuthenticationCertificate", "");
            }
            set
            {
                Registry.SetValue("AuthenticationCertificate", value);
            }
        }

        public bool UseFallbackLogin
        {
            get
            {
                // Setting the port to 0 is the switch for the fallback login; no separate flag is
                // stored.
                return AuthenticationPort == 0;
            }
        }

        public virtual ClientSetting ServiceBinding
        {
            get
            {
                ClientSetting result;
                // Parsing ignores case, and Enum.TryParse also accepts numeric strings. Any text
                // it cannot parse falls back to LocalMachine, the same as a missing key.
                if(Enum.TryParse(Registry.GetValue("ServiceBinding", ClientSetting.LocalMachine.ToString()), true, out result))
                {
                    return result;
                }
                return ClientSetting.LocalMachine;
            }
        }

        /// <summary>
        /// Maps its registry onto the CoreServices section of TellaLin.ini in the common
        /// application data folder.
        /// </summary>
        public class ServiceSection : RegistryBase
        {
            public ServiceSection()
                : base(Environment.SpecialFolder.CommonApplicationData, "TellaLin\\TellaLin.ini", "CoreServices", true)
            {
            }
        }
    }
}
