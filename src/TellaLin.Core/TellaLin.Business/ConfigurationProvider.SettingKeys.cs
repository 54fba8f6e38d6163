using System;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Enums.Configuration;
using TellaLin.Enums.Settings;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;
using TellaLin.Enums.Mails;
using TellaLin.Enums.Projects;

namespace TellaLin.Business
{
    /// <summary>
    /// Configuration service for: leave and user settings, mails, auto registrations, calculations, visual settings, modules and retroactive assignment.
    /// </summary>
    public partial class ConfigurationProvider : BusinessServiceBase, IConfigurationProvider
    {
        #region Site configuration

        /// <summary>
        /// Settings for self-registration of new users. The key strings are stored identifiers, and
        /// each Default* member is the value used when nothing is stored for its key.
        /// </summary>
        public class AutoRegistration
        {
            
            /// <summary>
            /// The members are all static, so this instance constructor has no effect on the
            /// values.
            /// </summary>
            public AutoRegistration()
            {
                
            }

            /// <summary>
            /// Group key for auto registration. The keys below are read under it.
            /// </summary>
            public static string GroupKey { get; }= "AUTO_REGISTRATION";
            public static string IsAllowed { get; }= "ALLOWED";
            public static bool DefaultIsAllowed { get; }= true;
            public static string UserRight { get; }= "DEFAULT_USER_RIGHT";
            /// <summary>
            /// Rights given to a self-registered user when DEFAULT_USER_RIGHT is not set. The
            /// default grants the plain user role, not an elevated one.
            /// </summary>
            public static UserRights DefaultUserRights { get; }= UserRights.User;
            public static string IsAutomaticLicensing { get; }= "AUTO_LICENSE";
            /// <summary>
            /// By default a self-registered user is licensed automatically.
            /// </summary>
            public static bool DefaultIsAutomaticLicensing { get; }= true;
        }

        /// <summary>
        /// Group of configurations for automated mails
        /// </summary>
        public partial class AutomatedMailsGroup
        {
            #region Member
            

            /// <summary>
            /// Configuration group key for automated mails
            /// </summary>
            public static string GroupKey { get; }= "AUTOMATED_MAILS";

            
            /// <summary>
            /// Mail key to send automated mail on core time violation
            /// </summary>
            public static string MailCoreTimeViolation { get; }= "CORETIME";

            /// <summary>
            /// Sets whether an automated mail gets sent to the internal admin, chief or no mail address per default
            /// </summary>
            public static MailReceiver MailCoreTimeViolationDefault { get; }= MailReceiver.Chief;

            /// <summary>
            /// Permission to send an automatic mail for core time will be sent to "custom" mail addresses
            /// </summary>
            public static string MailCoreTimeMailAddress { get; }= "CORETIME_CUSTOM";

            /// <summary>
            /// Mail key to send automated mail on month end closing
            /// </summary>
            public static string MailMonthEndClosing { get; }= "MONTHEND";

            /// <summary>
            /// Sets whether an automated mail gets sent to the internal admin, chief or no mail address per default
            /// </summary>
            public static MailReceiver MailMonthEndClosingDefault { get; }= MailReceiver.Admin;

            /// <summary>
            /// Permission to send an automatic mail for month end closing will be sent to "custom" mail addresses
            /// </summary>
            public static string MailMonthEndClosingAddress { get; }= "MONTHEND_CUSTOM";

            /// <summary>
            /// Mail key to send automated mail on time entry audit
            /// </summary>
            public static string MailTimeEntryAudit { get; }= "TIMEAUDIT";

            /// <summary>
            /// Sets whether an automated mail gets sent to the internal admin, chief or no mail address per default
            /// </summary>
            public static MailReceiver MailTimeEntryAuditDefault { get; }= MailReceiver.Admin;

            /// <summary>
            /// Permission to send an automatic mail for time entry audit will be sent to "custom" mail addresses
            /// </summary>
            public static string MailTimeEntryAuditAddress { get; }= "TIMEAUDIT_CUSTOM";

            /// <summary>
            /// Mail key to send automated mail on project audit
            /// </summary>
            public static string MailProjectAudit { get; }= "PROJECTAUDIT";

            /// <summary>
            /// Sets whether an automated mail gets sent to the internal admin, chief or no mail address per default
            /// </summary>
            public static MailReceiver MailProjectAuditDefault { get; }= MailReceiver.Admin;

            /// <summary>
            /// Permission to send an automatic mail for project audit will be sent to "custom" mail addresses
            /// </summary>
            public static string MailProjectAuditAddress { get; }= "PROJECTAUDIT_CUSTOM";

