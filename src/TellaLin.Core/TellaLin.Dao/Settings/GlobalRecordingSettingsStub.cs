/*
 * Serializable recording settings: whether projects may be created ad hoc and the template for
 * their names.
 */
using System;

namespace TellaLin.Dao.Settings
{
    [Serializable]
    public class GlobalRecordingSettingsStub : IGlobalRecordingSettings
    {
        public bool IsAdHocProjectCreationAllowed { get; set; }
        public string ProjectNameTemplate { get; set; }
    }
}
