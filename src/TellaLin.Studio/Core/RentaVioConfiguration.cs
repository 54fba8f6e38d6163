using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Mapping;
using TellaLin.Studio.Entities;

namespace TellaLin.Studio.Core
{
    /// <summary>
    /// Defines the global configuration for the RentaVio application.
    /// </summary>
    public class RentaVioConfiguration 
    {
        #region Static Ctor

        public static void Init()
        {
            // TryRegister guards against binding twice when Init is called more than once.
            if (!Mapper.TryRegister(typeof(RentaVioConfiguration).FullName)) return;
            IoC.Kernel.Bind<RentaVioConfiguration>().ToSelf().InSingletonScope();
        }

        /// <summary>
        /// Loads the global stored registry settings from the registry.
        /// </summary>
        public IRegRentaVioSettings LoadRegRentaVioSettings()
        {
            return new RegStudioSettings();
        }

        /// <summary>
        /// Saves the global settings in the registry.
        /// </summary>
        public void SaveRegRentaVioSettings(IRegRentaVioSettings settings)
        {
            // The settings are cloned into a RegStudioSettings before saving, so any
            // IRegRentaVioSettings implementation can be passed.
            settings.Clone<RegStudioSettings, IRegRentaVioSettings>().Save();
        }

        #endregion
    }
}