            /// <summary>
            /// Mail key to send automated mail on hire and fire (hr-department)
            /// </summary>
            public static string MailFireHire { get; }= "FIREHIRE";

            /// <summary>
            /// Sets whether an automated mail for hire and fire gets sent to the internal admin, chief or all mail addresses per default
            /// </summary>
            public static MailReceiver MailFireHireDefault { get; }= MailReceiver.All;

            /// <summary>
            /// Permission to send an automatic mail for hire and fire will be sent to "custom" mail addresses
            /// </summary>
            public static string MailFireHireMailAddress { get; }= "FIREHIRE_CUSTOM";
            
            /// <summary>
            /// Mail key to send automated mail to user on finished Work
            /// </summary>
            public static string MailFinishedWork { get; }= "FINISHEDWORK";

            /// <summary>
            /// Sets whether an automated mail gets sent to the internal admin, chief or no mail address per default
            /// </summary>
            public static MailReceiver MailFinishedWorkDefault { get; }= MailReceiver.Chief;

            /// <summary>
            /// Permission to send an automatic mail for a finished Work time may be sent to mail addresses
            /// </summary>
            public static string MailFinishedWorkAddress { get; }= "FINISHEDWORK_CUSTOM";
            
            /// <summary>
            /// Mail key to send automated mail to user on a automatically closed time entry
            /// </summary>
            public static string MailAutomaticallyClosedEntry { get; }= "AUTOMATICALLYCLOSEDENTRY";

            /// <summary>
            /// Sets whether an automated mail gets sent to the user, an administrator or all mail addresses per default
            /// </summary>
            public static MailReceiver MailAutomaticallyClosedEntryDefault { get; }= MailReceiver.All;

            /// <summary>
            /// Permission to send an automatic mail for an automatically closed time entry may be sent to mail addresses
            /// </summary>
            public static string MailAutomaticallyClosedEntryAddress { get; }= "AUTOMATICALLYCLOSEDENTRY_CUSTOM";
            
            #endregion
        }

        /// <summary>
        /// Group of configurations for time recording
        /// </summary>
        public class GlobalRecordingGroup
        {

            /// <summary>
            /// The members are static fields, not properties. Because they are public and writable,
            /// any code can reassign a key or default at runtime for the whole process.
            /// </summary>
            public GlobalRecordingGroup()
            {
            }

            #region Member

            /// <summary>
            /// Configuration group key for time recording
            /// </summary>
            public static string GroupKey = "RECORDINGS";

            /// <summary>
            /// Sets whether or not adHoc project creation via barcode is allowed
            /// </summary>
            public static string IsAdHocProjectCreationAllowed = "ADHOC_PROJECT";
            
            /// <summary>
            /// Sets whether or not adHoc project creation via barcode is allowed on default
            /// </summary>
            public static bool IsAdHocProjectCreationAllowedDefault = false;
            
            /// <summary>
            /// Sets how a project will be named with the scanned barcode
            /// </summary>
            public static string ProjectNameTemplate = "ADHOC_NAME";

            /// <summary>
            /// Sets the name template for an adhoc project, 
            /// the key word {BARCODE} will be replaced with the scanned barcode, 
            /// everything else will be set with 1:1
            /// </summary>
            public static string ProjectNameTemplateDefault = "P_{BARCODE}";
            #endregion
            
        }
        
        /// <summary>
        /// Group that provides retroactive project assignment settings
        /// </summary>
        public class RetroactiveProjectAssignment
        {
            /// <summary>
            /// Group key for retroactive project assignment. The setting keys below are looked up
            /// inside this group, so renaming any key string orphans values already stored under
            /// the old name.
            /// </summary>
            public static string GroupKey { get; } = "RETROACTIVE_ACC";

            public static string DefaultAccountingProjectId { get; } = "DEF_PROJECT";

            /// <summary>
            /// Used when the DEF_PROJECT key has no stored value. The project id is kept as a GUID
            /// string, not a Guid, so it can be compared and stored like every other setting value
            /// in this group.
            /// </summary>
            public static string DefaultAccountingProjectIdValue { get; } =
                "41D3FDFA-7155-43D3-B6E0-63F920EB51EA";

            public static string DaysForRetroactiveAccounting { get; } = "RETRO_DAYS";
            /// <summary>
            /// Number of days in which unbooked time can still be assigned to a project afterwards.
            /// With the defaults, a user is reminded on day 3, the project lead is informed on day
            /// 6, and assignment closes on day 14. The three values only stay in that order if
            /// REMIND_USER &lt; INFORM_LEAD &lt; RETRO_DAYS.
            /// </summary>
            public static int DaysForRetroactiveAccountingValue { get; } = 14;

