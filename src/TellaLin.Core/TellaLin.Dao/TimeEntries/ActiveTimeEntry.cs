using System;

using PrilaVia.Data;

using TellaLin.Dao.Users;

namespace TellaLin.Dao.TimeEntries
{
    [Serializable]
    [Table("TP_ACTIVE_ENTRIES")]
    public class ActiveTimeEntry : TimeEntry, IActiveTimeEntry
    {
        /// <summary>
        /// Break, logon and logoff times start at DateTime.MinValue, which serves as the unset
        /// value instead of null. LockTime is not initialised here.
        /// </summary>
        public ActiveTimeEntry()
            : base()
        {
            this.BreakStartTime = DateTime.MinValue;
            this.BreakEndTime = DateTime.MinValue;
            this.LogonTime = DateTime.MinValue;
            this.LogoffTime = DateTime.MinValue;
        }

        /// <summary>
        /// Startzeit einer Pause
        /// </summary>
        [PropertyName("BREAKSTARTTIME")]
        public DateTime BreakStartTime { get; set; }

        /// <summary>
        /// Endzeit einer Pause
        /// </summary>
        [PropertyName("BREAKENDTIME")]
        public DateTime BreakEndTime { get; set; }

        /// <summary>
        /// Zeitpunkt, ab dem die Aktuelle Buchung verriegelt wird, wenn ein Bestätigungprozess eingesetzt wird
        /// Danach ist sie nur noch durch eine Approval-Änderung änderbar
        /// </summary>
        [PropertyName("LOCKTIME")]
        public DateTime LockTime { get; set; }

        /// <summary>
        /// Berechnete Dauer Base 100 (auch für laufende Buchungen)
        /// </summary>
        [Ignore]
        public override double Duration100
        {
            // Computed on every read and not persisted, so the value keeps moving while the
            // booking is still running.
            get { return ActiveTimeEntryStub.CalcDuration100(this); }
        }


        /// <summary>
        /// (Bisher) berechnete Arbeitsdauer Base 100 (auch für laufende Buchungen)
        /// </summary>
        [Ignore]
        public double CurrentWorktime100
        {
            get { return ActiveTimeEntryStub.CalcWorktime100(this); }
        }

        /// <summary>
        /// Not persisted; carried only alongside the loaded entry.
        /// </summary>
        [Ignore]
        public String TimeZone { get; set; }

        public override PrilaVia.Data.IValueObject CreateNewObject()
        {
            return new ActiveTimeEntry();
        }

        /// <summary>
        /// The unique constraint on USER allows at most one active entry per user in
        /// TP_ACTIVE_ENTRIES.
        /// </summary>
        [PropertyName("USER")]
        [ForeignKey(typeof(User), "Id")]
        [Unique]
        public override Guid UserId
        {
            get
            {
                return base.UserId;
            }
            set
            {
                base.UserId = value;
            }
        }

    }
}
