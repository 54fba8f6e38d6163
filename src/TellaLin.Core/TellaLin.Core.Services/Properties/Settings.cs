using System;
using System.Configuration;

namespace TellaLin.Core.Services.Properties
{
    /// <summary>
    /// Application settings of the core services (stands for the designer-generated settings class).
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// How long a report call waits for the attendance cache lock of a tenant.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("00:00:30")]
        public TimeSpan UserAttendanceLockTimeout => (TimeSpan)this[nameof(UserAttendanceLockTimeout)];
    }
}