            public static string RemindUserAfterDays { get; } = "REMIND_USER";
            /// <summary>
            /// Must stay below InformProjectLeadAfterDaysValue so that the user is reminded before
            /// the lead hears about it. With 3 and 6, the user gets three days to react first.
            /// </summary>
            public static int RemindUserAfterDaysValue { get; } = 3;

            public static string InformProjectLeadAfterDays { get; } = "INFORM_LEAD";
            /// <summary>
            /// Must stay within DaysForRetroactiveAccountingValue. A value above 14 would inform
            /// the lead after the assignment window has already closed.
            /// </summary>
            public static int InformProjectLeadAfterDaysValue { get; } = 6;

            public static string MinimumUnassignedTimeInMinutes { get; } = "MIN_TIME";
            /// <summary>
            /// Unassigned gaps shorter than this many minutes fall under the threshold. With the
            /// default of 15, a 10-minute gap stays below it and a 20-minute gap does not.
            /// </summary>
            public static int MinimumUnassignedTimeInMinutesValue { get; } = 15;

            public static string IsDefaultBreakProjectAllowed { get; } = "DEFAULT_BREAK";
            /// <summary>
            /// Default for whether the default break project may be used in retroactive assignment.
            /// </summary>
            public static bool IsDefaultBreakProjectAllowedValue { get; } = true;
        }

        

        /// <summary>
        /// Group of configurations for global calculating settings
        /// </summary>
        public class Calculations
        {
            public Calculations()
            {
            }
            /// <summary>
            /// Public static field. Reassigning it changes the group key used by every caller.
            /// </summary>
            public static string GroupKey = "CALC";

            #region Member

            /// <summary>
            /// Sets how leave payouts will be handled
            /// </summary>
            public static string LeavePayout = "LEAVE_PAYOUT";

            /// <summary>
            /// Sets how leave payouts will be handled per default
            /// </summary>
            public static ContinuedPayment DefaultLeavePayout = ContinuedPayment.ContinuedPayment;

            /// <summary>
            /// Sets how sick leave payouts will be handled
            /// </summary>
            public static string SickPayout = "SICK_PAYOUT";

            /// <summary>
            /// Sets how sick leave payouts will be handled per default
            /// </summary>
            public static ContinuedPayment DefaultSickPayout = ContinuedPayment.ContinuedPayment;

            /// <summary>
            /// Sets how bank holiday payouts will be handled
            /// </summary>
            public static string BankHolidayPayout = "BANK_PAYOUT";

            /// <summary>
            /// Sets how bank holiday payouts will be handled per default
            /// </summary>
            public static ContinuedPayment DefaultBankHolidayPayout = ContinuedPayment.ContinuedPayment;

            /// <summary>
            /// Sets if payments are prohibited below regular work time
            /// </summary>
            public static string ProhibitPaymentBelowRegularTime = "DONT_PAY_BELOW";

            /// <summary>
            /// Sets if payments are prohibited below regular work time on default
            /// </summary>
            public static bool DefaultProhibitPaymentBelowRegularTime = false;

            /// <summary>
            /// Defines, if calculated amounts will be stored in the database or of they are viewed only live
            /// </summary>
            public static string DataPreview = "DATA_PREVIEW";

            /// <summary>
            /// Defines, if calculated amounts will be stored in the database or of they are viewed only live on default
            /// </summary>
            public static bool DefaultDataPreview = false;
            
            /// <summary>
            /// Sets when leaders will be allowed to override "over times"
            /// </summary>
            public static string OverbookingIsAllowedSince = "OVERBOOKING_SINCE";

            /// <summary>
            /// Sets when leaders will be allowed to override "over times" on default
            /// </summary>
            public static DateTime DefaultOverbookingIsAllowedSince = DateTime.MinValue;
            
            /// <summary>
            /// Sets how the surcharge calculation of daily overtime will be proceeded
            /// </summary>
            public static string DailyOvertimeSurchargeStart = "OVT_SURCHARGE_START";

            /// <summary>
            /// Sets how the surcharge calculation of daily overtime will be proceeded on default
            /// </summary>
            public static double DefaultDailyOvertimeSurchargeStart = 0;
            
            /// <summary>
            /// Surcharge calculation of daily overtime
            /// </summary>
            public static string DailyOvertimeSurcharge = "OVT_SURCHARGE";

            /// <summary>
            /// Sets how the surcharge calculation of daily overtime will be proceeded on default
            /// </summary>
            public static OvertimeSurcharge DefaultDailyOvertimeSurcharge = OvertimeSurcharge.FromNormal;
            
