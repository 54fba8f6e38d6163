/*
 * Holds the client display settings in plain fields and derives both viewing-system checks from
 * the one stored value instead of keeping separate flags.
 */
using System;

using TellaLin.Dao.Core;
using TellaLin.Enums.Settings;


namespace TellaLin.Dao.Settings
{
    /// <summary>
    /// Marked serializable, so the private fields below take part in runtime serialization.
    /// </summary>
    [Serializable]
    public class TpClientSettingsStub : EntityStub, ITpClientSettings
    {
        private ViewingSystem viewingSystem;
        private bool showWeekends;
        private bool showHolidays;
        private bool showBreaks;

        #region ITpClientSettings Members

        public ViewingSystem ViewingSystem
        {
            get { return this.viewingSystem; }
            set { this.viewingSystem = value; }
        }

        /// <summary>
        /// Worked out on each read, so it always agrees with ViewingSystem; a value other than
        /// these two makes both checks false.
        /// </summary>
        public bool IsViewingSystem100
        {
            get { return this.viewingSystem == ViewingSystem.ViewingSystem100; }
        }

        public bool IsViewingSystem60
        {
            get { return this.viewingSystem == ViewingSystem.ViewingSystem60; }
        }

        public bool ShowWeekends
        {
            get { return this.showWeekends; }
            set { this.showWeekends = value; }
        }

        public bool ShowHolidays
        {
            get { return this.showHolidays; }
            set { this.showHolidays = value; }
        }

        public bool ShowBreaks
        {
            get { return this.showBreaks; }
            set { this.showBreaks = value; }
        }

        #endregion
    }
}
