using System;

namespace TellaLin.Dao.Settings
{
    [Serializable]
    public class LoggingSettingsStub : ILoggingSettings
    {
        public Guid UserId { get; set; }
        public bool PreventDefaultBreak { get; set; }
    }
}
