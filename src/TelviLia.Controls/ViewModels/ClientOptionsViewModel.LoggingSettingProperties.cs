/*
 * These bindable properties hold the logging settings edited in the client options view, each
 * stored through GetPropertyValue and SetPropertyValue. Assigning SelectedLoggingSetting copies
 * its wrapped DTO into the individual selections. Each value is matched against its option list,
 * falling back to a default entry when nothing matches. Most other setters set
 * LoggingSettingChanged to true whenever SetPropertyValue returns true, so later edits mark the
 * settings as modified. RecordingModes, RemindUser, Inactivity, RoundTo, GPSTracking and Projects
 * must be filled before a setting is selected, because the setter reads them without null checks
 * and calls First() on several.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Enums.Configuration;
using TellaLin.Enums.Settings;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Entities;
using TellaLin.Wpf.Common.UI.ViewModels;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    public partial class ClientOptionsViewModel : ProjectTaskSelectionViewModel
    {
        #region Fields

        /// <summary>
        /// Loading a setting pushes every stored value into the matching selection property. Each
        /// of those setters flags a change, so the flag is cleared only after all of them have run.
        /// </summary>
        public LoggingSettingsItem SelectedLoggingSetting
        {
            get { return GetPropertyValue(() => SelectedLoggingSetting); }
            set
            {
                // The body runs only when SetPropertyValue returns true and the new value is not
                // null. Selecting null, or the same item again, leaves the individual selections
                // untouched.
                if (SetPropertyValue(() => SelectedLoggingSetting, value) && value != null)
                {
                    // When the stored mode has no entry, the first mode is used. First() throws if
                    // RecordingModes is empty.
                    SelectedRecordingMode = RecordingModes.FirstOrDefault(rm => rm.Value == value.WrappedDto.RecordingMode) ?? RecordingModes.First();
                    IsInstantLoggingAvailable = value.WrappedDto.InstantLogging;
                    // Only the SelectedProject enum value maps to true; every other stored mode
                    // becomes false.
                    DefaultProjectMode = value.WrappedDto.DefaultProjectMode == TellaLin.Enums.Settings.DefaultProjectMode.SelectedProject;
                    // There is no fallback here, so an unknown project id leaves CurrentProject
                    // null.
                    CurrentProject = Projects.FirstOrDefault(p => p.Id == value.WrappedDto.DefaultProjectId);
                    // The null-conditional means a null Tasks list yields a null CurrentTask
                    // instead of throwing, unlike Projects above.
                    CurrentTask = Tasks?.FirstOrDefault(t => t.Id == value.WrappedDto.DefaultTaskId);
                    SelectedRemindUser = RemindUser.FirstOrDefault(ru => ru.Value == value.WrappedDto.RemaindUserAfterMinutes) ?? RemindUser.First();
                    // The values are doubles, so they are compared within 0.01 instead of with ==.
                    // For example, a stored 15.004 matches an option of 15.0 (difference 0.004),
                    // while 15.02 does not and falls back to the first entry.
                    MaxTimeOfInactivity = Inactivity.FirstOrDefault(i => Math.Abs(i.Value - value.WrappedDto.MaxTimeOfInactivity) < 0.01) ?? Inactivity.First();
                    SelectedRoundTo = RoundTo.FirstOrDefault(r => r.Value == value.WrappedDto.TimeRecordingPrecision) ?? RoundTo.First();
                    // The fallback is the entry whose value is GPSTracking.Off rather than the
                    // first entry. If that entry is also missing, FirstOrDefault leaves the
                    // selection null.
                    SelectedGPSTracking = GPSTracking.FirstOrDefault(r => r.Value == value.WrappedDto.GPSTracking) ??
                        GPSTracking.FirstOrDefault(r => r.Value == TellaLin.Enums.Configuration.GPSTracking.Off);

                    // This must stay last: the assignments above go through setters that set the
                    // flag to true, and a freshly loaded setting should count as unmodified.
                    LoggingSettingChanged = false;
                }
            }
        }

        /// <summary>
        /// Replacing an option list does not set LoggingSettingChanged; only changing the selected
        /// payout does.
        /// </summary>
        public List<Resource<ContinuedPayment>> LeavePayouts
        {
            get { return GetPropertyValue(() => LeavePayouts); }
            set { SetPropertyValue(() => LeavePayouts, value); }
        }

        public Resource<ContinuedPayment> SelectedLeavePayout
        {
            get { return GetPropertyValue(() => SelectedLeavePayout); }
            set
            {
                // Picking a different leave payout marks the loaded setting as modified.
                if (SetPropertyValue(() => SelectedLeavePayout, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        public List<Resource<ContinuedPayment>> SickPayouts
        {
            get { return GetPropertyValue(() => SickPayouts); }
            set { SetPropertyValue(() => SickPayouts, value); }
        }

        public Resource<ContinuedPayment> SelectedSickPayout
        {
            get { return GetPropertyValue(() => SelectedSickPayout); }
            set
            {
                // Works like SelectedLeavePayout: only an actual change sets the flag.
                if (SetPropertyValue(() => SelectedSickPayout, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        public List<Resource<ContinuedPayment>> BankHolidayPayouts
        {
            get { return GetPropertyValue(() => BankHolidayPayouts); }
            set { SetPropertyValue(() => BankHolidayPayouts, value); }
        }

        public Resource<ContinuedPayment> SelectedBankHolidayPayout
        {
            get { return GetPropertyValue(() => SelectedBankHolidayPayout); }
            set
            {
                if (SetPropertyValue(() => SelectedBankHolidayPayout, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }


        /// <summary>
        /// This setter does not touch LoggingSettingChanged, unlike the selection setters around
        /// it.
        /// </summary>
        public bool ProhibitPaymentBelowRegularTime
        {
            get { return GetPropertyValue(() => ProhibitPaymentBelowRegularTime); }
            set { SetPropertyValue(() => ProhibitPaymentBelowRegularTime, value); }
        }

        public Type Property
        {
            get => GetPropertyValue(() => Property);
            set => SetPropertyValue(() => Property, value);
        }

        /// <summary>
        /// These are the candidates that SelectedLoggingSetting searches by RecordingMode value;
        /// its first entry is the fallback.
        /// </summary>
        public List<Resource<RecordingMode>> RecordingModes
        {
            get => GetPropertyValue(() => RecordingModes);
            set => SetPropertyValue(() => RecordingModes, value);
        }

        public Resource<RecordingMode> SelectedRecordingMode
        {
            get => GetPropertyValue(() => SelectedRecordingMode);
            set
            {
                if (SetPropertyValue(() => SelectedRecordingMode, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        /// <summary>
        /// Loaded from the DTO's InstantLogging field.
        /// </summary>
        public bool IsInstantLoggingAvailable
        {
            get { return GetPropertyValue(() => IsInstantLoggingAvailable); }
            set
            {
                if (SetPropertyValue(() => IsInstantLoggingAvailable, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        /// <summary>
        /// Holds a bool rather than the DefaultProjectMode enum; true stands for
        /// DefaultProjectMode.SelectedProject, as set when a logging setting is loaded.
        /// </summary>
        public bool DefaultProjectMode
        {
            get { return GetPropertyValue(() => DefaultProjectMode); }
            set
            {
                if (SetPropertyValue(() => DefaultProjectMode, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        /// <summary>
        /// Options for SelectedRemindUser, matched against the DTO's RemaindUserAfterMinutes. The
        /// first entry is the fallback.
        /// </summary>
        public List<Resource<int>> RemindUser
        {
            get => GetPropertyValue(() => RemindUser);
            set => SetPropertyValue(() => RemindUser, value);
        }

        public Resource<int> SelectedRemindUser
        {
            get => GetPropertyValue(() => SelectedRemindUser);
            set
            {
                if (SetPropertyValue(() => SelectedRemindUser, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        /// <summary>
        /// Options for SelectedRoundTo, matched against the DTO's TimeRecordingPrecision. The first
        /// entry is the fallback.
        /// </summary>
        public List<Resource<int>> RoundTo
        {
            get => GetPropertyValue(() => RoundTo);
            set => SetPropertyValue(() => RoundTo, value);
        }

        /// <summary>
        /// This property has the same name as the GPSTracking enum, which is why the enum is
        /// written fully qualified inside SelectedLoggingSetting.
        /// </summary>
        public List<Resource<GPSTracking>> GPSTracking
        {
            get => GetPropertyValue(() => GPSTracking);
            set => SetPropertyValue(() => GPSTracking, value);
        }

        public Resource<GPSTracking> SelectedGPSTracking
        {
            get => GetPropertyValue(() => SelectedGPSTracking);
            set
            {
                if (SetPropertyValue(() => SelectedGPSTracking, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        /// <summary>
        /// This and the following night-shift and Saturday times set LoggingSettingChanged on every
        /// actual change, but SelectedLoggingSetting does not load them.
        /// </summary>
        public TimeSpan NightShiftStartTime
        {
            get => GetPropertyValue(() => NightShiftStartTime);
            set
            {
                if (SetPropertyValue(() => NightShiftStartTime, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        public TimeSpan NightShiftEndTime1
        {
            get => GetPropertyValue(() => NightShiftEndTime1);
            set
            {
                if (SetPropertyValue(() => NightShiftEndTime1, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        public TimeSpan NightShiftEndTime2
        {
            get => GetPropertyValue(() => NightShiftEndTime2);
            set
            {
                if (SetPropertyValue(() => NightShiftEndTime2, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        public TimeSpan SaturdaySplitTime
        {
            get => GetPropertyValue(() => SaturdaySplitTime);
            set
            {
                if (SetPropertyValue(() => SaturdaySplitTime, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        public bool PublicHolidayOverwritesSaturdaySunday
        {
            get => GetPropertyValue(() => PublicHolidayOverwritesSaturdaySunday);
            set
            {
                if (SetPropertyValue(() => PublicHolidayOverwritesSaturdaySunday, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        /// <summary>
        /// Like ProhibitPaymentBelowRegularTime, changing this does not set LoggingSettingChanged.
        /// </summary>
        public bool SurchargeTotalWorkingTime
        {
            get => GetPropertyValue(() => SurchargeTotalWorkingTime);
            set => SetPropertyValue(() => SurchargeTotalWorkingTime, value);
        }

        public bool NightShiftOverwritesOtherSurcharges
        {
            get => GetPropertyValue(() => NightShiftOverwritesOtherSurcharges);
            set
            {
                if (SetPropertyValue(() => NightShiftOverwritesOtherSurcharges, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        public bool NightShiftPaymentStart2HoursDelay
        {
            get => GetPropertyValue(() => NightShiftPaymentStart2HoursDelay);
            set
            {
                if (SetPropertyValue(() => NightShiftPaymentStart2HoursDelay, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        /// <summary>
        /// Null is an allowed value, and a change between null and a date also sets the flag.
        /// </summary>
        public DateTime? OverbookingIsAllowedSince
        {
            get => GetPropertyValue(() => OverbookingIsAllowedSince);
            set
            {
                if (SetPropertyValue(() => OverbookingIsAllowedSince, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        public bool IsOverbookingAllowed
        {
            get => GetPropertyValue(() => IsOverbookingAllowed);
            set
            {
                if (SetPropertyValue(() => IsOverbookingAllowed, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        /// <summary>
        /// The comparison is made before assigning to base, because afterwards the getter would
        /// already return the new value and changed would always be false. It uses ProjectItem's !=
        /// operator, so the flag follows that type's notion of equality.
        /// </summary>
        public override ProjectItem CurrentProject
        {
            get => base.CurrentProject;
            set
            {
                bool changed = CurrentProject != value;
                base.CurrentProject = value;
                if (changed)
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        /// <summary>
        /// Same pattern as CurrentProject: the change check happens before the base assignment so
        /// the flag reflects the old value.
        /// </summary>
        public override TaskItem CurrentTask
        {
            get => base.CurrentTask;
            set
            {
                bool changed = CurrentTask != value;
                base.CurrentTask = value;
                if (changed)
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        /// <summary>
        /// Options for MaxTimeOfInactivity; SelectedLoggingSetting matches them with a 0.01
        /// tolerance rather than exact equality.
        /// </summary>
        public List<Resource<double>> Inactivity
        {
            get => GetPropertyValue(() => Inactivity);
            set => SetPropertyValue(() => Inactivity, value);
        }

        /// <summary>
        /// Despite its name, this holds the selected inactivity option, not a raw number.
        /// </summary>
        public Resource<double> MaxTimeOfInactivity
        {
            get => GetPropertyValue(() => MaxTimeOfInactivity);
            set
            {
                if (SetPropertyValue(() => MaxTimeOfInactivity, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        /// <summary>
        /// Filled from the DTO's TimeRecordingPrecision by exact int match, or from the first
        /// RoundTo entry when nothing matches.
        /// </summary>
        public Resource<int> SelectedRoundTo
        {
            get => GetPropertyValue(() => SelectedRoundTo);
            set
            {
                if (SetPropertyValue(() => SelectedRoundTo, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }
        #endregion Fields
    }
}