            /// <summary>
            /// Sets how the surcharge calculation of monthly overtime will be proceeded
            /// </summary>
            public static string MonthlyOvertimeSurchargeStart = "OVM_SURCHARGE_START";

            /// <summary>
            /// Sets how the surcharge calculation of monthly overtime will be proceeded on default
            /// </summary>
            public static double DefaultMonthlyOvertimeSurchargeStart = 0;
            
            /// <summary>
            /// Surcharge calculation of monthly overtime
            /// </summary>
            public static string MonthlyOvertimeSurcharge = "OVM_SURCHARGE";

            /// <summary>
            /// Sets how the surcharge calculation of monthly overtime will be proceeded on default
            /// </summary>
            public static OvertimeSurcharge DefaultMonthlyOvertimeSurcharge = OvertimeSurcharge.FromWage;

            /// <summary>
            /// Sets the definition of overnight entries
            /// </summary>
            public static string OvernightEntries = "OVERNIGHT";

            /// <summary>
            /// Sets the definition of overnight entries on default
            /// </summary>
            public static TellaLin.Enums.TimeEntries.OvernightEntries DefaultOvernightEntries = TellaLin.Enums.TimeEntries.OvernightEntries.Both;
            
            /// <summary>
            /// Sets how surcharges by seconds will be rounded
            /// </summary>
            public static string SurchargePayment = "PAY_SURCHARGE";

            /// <summary>
            /// Sets how surcharges by seconds will be rounded on default
            /// </summary>
            public static TellaLin.Enums.Settings.SurchargePayment DefaultSurchargePayment = TellaLin.Enums.Settings.SurchargePayment.AfterDayPartCalculation;
            
            /// <summary>
            /// Sets how user working durations will be calculated by day parts
            /// </summary>
            public static string DayPartCalculationRounded = "DAY_CALCULATION";

            /// <summary>
            /// Sets how user working durations will be calculated by day parts on default
            /// </summary>
            public static bool DefaultDayPartCalculationRounded = false;
            
            /// <summary>
            /// Sets whether or not a user can book his work times outside of his booked joining and leaving times
            /// </summary>
            public static string UserCanOnlyBookInBetweenJoiningAndLeaving = "BOOKING_BETWEEN_JOIN_AND_LEAVE";

            /// <summary>
            /// Sets whether or not a user can book his work times outside of his booked joining and leaving times on default
            /// </summary>
            public static bool DefaultUserCanOnlyBookInBetweenJoiningAndLeaving = false;
            
            /// <summary>
            /// Sets whether user can book on planned absence or not
            /// </summary>
            public static string UserCanNotBookOnPlannedAbsence = "NO_BOOKING_DURING_PLANNED_ABSENCE";

            /// <summary>
            /// Sets whether user can book on planned absence or not on default
            /// </summary>
            public static bool DefaultUserCanNotBookOnPlannedAbsence = false;
            
            /// <summary>
            /// Sets whether user can book on periods that are not dedicated as work period or not
            /// </summary>
            public static string UserCanOnlyBookOnRegularWorkdays = "ONLY_BOOKING_ON_REGULAR_WORKDAYS";

            /// <summary>
            /// Sets whether user can book on periods that are not dedicated as work period or not on default
            /// </summary>
            public static bool DefaultUserCanOnlyBookOnRegularWorkdays = false;
            
            /// <summary>
            /// Time period in minutes in which time entries are not automatically continued as a new entry on the next day
            /// </summary>
            public static string PeriodForSeparatingDays = "PERIOD_FOR_SEPARATING_DAYS";

            /// <summary>
            /// Time period in minutes in which time entries are not automatically continued as a new entry on the next day on default
            /// </summary>
            public static double DefaultPeriodForSeparatingDays = 10;
            
            #endregion
        }
        
        /// <summary>
        /// Group of configurations for month end closings
        /// </summary>
        public class MonthEndClosingSettings
        {
            /// <summary>
            /// Month end closing group. Both approvals are off by default.
            /// </summary>
            public static string GroupKey { get; } = "MONTH_END_CLOSING";
            
            #region Member
            
            /// <summary>
            /// Sets whether or not the global configuration for month end closing approval of project times is "active"
            /// </summary>
            public static string HasGlobalProjectTimesApproval { get; } = "GLOBAL_PROJECT_APPROVAL";
            
            /// <summary>
            /// Sets whether or not the global configuration for month end closing approval of project times is "active"
            /// </summary>
            public static bool HasGlobalProjectTimesApprovalValue { get; } = false;
            
