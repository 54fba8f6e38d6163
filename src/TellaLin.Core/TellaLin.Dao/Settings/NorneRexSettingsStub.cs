using System;

namespace TellaLin.Dao.Settings
{
    /// <summary>
    /// Watcher settings not yet stored; they behave as the model class.
    /// </summary>
    [Serializable]
    public class NorneRexSettingsStub : NorneRexSettings
    {
    }
}
