using PrilaVia.Utils.Registry;
using System;

namespace TellaLin.Update
{
    public partial class ServiceSettings
    {
        public class ServiceSection : RegistryBase
        {
            /// <summary>
            /// Binds this section to "CoreServices" in TellaLin\TellaLin.ini under the
            /// machine-wide application data folder.
            /// </summary>
            public ServiceSection() : base(Environment.SpecialFolder.CommonApplicationData, @"TellaLin\TellaLin.ini", "CoreServices")
            {
            }
        }

        public ServiceSettings(IRegistry registry)
        {
            Registry = registry;
        }

        /// <summary>
        /// Reads the "ServiceBaseUrl" key through the injected registry; the empty string is the
        /// fallback when no value is stored.
        /// </summary>
        public string ServiceBaseUrl => Registry.GetValue<string>("ServiceBaseUrl", string.Empty);
        public IRegistry Registry { get; }
    }
}
