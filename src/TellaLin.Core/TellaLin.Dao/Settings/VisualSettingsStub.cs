/*
 * Serializable, logic-free implementation of IVisualSettings holding the time-entry checkbox
 * setting and two default flags.
 */
using System;
using TellaLin.Enums.Settings;

namespace TellaLin.Dao.Settings
{
    [Serializable]
    public class VisualSettingsStub : IVisualSettings
    {
        public TimeEntryCheckbox TimeEntryCheckboxes { get; set; }
        public bool DefaultShowAccountingDetails { get; set; }
        public bool DefaultIsDescriptionMandatory { get; set; }
    }
}