            /// <summary>
            /// Sets whether or not the global configuration for month end closing approval of attendance times is "active"
            /// </summary>
            public static string HasGlobalAttendanceTimesApproval { get; } = "GLOBAL_ATTENDANCE_APPROVAL";

            /// <summary>
            /// Sets whether or not the global configuration for month end closing approval of attendance times is "active"
            /// </summary>
            public static bool HasGlobalAttendanceTimesApprovalValue { get; } = false;
            
            #endregion
        }

        #endregion


        #region Base

        /// <summary>
        /// User settings, including payroll export type number keys and shift time keys. The shift
        /// time keys share their strings with the Datev group, and the defaults for those shift
        /// times are in Datev.
        /// </summary>
        public class UserSettingsGroup
        {
            /// <summary>
            /// These payroll type number keys use the same strings as the matching members of
            /// Datev. A value stored under FIXED_SALARY_NO is therefore found through either class,
            /// and the two must be renamed together.
            /// </summary>
            public static string SalaryExportGroupKey { get { return "SALARY_EXPORT"; } }
            public static string FixedSalaryTypeNo { get { return "FIXED_SALARY_NO"; } }
            public static string TemporaryHourlyWageTypeNo { get { return "TEMP_HOURLY_WAGE_NO"; } }
            public static string HourlyWageTypeNo { get { return "HOURLY_WAGE_NO"; } }
            public static string SicknessTypeNo { get { return "SICKNESS_NO"; } }
            public static string LeaveTypeNo { get { return "LEAVE_NO"; } }
            public static string SicknessNotPaidTypeNo { get { return "NON_PAID_SICKNESS_NO"; } }
            public static string SpecialLeaveTypeNo { get { return "SPECIAL_NO"; } }
            public static string PaidOvertimeTypeNo { get { return "OVERTIME_NO"; } }
            public static string PaidBankHolidayTypeNo { get { return "PAID_BANK_NO"; } }
            public static string BankHolidayTypeNo { get { return "BANK_NO"; } }
            public static string SaturdayWorkAmTypeNo { get { return "SATURDAY_NO"; } }
            public static string SaturdayWorkPmTypeNo { get { return "SATURDAY_PM_NO"; } }
            public static string SundayWorkTypeNo { get { return "SUNDAY_NO"; } }
            public static string NightShiftTypeNo { get { return "NIGHTSHIFT_NO"; } }
            public static string NightShiftCoreTypeNo { get { return "NIGHTSHIFT_CORE_NO"; } }
            public static string OvertimeTypeNo { get { return "ABSOVERTIME_NO"; } }
            public static string OnCallServiceTypeNo { get { return "ONCALLSERVICE_NO"; } }
            /// <summary>
            /// The member name has no TypeNo suffix, unlike its siblings, but the key follows the
            /// same _NO pattern.
            /// </summary>
            public static string ShortTimeWorkNo { get { return "SHORTTIME_NO"; } }
            public static string EveningShiftTypeNo { get { return "EVENINGSHIFT_NO"; } }
            public static string MorningShiftTypeNo { get { return "MORNINGSHIFT_NO"; } }

            /// <summary>
            /// Sets which projects are available for a user
            /// </summary>
            public static string ProjectAvailability { get { return "PROJECT_AVAILIBILITY"; } }

            /// <summary>
            /// Sets which projects are available for a user per default
            /// </summary>
            public static TellaLin.Enums.Projects.ProjectAvailability ProjectAvailabilityDefault { get { return TellaLin.Enums.Projects.ProjectAvailability.All; } }

            #region Member
            /// <summary>
            /// Configuration group key for user settings
            /// </summary>
            public static string GroupKey { get; }= "USER_SETTINGS";

            /// <summary>
            /// Sets weather a user is allowed to overwrite breaks in time display or not
            /// </summary>
            public static string OverwriteBreak { get; }= "OVERWRITE_BREAK";

            /// <summary>
            /// Sets weather a user is allowed to overwrite breaks in time display or not per default
            /// </summary>
            public static bool OverwriteBreakDefault { get; }= false;
            
            
            /// <summary>
            /// Sets if leaders can manage user project access
            /// </summary>
            public static string ManageProjectAccess { get; }= "MANAGE_PROJECT_ACCESS";

            /// <summary>
            /// Sets if leaders can manage user project access per default
            /// </summary>
            public static bool ManageProjectAccessDefault { get; }= true;

            /// <summary>
            /// Sets whether the creation of master data during an import is disabled
            /// </summary>
            public static string DisableCreationOfMasterdataDuringImport{ get; }= "DISABLE_CREATION_MASTERDATA_IMPORT";

