/*
 * Binds this provider once as a singleton, reads sync settings by constructing a new
 * RegSyncSettings, and writes them by copying the given settings into a RegSyncSettings and saving
 * it.
 */
using TellaLin.Business.Client.Registry;
using TellaLin.ClientInterfaces.SyncService;
using TellaLin.UIDataModel.Settings;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;

namespace TellaLin.Business.Client
{
    public class TpSyncSettingsProvider : ClientServiceBase, ITpSyncSettingsProvider
    {
        #region InitBinding()

        public static void InitBinding()
        {
            // When TryRegister returns false, the method returns without binding.
            if (false == PrilaVia.Utils.Mapping.Mapper.TryRegister(typeof(TpSyncSettingsProvider).FullName)) { return; }

            // Registry settings cannot differ during applications runtime: Singleton
            IoC.Kernel.Bind<ITpSyncSettingsProvider>()
                .To(typeof(TpSyncSettingsProvider))
                .InSingletonScope();
        }

        #endregion // InitBinding()


        #region LoadSyncSettings()

        public IRegSyncSettings LoadSyncSettings()
        {
            // Each call returns a new RegSyncSettings, and this class caches no instance.
            return new RegSyncSettings();
        }

        #endregion // LoadSyncSettings()


        #region SaveSyncSettings()

        public void SaveSyncSettings(IRegSyncSettings settings)
        {
            // Cloning turns any IRegSyncSettings implementation into the concrete RegSyncSettings,
            // which provides the Save call.
            var regSettings = settings.Clone<RegSyncSettings, IRegSyncSettings>();

            regSettings.Save();
        }

        #endregion // SaveSyncSettings()
    }
}
