/*
 * Declares a paired load and save contract for IRegSyncSettings as an ITellaLinService.
 */
using TellaLin.UIDataModel.Settings;
using TellaLin.ClientInterfaces.Core;

namespace TellaLin.ClientInterfaces.SyncService
{
    /// <summary>
    /// Loads and saves synchronization settings.
    /// </summary>
    public interface ITpSyncSettingsProvider : ITellaLinService
    {
        IRegSyncSettings LoadSyncSettings();

        /// <summary>
        /// Takes the same IRegSyncSettings type that LoadSyncSettings returns.
        /// </summary>
        void SaveSyncSettings(IRegSyncSettings settings);
    }
}