            /// <summary>
            /// Sets whether the creation of master data during an import is disabled per default
            /// </summary>
            public static bool DisableCreationOfMasterdataDuringImportDefault { get; }= false;

            /// <summary>
            /// Sets whether the full name of a user is entered as
            /// </summary>
            public static string FullNameMode { get; }= "FULL_NAME";

            /// <summary>
            /// Sets whether the full name of a user is entered as
            /// </summary>
            public static int FullNameModeDefault { get; }= 0;

            /// <summary>
            /// Project id for the onboarding-project.
            /// This Project and task is assigned after the first time login
            /// </summary>
            public static string OnboardingProjectId { get; }= "ONBOARDING_PROJECT_ID";

            
            /// <summary>
            /// Task id for the onboarding-project.
            /// This Project and task is assigned after the first time login
            /// </summary>
            public static string OnboardingTaskId { get; }= "ONBOARDING_TASK_ID";

            /// <summary>
            /// Project id for the onboarding-project.
            /// This Project and task is assigned after the first time login
            /// </summary>
            public static string OnboardingProjectIdDefault { get; }= null;

            /// <summary>
            /// Task id for the onboarding-project.
            /// This Project and task is assigned after the first time login
            /// </summary>
            public static string OnboardingTaskIdDefault { get; }= null;

            /// <summary>
            /// The aggregation rule for a night time till midnight
            /// This data will written in the export per datenevoloution. Every day Start and End time will generate a line 
            /// Start = Start Before midnight End = midnight
            /// Start = midnight End = time after midnight
            /// </summary>
            public static string NightShiftStartTime { get; }= "NIGHT_SHIFT_START";

            /// <summary>
            /// The aggregation rule for a night time after midnight
            /// This data will written in the export per datenevoloution. Every day Start and End time will generate a line 
            /// Start = Start Before midnight End = midnight
            /// Start = midnight End = time after midnight
            /// </summary>
            public static string NightShiftEndTime1 { get; }= "NIGHT_SHIFT_END1";

            /// <summary>
            /// The aggregation rule for a night end time
            /// This value set the day change
            /// </summary>
            public static string NightShiftEndTime2 { get; }= "NIGHT_SHIFT_END2";

            /// <summary>
            /// The aggregation rule for a split between saturday before noon
            /// Every day Start and End time will generate a line
            /// </summary>
            public static string SaturdaySplitTime { get; }= "SATURDAY_SPLIT";

            /// <summary>
            /// The aggregation rule for the evening shift start.
            /// Every day Start and End time will generate a line
            /// </summary>
            public static string EveningShiftStartTime { get; }= "EVENING_SHIFT_START";

            /// <summary>
            /// The aggregation rule for a evening shift end
            /// Every day Start and End time will generate a line 
            /// </summary>
            
            public static string EveningShiftEndTime { get; }= "EVENING_SHIFT_END";

            /// <summary>
            /// The aggregation rule for a morning shift start.
            /// Every day Start and End time will generate a line
            /// </summary>
            public static string MorningShiftStartTime { get; }= "MORNING_SHIFT_START";

            /// <summary>
            /// The aggregation rule for a morning shift end.
            /// Every day Start and End time will generate a line
            /// </summary>
            public static string MorningShiftEndTime { get; }= "MORNING_SHIFT_END";
            #endregion

        }

        
        #region Datev configuration

        /// <summary>
        /// Group of configurations for Datev export
        /// </summary>
        public class Datev
        {
            #region Member

            /// <summary>
            /// Keys for payroll export. Wage type, cost center and shift time keys mirror those in
            /// UserSettingsGroup character for character.
            /// </summary>
            public static string GroupKey { get { return "DATEV"; } }

