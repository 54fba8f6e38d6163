/*
 * Exposes one part of a client options view model as bindable properties: display colors, cost
 * center codes, the AccountendNo and ClientNo values, and DATEV type numbers, most paired with a
 * boolean "Checked" flag. Every property reads and writes its value through the inherited
 * GetPropertyValue/SetPropertyValue pair, keyed by a lambda naming the property itself. Most
 * string and flag setters set LoggingSettingChanged to true when SetPropertyValue returns true.
 * None of them set it back to false, so the flag accumulates across edits until other code clears
 * it. The color properties, the four statistic "Checked" flags, DatevStatisticWorkAccountTypeNo
 * and the Saturday PM pair never touch the flag.
 */
using System.Windows.Media;
using TellaLin.Wpf.Common.UI.ViewModels;
using TellaLin.Wpf.Common.UI.Entities;
using System.Linq;
using TellaLin.Enums.Users;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    public partial class ClientOptionsViewModel : ProjectTaskSelectionViewModel
    {
        /// <summary>
        /// The user-rights entry chosen for this client, drawn from the UserRights collection that
        /// this getter searches. Reading it never stores anything, so the fallback below is
        /// recomputed on every get until a value is actually set.
        /// </summary>
        public Resource<UserRights> SelectedUserRight
        {
            get
            {
                // When no value has been stored, GetPropertyValue's result is null and ?? supplies
                // the first UserRights entry whose Value is EqualTo. If the collection has no such
                // entry, FirstOrDefault yields null and so does the property. The enum is fully
                // qualified because the simple name UserRights here resolves to the collection
                // member, not to the enum type.
                return GetPropertyValue(() => SelectedUserRight)
                       ?? UserRights.FirstOrDefault(ur => ur.Value == Enums.Users.UserRights.EqualTo);
            }
            // Only a set for which SetPropertyValue returns true raises LoggingSettingChanged.
            // Assigning null makes the getter fall back to the EqualTo entry again.
            set { if (SetPropertyValue(() => SelectedUserRight, value)) LoggingSettingChanged = true; }
        }

        /// <summary>
        /// The ten Color properties below come in background/text pairs for the break, missing,
        /// data preview, updated and active states. They are plain stored values: setting them
        /// raises no LoggingSettingChanged, so a color-only edit leaves that flag as it was.
        /// </summary>
        public Color BreakBackgroundColor
        {
            get { return GetPropertyValue(() => BreakBackgroundColor); }
            set { SetPropertyValue(() => BreakBackgroundColor, value); }
        }
        public Color BreakTextColor
        {
            get { return GetPropertyValue(() => BreakTextColor); }
            set { SetPropertyValue(() => BreakTextColor, value); }
        }
        public Color MissingBackgroundColor
        {
            get { return GetPropertyValue(() => MissingBackgroundColor); }
            set { SetPropertyValue(() => MissingBackgroundColor, value); }
        }
        public Color MissingTextColor
        {
            get { return GetPropertyValue(() => MissingTextColor); }
            set { SetPropertyValue(() => MissingTextColor, value); }
        }
        public Color DataPreviewTextColor
        {
            get { return GetPropertyValue(() => DataPreviewTextColor); }
            set { SetPropertyValue(() => DataPreviewTextColor, value); }
        }
        public Color DataPreviewBackgroundColor
        {
            get { return GetPropertyValue(() => DataPreviewBackgroundColor); }
            set { SetPropertyValue(() => DataPreviewBackgroundColor, value); }
        }
        public Color UpdatedBackgroundColor
        {
            get { return GetPropertyValue(() => UpdatedBackgroundColor); }
            set { SetPropertyValue(() => UpdatedBackgroundColor, value); }
        }
        public Color UpdatedTextColor
        {
            get { return GetPropertyValue(() => UpdatedTextColor); }
            set { SetPropertyValue(() => UpdatedTextColor, value); }
        }
        public Color ActiveBackgroundColor
        {
            get { return GetPropertyValue(() => ActiveBackgroundColor); }
            set { SetPropertyValue(() => ActiveBackgroundColor, value); }
        }
        public Color ActiveTextColor
        {
            get { return GetPropertyValue(() => ActiveTextColor); }
            set { SetPropertyValue(() => ActiveTextColor, value); }
        }
        /// <summary>
        /// Cost center codes are stored as free strings with no format, length or emptiness check.
        /// Null and empty strings pass straight to SetPropertyValue. Each setter uses the same rule
        /// as the ones below: a true result from SetPropertyValue sets LoggingSettingChanged.
        /// </summary>
        public string SicknessCostcenter
        {
            get { return GetPropertyValue(() => SicknessCostcenter); }
            set
            {
                if (SetPropertyValue(() => SicknessCostcenter, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }
        public string OfficialBankHolidayCostcenter
        {
            get { return GetPropertyValue(() => OfficialBankHolidayCostcenter); }
            set
            {
                if (SetPropertyValue(() => OfficialBankHolidayCostcenter, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }
        public string LeaveCostcenter
        {
            get { return GetPropertyValue(() => LeaveCostcenter); }
            set
            {
                if (SetPropertyValue(() => LeaveCostcenter, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }
        /// <summary>
        /// CorrectionCostCenter and SpecialLeaveCostCenter follow the same change-then-flag pattern
        /// as the cost centers above, despite the different capitalisation in their names.
        /// </summary>
        public string CorrectionCostCenter
        {
            get { return GetPropertyValue(() => CorrectionCostCenter); }
            set
            {
                if (SetPropertyValue(() => CorrectionCostCenter, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }
        public string SpecialLeaveCostCenter
        {
            get { return GetPropertyValue(() => SpecialLeaveCostCenter); }
            set
            {
                if (SetPropertyValue(() => SpecialLeaveCostCenter, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }
        /// <summary>
        /// AccountendNo and ClientNo are kept as strings, so leading zeros or non-digit input reach
        /// SetPropertyValue unchanged. No numeric parsing happens here.
        /// </summary>
        public string AccountendNo
        {
            get { return GetPropertyValue(() => AccountendNo); }
            set
            {
                if (SetPropertyValue(() => AccountendNo, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }
        public string ClientNo
        {
            get { return GetPropertyValue(() => ClientNo); }
            set
            {
                if (SetPropertyValue(() => ClientNo, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }
        /// <summary>
        /// From here on, the Datev...TypeNo strings hold DATEV type numbers. As with the cost
        /// centers, a set that SetPropertyValue reports with true marks LoggingSettingChanged. For
        /// example, changing DatevHourlyWageTypeNo and then DatevLeaveTypeNo leaves the flag true
        /// after the first set, whatever the second returns.
        /// </summary>
        public string DatevFixedSalaryTypeNo
        {
            get
            {
                return GetPropertyValue(() => DatevFixedSalaryTypeNo);
            }
            set
            {
                if (SetPropertyValue(() => DatevFixedSalaryTypeNo, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }
        public string DatevHourlyWageTypeNo
        {
            get { return GetPropertyValue(() => DatevHourlyWageTypeNo); }
            set
            {
                if (SetPropertyValue(() => DatevHourlyWageTypeNo, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }
        public string DatevTemporaryHourlyWageTypeNo
        {
            get
            {
                return GetPropertyValue(() => DatevTemporaryHourlyWageTypeNo);
            }
            set
            {
                if (SetPropertyValue(() => DatevTemporaryHourlyWageTypeNo, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }
        public string DatevSicknessTypeNo
        {
            get { return GetPropertyValue(() => DatevSicknessTypeNo); }
            set
            {
                if (SetPropertyValue(() => DatevSicknessTypeNo, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }
        public string DatevSicknessNotPaidTypeNo
        {
            get { return GetPropertyValue(() => DatevSicknessNotPaidTypeNo); }
            set
            {
                if (SetPropertyValue(() => DatevSicknessNotPaidTypeNo, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }
        public string DatevLeaveTypeNo
        {
            get { return GetPropertyValue(() => DatevLeaveTypeNo); }
            set
            {
                if (SetPropertyValue(() => DatevLeaveTypeNo, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }
        /// <summary>
        /// The three statistic "as days" type numbers raise LoggingSettingChanged like the other
        /// type numbers. Their matching "Checked" flags further down do not.
        /// </summary>
        public string DatevStatisticLeaveAsDaysTypeNo
        {
            get { return GetPropertyValue(() => DatevStatisticLeaveAsDaysTypeNo); }
            set
            {
                if (SetPropertyValue(() => DatevStatisticLeaveAsDaysTypeNo, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }
        public string DatevStatisticSickAsDaysTypeNo
        {
            get { return GetPropertyValue(() => DatevStatisticSickAsDaysTypeNo); }
            set
            {
                if (SetPropertyValue(() => DatevStatisticSickAsDaysTypeNo, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }
        public string DatevStatisticRemainingLeaveAsDaysTypeNo
        {
            get { return GetPropertyValue(() => DatevStatisticRemainingLeaveAsDaysTypeNo); }
            set
            {
                if (SetPropertyValue(() => DatevStatisticRemainingLeaveAsDaysTypeNo, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        /// <summary>
        /// The statistic "Checked" flags are stored separately from their ...TypeNo strings, and
        /// nothing here links the two. Clearing a flag leaves the number in place, and toggling a
        /// flag does not set LoggingSettingChanged.
        /// </summary>
        public bool DatevStatisticLeaveAsDaysTypeNoChecked
        {
            get { return GetPropertyValue(() => DatevStatisticLeaveAsDaysTypeNoChecked); }
            set { SetPropertyValue(() => DatevStatisticLeaveAsDaysTypeNoChecked, value); }
        }
        public bool DatevStatisticSickAsDaysTypeNoChecked
        {
            get { return GetPropertyValue(() => DatevStatisticSickAsDaysTypeNoChecked); }
            set { SetPropertyValue(() => DatevStatisticSickAsDaysTypeNoChecked, value); }
        }
        public bool DatevStatisticRemainingLeaveAsDaysTypeNoChecked
        {
            get { return GetPropertyValue(() => DatevStatisticRemainingLeaveAsDaysTypeNoChecked); }
            set { SetPropertyValue(() => DatevStatisticRemainingLeaveAsDaysTypeNoChecked, value); }
        }
        /// <summary>
        /// The work-account statistic pair is the only statistic entry whose string setter also
        /// skips LoggingSettingChanged, so neither of its two values marks the flag.
        /// </summary>
        public bool DatevStatisticWorkAccountTypeNoChecked
        {
            get { return GetPropertyValue(() => DatevStatisticWorkAccountTypeNoChecked); }
            set { SetPropertyValue(() => DatevStatisticWorkAccountTypeNoChecked, value); }
        }
        /// <summary>
        /// Unlike the other statistic type numbers, this setter ignores SetPropertyValue's result
        /// and never sets LoggingSettingChanged.
        /// </summary>
        public string DatevStatisticWorkAccountTypeNo
        {
            get { return GetPropertyValue(() => DatevStatisticWorkAccountTypeNo); }
            set { SetPropertyValue(() => DatevStatisticWorkAccountTypeNo, value); }
        }

        /// <summary>
        /// These type numbers (special leave, paid overtime, paid bank holiday, on-call service,
        /// short-time work) return to the change-then-flag pattern.
        /// </summary>
        public string DatevSpecialLeaveTypeNo
        {
            get { return GetPropertyValue(() => DatevSpecialLeaveTypeNo); }
            set
            {
                if (SetPropertyValue(() => DatevSpecialLeaveTypeNo, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }
        public string DatevPaidOvertimeTypeNo
        {
            get { return GetPropertyValue(() => DatevPaidOvertimeTypeNo); }
            set
            {
                if (SetPropertyValue(() => DatevPaidOvertimeTypeNo, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }
        public string DatevPaidOfficialBankHolidayTypeNo
        {
            get { return GetPropertyValue(() => DatevPaidOfficialBankHolidayTypeNo); }
            set
            {
                if (SetPropertyValue(() => DatevPaidOfficialBankHolidayTypeNo, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }
        public string DatevOnCallServiceTypeNo
        {
            get { return GetPropertyValue(() => DatevOnCallServiceTypeNo); }
            set
            {
                if (SetPropertyValue(() => DatevOnCallServiceTypeNo, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }
        public string DatevShortTimeWorkTypeNo
        {
            get { return GetPropertyValue(() => DatevShortTimeWorkTypeNo); }
            set
            {
                if (SetPropertyValue(() => DatevShortTimeWorkTypeNo, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }
        /// <summary>
        /// From here on, most type numbers have a boolean "Checked" partner, and for these pairs
        /// both the string and the boolean setter raise LoggingSettingChanged.
        /// </summary>
        public string DatevOfficialBankHolidayTypeNo
        {
            get { return GetPropertyValue(() => DatevOfficialBankHolidayTypeNo); }
            set
            {
                if (SetPropertyValue(() => DatevOfficialBankHolidayTypeNo, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }
        /// <summary>
        /// Toggling this flag from false to true, and so getting true back from SetPropertyValue,
        /// is enough to mark LoggingSettingChanged even when DatevOfficialBankHolidayTypeNo is
        /// unchanged.
        /// </summary>
        public bool DatevOfficialBankHolidayTypeNoChecked
        {
            get { return GetPropertyValue(() => DatevOfficialBankHolidayTypeNoChecked); }
            set
            {
                if (SetPropertyValue(() => DatevOfficialBankHolidayTypeNoChecked, value)) { LoggingSettingChanged = true; }
            }
        }
        /// <summary>
        /// The Saturday morning pair flags LoggingSettingChanged on either member, the same as the
        /// bank-holiday pair above.
        /// </summary>
        public string DatevSaturdayWorkAmTypeNo
        {
            get { return GetPropertyValue(() => DatevSaturdayWorkAmTypeNo); }
            set
            {
                if (SetPropertyValue(() => DatevSaturdayWorkAmTypeNo, value)) { LoggingSettingChanged = true; }
            }
        }
        public bool DatevSaturdayWorkAmTypeNoChecked
        {
            get { return GetPropertyValue(() => DatevSaturdayWorkAmTypeNoChecked); }
            set
            {
                if (SetPropertyValue(() => DatevSaturdayWorkAmTypeNoChecked, value)) { LoggingSettingChanged = true; }
            }
        }
        /// <summary>
        /// The Saturday afternoon number discards SetPropertyValue's result, so editing it alone
        /// leaves LoggingSettingChanged unchanged.
        /// </summary>
        public string DatevSaturdayWorkPmTypeNo
        {
            get { return GetPropertyValue(() => DatevSaturdayWorkPmTypeNo); }
            set
            {
                SetPropertyValue(() => DatevSaturdayWorkPmTypeNo, value);
            }
        }
        /// <summary>
        /// The Saturday afternoon flag is likewise stored without raising LoggingSettingChanged.
        /// </summary>
        public bool DatevSaturdayWorkPmTypeNoChecked
        {
            get { return GetPropertyValue(() => DatevSaturdayWorkPmTypeNoChecked); }
            set
            {
                SetPropertyValue(() => DatevSaturdayWorkPmTypeNoChecked, value);
            }
        }
        /// <summary>
        /// The Sunday pair flags LoggingSettingChanged from both setters. The number and the flag
        /// are still stored independently of each other.
        /// </summary>
        public string DatevSundayWorkTypeNo
        {
            get { return GetPropertyValue(() => DatevSundayWorkTypeNo); }
            set
            {
                if (SetPropertyValue(() => DatevSundayWorkTypeNo, value)) { LoggingSettingChanged = true; }
            }
        }
        public bool DatevSundayWorkTypeNoChecked
        {
            get { return GetPropertyValue(() => DatevSundayWorkTypeNoChecked); }
            set
            {
                if (SetPropertyValue(() => DatevSundayWorkTypeNoChecked, value)) { LoggingSettingChanged = true; }
            }
        }
        /// <summary>
        /// The night shift number marks LoggingSettingChanged on a true result, as the other paired
        /// type numbers do.
        /// </summary>
        public string DatevNightShiftTypeNo
        {
            get { return GetPropertyValue(() => DatevNightShiftTypeNo); }
            set
            {
                if (SetPropertyValue(() => DatevNightShiftTypeNo, value)) { LoggingSettingChanged = true; }
            }
        }
        /// <summary>
        /// The night shift flag can be true while DatevNightShiftTypeNo is null or empty, because
        /// neither setter checks the other.
        /// </summary>
        public bool DatevNightShiftTypeNoChecked
        {
            get { return GetPropertyValue(() => DatevNightShiftTypeNoChecked); }
            set
            {
                if (SetPropertyValue(() => DatevNightShiftTypeNoChecked, value)) { LoggingSettingChanged = true; }
            }
        }
        /// <summary>
        /// The core night shift pair is kept separate from the night shift pair above. Each has its
        /// own number and flag, and both raise LoggingSettingChanged.
        /// </summary>
        public string DatevNightShiftCoreTypeNo
        {
            get { return GetPropertyValue(() => DatevNightShiftCoreTypeNo); }
            set
            {
                if (SetPropertyValue(() => DatevNightShiftCoreTypeNo, value)) { LoggingSettingChanged = true; }
            }
        }
        public bool DatevNightShiftCoreTypeNoChecked
        {
            get { return GetPropertyValue(() => DatevNightShiftCoreTypeNoChecked); }
            set
            {
                if (SetPropertyValue(() => DatevNightShiftCoreTypeNoChecked, value)) { LoggingSettingChanged = true; }
            }
        }
        /// <summary>
        /// The overtime number is separate from DatevPaidOvertimeTypeNo above, and each is stored
        /// under its own key.
        /// </summary>
        public string DatevOvertimeTypeNo
        {
            get { return GetPropertyValue(() => DatevOvertimeTypeNo); }
            set
            {
                if (SetPropertyValue(() => DatevOvertimeTypeNo, value)) { LoggingSettingChanged = true; }
            }
        }
        /// <summary>
        /// The last pair follows the same rule as the others: a true result from SetPropertyValue
        /// sets LoggingSettingChanged, and a false result leaves it as it was.
        /// </summary>
        public bool DatevOvertimeTypeNoChecked
        {
            get { return GetPropertyValue(() => DatevOvertimeTypeNoChecked); }
            set
            {
                if (SetPropertyValue(() => DatevOvertimeTypeNoChecked, value)) { LoggingSettingChanged = true; }
            }
        }
    }
}
