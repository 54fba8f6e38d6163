using System.Configuration;

namespace TellaLin.Business.Properties
{
    /// <summary>
    /// Application settings of the business layer (stands for the designer-generated settings
    /// class).
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Minutes the last alive pings of the terminals may lie apart and still count as in sync.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("5")]
        public int InSyncTime => (int)this[nameof(InSyncTime)];
    }
}