            #region defaults
            public static TellaLin.Enums.Configuration.SalaryExportType DefaultExportType { get { return TellaLin.Enums.Configuration.SalaryExportType.SingleAttendanceInfoFile; } }
            public static SalaryExportTarget DefaultExportTarget { get { return SalaryExportTarget.Excel; } }
            /// <summary>
            /// The morning shift covers 06:00–14:00 and the evening shift 14:00–22:00. The shared
            /// boundary at 14:00 means the two shifts neither overlap nor leave a gap.
            /// </summary>
            public static TimeSpan DefaultMorningShiftStartTime = TimeSpan.FromHours(6);
            public static TimeSpan DefaultMorningShiftEndTime = TimeSpan.FromHours(14);
            public static TimeSpan DefaultEveningShiftStartTime = TimeSpan.FromHours(14);
            public static TimeSpan DefaultEveningShiftEndTime = TimeSpan.FromHours(22);
            /// <summary>
            /// The night shift runs from 23:00 across midnight. EndTime1 is 04:00 and EndTime2 is
            /// 06:00. For a 23:00–06:00 shift, the export lines split at midnight: 23:00–24:00 and
            /// 00:00–06:00. The night end at 06:00 coincides with the morning shift start.
            /// </summary>
            public static TimeSpan DefaultNightShiftStartTime = TimeSpan.FromHours(23);
            public static TimeSpan DefaultNightShiftEndTime1 = TimeSpan.FromHours(4);
            public static TimeSpan DefaultNightShiftEndTime2 = TimeSpan.FromHours(6);
            /// <summary>
            /// Saturday work is split at noon into a morning part and an afternoon part. These
            /// match SaturdayWorkAmTypeNo and SaturdayWorkPmTypeNo.
            /// </summary>
            public static TimeSpan DefaultSaturdaySplitTime = TimeSpan.FromHours(12);
            public static bool DefaultBookMissingButPaidWorkTimesToPaidOvertime = false;



            #endregion

            public static string ExportType { get { return "EXPORT_TYPE"; } }
            public static string ExportTarget { get { return "EXPORT_TARGET"; } }
            public static string SicknessCostCenter { get { return "SICKNESS_CC"; } }
            public static string LeaveCostCenter { get { return "LEAVE_CC"; } }
            public static string BankHolidayCostCenter { get { return "BANK_CC"; } }
            public static string SpecialLeaveCostCenter { get { return "SPECIAL_CC"; } }
            public static string CorrectionCostCenter { get { return "CORRECTION_CC"; } }
            public static string FixedSalaryTypeNo { get { return "FIXED_SALARY_NO"; } }
            public static string TemporaryHourlyWageTypeNo { get { return "TEMP_HOURLY_WAGE_NO"; } }
            public static string HourlyWageTypeNo { get { return "HOURLY_WAGE_NO"; } }
            public static string SicknessTypeNo { get { return "SICKNESS_NO"; } }
            public static string SicknessNotPaidTypeNo { get { return "NON_PAID_SICKNESS_NO"; } }
            public static string LeaveTypeNo { get { return "LEAVE_NO"; } }
            public static string SpecialLeaveTypeNo { get { return "SPECIAL_NO"; } }
            public static string PaidOvertimeTypeNo { get { return "OVERTIME_NO"; } }
            public static string PaidBankHolidayTypeNo { get { return "PAID_BANK_NO"; } }
            /// <summary>
            /// The *_CK keys below pair with these *_NO statistic keys, with one check key for each
            /// statistic type number.
            /// </summary>
            public static string StatisticLeaveAsDaysTypeNo { get { return "FIXED_LEAVE_NO"; } }
            public static string StatisticSickAsDaysTypeNo { get { return "SICK_DAYS_NO"; } }
            public static string StatisticRemainingLeaveAsDaysTypeNo { get { return "REMAIN_DAYS_NO"; } }
            public static string StatisticWorkAccountTypeNo { get { return "WORK_ACCOUNT_NO"; } }
            public static string StatisticLeaveAsDaysTypeNoChecked { get { return "FIXED_LEAVE_CK"; } }
            public static string StatisticSickAsDaysTypeNoChecked { get { return "SICK_DAYS_CK"; } }
            public static string StatisticRemainingLeaveAsDaysTypeNoChecked { get { return "REMAIN_DAYS_CK"; } }
            public static string StatisticWorkAccountTypeNoChecked { get { return "WORK_ACCOUNT_CK"; } }
            public static string BankHolidayTypeNo { get { return "BANK_NO"; } }
            public static string SaturdayWorkAmTypeNo { get { return "SATURDAY_NO"; } }
            public static string SaturdayWorkPmTypeNo { get { return "SATURDAY_PM_NO"; } }
            public static string SundayWorkTypeNo { get { return "SUNDAY_NO"; } }
            public static string NightShiftTypeNo { get { return "NIGHTSHIFT_NO"; } }
            public static string NightShiftCoreTypeNo { get { return "NIGHTSHIFT_CORE_NO"; } }
            public static string OvertimeTypeNo { get { return "ABSOVERTIME_NO"; } }
            public static string OnCallServiceTypeNo { get { return "ONCALLSERVICE_NO"; } }
            public static string ShortTimeWorkNo { get { return "SHORTTIME_NO"; } }
            public static string EveningShiftTypeNo { get { return "EVENINGSHIFT_NO"; } }
            public static string MorningShiftTypeNo { get { return "MORNINGSHIFT_NO"; } }
            /// <summary>
            /// These keys are plain public fields, unlike the getter-only properties above, so they
            /// can be reassigned. Their strings must stay equal to the shift keys in
            /// UserSettingsGroup.
            /// </summary>
            public static string MorningShiftStartTime = "MORNING_SHIFT_START";
            public static string MorningShiftEndTime = "MORNING_SHIFT_END";
            public static string EveningShiftStartTime = "EVENING_SHIFT_START";
            public static string EveningShiftEndTime = "EVENING_SHIFT_END";
            public static string NightShiftStartTime = "NIGHT_SHIFT_START";
            public static string NightShiftEndTime1 = "NIGHT_SHIFT_END1";
            public static string NightShiftEndTime2 = "NIGHT_SHIFT_END2";
            public static string SaturdaySplitTime = "SATURDAY_SPLIT";
            public static string BookMissingButPaidWorkTimesToPaidOvertime = "BOOK_MISSING_TO_PAID";
            #endregion
        }

