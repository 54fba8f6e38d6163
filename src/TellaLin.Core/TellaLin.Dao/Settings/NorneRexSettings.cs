/*
 * Holds one set of per-user time-recording options as an entity mapped to NORNEREX_SETTINGS, with
 * each persisted property tied to a column by its attribute. Edits can be wrapped in BeginEdit and
 * then EndEdit or CancelEdit, which share the backup snapshot; CancelEdit restores values only if
 * BeginEdit ran first. A few properties normalize values on read or write, and
 * AutomaticStartEndLogging is an unmapped inverse view of ShowDialogAfterLogon. DefaultSetting
 * builds a filled-in instance, while CreateNewObject gives the data mapper a blank one.
 */
using System;
using System.ComponentModel;
using PrilaVia.Data;
using PrilaVia.Utils;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Enums;
using TellaLin.Dao.Projects;
using TellaLin.Enums.Configuration;
using TellaLin.Enums.Settings;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Settings
{
    [Serializable]
    [Table("NORNEREX_SETTINGS")]
    public class NorneRexSettings : Entity, INorneRexSettings, IEntity, IEditableObject
    {
        /// <summary>
        /// Snapshot taken by BeginEdit; null whenever no edit is pending.
        /// </summary>
        private NorneRexSettings backup;

        [PropertyName("PRECISION")]
        public TpPrecision Precision { get; set; }

        [PropertyName("TOOLTIP")]
        public TpToolTip ToolTip { get; set; }

        [PropertyName("TOOLTIP_VISIBLE")]
        public int ToolTipVisibleInSeconds { get; set; }

        [PropertyName("TOOLTIP_OPAQUENESS")]
        public int OpaquenesInPercent { get; set; }

        /// <summary>
        /// MemberwiseClone is shallow, so the snapshot shares any reference-typed member values; a
        /// second BeginEdit replaces the earlier snapshot.
        /// </summary>
        public void BeginEdit() => backup = (NorneRexSettings)MemberwiseClone();

        public void EndEdit() => backup = null;

        /// <summary>Puts back the values held at BeginEdit.</summary>
        public void CancelEdit()
        {
            // With no pending snapshot the null-conditional skips the copy, so CancelEdit without
            // a prior BeginEdit leaves the values unchanged.
            backup?.CopyMembers(this, false, true);
            backup = null;
        }

        [PropertyName("REMAIND_TIMESPAN")]
        public int RemaindUserAfterMinutes { get; set; }

        private int roundPrecisionInMinutes;
        private double acceptedTimeOfInactivity;

        [PropertyName("TIME_OF_INACTIVITY")]
        [DefaultValue(10d)]
        [Required()]
        public double AcceptedTimeOfInactivity
        {
            get
            {
                // Hours, as the options store them (0 to 6); values above 6, and NaN, read back as
                // 10. For example, stored 0.25 gives 0.25, stored 6 gives 6, stored 8 gives 10.
                if (!(acceptedTimeOfInactivity <= 6))
                    return 10;
                else
                    return acceptedTimeOfInactivity;
            }
            // The raw value is kept as given, so setting 8 stores 8 while the getter reports 10.
            set { acceptedTimeOfInactivity = value; }
        }

        [PropertyName("REMAIND_USER")]
        public bool RemaindUserAfterTimeSpanActivated { get; set; }

        [PropertyName("DIALOG_AFTER_LOGON")]
        public bool ShowDialogAfterLogon { get; set; }

        [Ignore]
        public bool AutomaticStartEndLogging
        {
            get { return !ShowDialogAfterLogon; }
            // Setting true clears ShowDialogAfterLogon, and reading returns its negation; only
            // DIALOG_AFTER_LOGON is mapped to a column.
            set { ShowDialogAfterLogon = !value; }
        }

        [PropertyName("RECORD_BREAK_SEPARATED")]
        public bool RecordBreakTimeAsSeparateEntries { get; set; }

        [PropertyName("PRECISION_IN_MINUTES")]
        public int RoundPrecisionInMinutes
        {
            get { return roundPrecisionInMinutes; }
            set
            {
                roundPrecisionInMinutes = value;
                // Zero becomes 1, so setting 0 reads back 1 and setting 15 reads back 15; negative
                // values pass through unchanged.
                if (roundPrecisionInMinutes == 0)
                {
                    roundPrecisionInMinutes = 1;
                }
            }
        }

        [PropertyName("PREVENT_STOP")]
        public bool PreventManualStopRecording { get; set; }

        [PropertyName("DEFAULT_PROJECT")]
        [ForeignKey(typeof(Project), "Id", DeleteCascade.Undefined)]
        public Guid DefaultProjectId { get; set; }

        [PropertyName("DEFAULT_TASK")]
        [ForeignKey(typeof(Task), "Id", DeleteCascade.Undefined)]
        public Guid DefaultTaskId { get; set; }

        [PropertyName("DEFAULT_MODE")]
        [DefaultValue(DefaultProjectMode.None)]
        public DefaultProjectMode DefaultProjectMode { get; set; }

        /// <summary> Get or sets the Id of the User the settings are linked to </summary>
        [Ignore]
        public Guid UserId { get; set; }


        [PropertyName("GPS_TRACKING")]
        [DefaultValue(GPSTracking.None)]
        public GPSTracking GPSTracking { get; set; }

        /// <summary>
        /// Members not listed keep their C# defaults, since DefaultValue attributes do not assign
        /// values; for example DefaultProjectId stays Guid.Empty.
        /// </summary>
        public static NorneRexSettings DefaultSetting()
        {
            return new NorneRexSettings()
            {
                AutomaticStartEndLogging = true,
                RecordBreakTimeAsSeparateEntries = true,
                RemaindUserAfterTimeSpanActivated = false,
                RemaindUserAfterMinutes = 30,
                RoundPrecisionInMinutes = 1,
                AcceptedTimeOfInactivity = 10.0
            };
        }

        /// <summary>
        /// Called to create a new object for data mapper.
        /// </summary>
        /// <returns>Newly created object</returns>
        public override IValueObject CreateNewObject()
        {
            // Unlike DefaultSetting, nothing is set here, so RoundPrecisionInMinutes reads 0 until
            // its setter runs.
            return new NorneRexSettings();
        }
    }
}