        #endregion
            
        /// <summary>
        /// Group of retention config
        /// </summary>
        public class DocumentStoreGroup
        {
            /// <summary>
            /// The members are static, so an instance holds no state.
            /// </summary>
            public DocumentStoreGroup()
            {
            }

            public static string GroupKey { get; }= "DOC_STORE";

            #region Member

            public static string MaximumDBSize { get; }= "MAX_DB_SIZE";

            /// <summary>
            /// Numeric default for the maximum database size. No unit is stated in the key.
            /// </summary>
            public static int MaximumDBSizeDefault { get; }= 1;

            public static string MaximumFileSize { get; }= "MAX_FILE_SIZE";

            /// <summary>
            /// Numeric default for the maximum file size. No unit is stated in the key.
            /// </summary>
            public static int MaximumFileSizeDefault { get; }= 5;
            #endregion
        }

        /// <summary>
        /// Group of ui functions
        /// </summary>
        public class VisualSettingsGroup
        {
            /// <summary>
            /// The instance constructor has no effect, because every member is static.
            /// </summary>
            public VisualSettingsGroup()
            {
            }
            #region Member

            /// <summary>
            /// Visual settings
            /// </summary>
            public static string GroupKey = "VISUALS";

            /// <summary>
            /// Show or hide descriptions if checkboxes are available
            /// </summary>
            public static string Checkboxes = "TE_CHECKBOXES";

            /// <summary>
            /// Show or hide descriptions if checkboxes are available
            /// </summary>
            public static TimeEntryCheckbox CheckboxesDefault = TimeEntryCheckbox.Billable | TimeEntryCheckbox.Pay | TimeEntryCheckbox.ShowInTrayWhileTracking;

            /// <summary>
            /// Show or hide descriptions if comment are available
            /// </summary>
            public static string ShowAccounting = "ACCOUNTING";

            /// <summary>
            /// Show or hide descriptions if checkboxes are available on default
            /// </summary>
            public static bool ShowAccountingDefault = false;

            /// <summary>
            /// Define if a description is mandatory for a task booking
            /// </summary>
            public static string DescriptionIsMandatory = "DESCRIPTION";

            /// <summary>
            /// Define if a description is mandatory for a task booking per default
            /// </summary>
            public static bool DescriptionIsMandatoryDefault = false;
            
            #endregion
        }
        
        #endregion

        #region Logging configuration

        /// <summary>
        /// Logging settings group. Its properties return constants, so they cannot be reassigned,
        /// unlike the field-based groups.
        /// </summary>
        public class LoggingSettings
        {
            #region Member

            /// <summary>
            /// The group for configurations of the logging settings
            /// </summary>
            public static string GroupKey { get { return "LOGGING_SETTINGS"; } }

            /// <summary>
            /// Sets whether a default break is prevented from starting automatically
            /// </summary>
            public static string PreventDefaultBreak { get { return "PREVENT_DEFAULT_BREAK"; } }

            /// <summary>
            /// A default break doesn't start automatically, if a booking is missing between 2 bookings per default
            /// </summary>
            public static bool PreventDefaultBreakDefault { get { return false; } }
            /// <summary>
            /// Sets if the project list should be sorted by alphabet
            /// </summary>
            public static string ProjectSorting { get { return "PROJECT_SORTING"; } }
            /// <summary>
            /// Integer sort mode for the project list. The meaning of 1 is defined wherever the
            /// value is read.
            /// </summary>
            public static int ProjectSortingDefault { get { return 1; } }
            #endregion
        }

        #endregion
    }
}
