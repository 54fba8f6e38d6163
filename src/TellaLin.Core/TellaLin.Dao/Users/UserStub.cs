/*
 * Serializable user record implementing IUser over AuditEntityStub. It carries many settable
 * profile, payroll, leave and overtime defaults plus a few static helpers. UserId is an alias for
 * the inherited Id. SaveAsName, ToAuditString and the TimeZoneInfo property are computed on each
 * read from UserName, LogonName and TimeZone. The time-zone helpers fall back to the local zone
 * when the id is empty or not found, and SplitUserName turns one display string into a first and a
 * last name.
 */
using System;
using System.Collections.Generic;
using PrilaVia.Model.PublicHolidays;
using TellaLin.Enums.Users;
using PrilaVia.Utils;
using TellaLin.Dao.Core;
using TellaLin.Dao.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Users
{
    [Serializable]
    public class UserStub : AuditEntityStub, IUser
    {
        /// <summary>
        /// Reads and writes Id itself, so UserId and Id never differ and assigning either changes
        /// both.
        /// </summary>
        public Guid UserId { get => Id; set => Id = value; }
        public string LogonName { get; set; }
        public UserRights Rights { get; set; }
        public bool DefaultIsOvertimeCut { get; set; }
        public bool DefaultIsOvertimePaid { get; set; }
        public DateTime DefaultBeginOfWork { get; set; }
        public bool SelfEmployed { get; set; }
        public bool Employed { get; set; }
        public double PreviousOvertime { get; set; }
        public double PreviousSickdays { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// Recomputed on every read, so it follows later changes to UserName or LogonName.
        /// </summary>
        public string SaveAsName => GetSaveAsName(UserName, LogonName);
        public double DefaultChargingJourneyTime { get; set; }
        public Guid DefaultDistrictId { get; set; }
        public Guid DefaultCountryId { get; set; }
        public int DefaultAnnualVacation { get; set; }
        public double DefaultMaximumOvertime { get; set; }
        public double DefaultRemainingLeaveAsDays { get; set; }
        public String Md5PassHash { get; set; }
        public string TimeZone { get; set; }
        /// <summary>
        /// WatcherSettings and WatcherSettingsId are separate properties, and nothing here keeps
        /// them in step.
        /// </summary>
        public TellaLin.Dao.Settings.INorneRexSettings WatcherSettings { get; set; }
        public IWorkModel DefaultWorkModel { get; set; }
        public string Email { get; set; }
        public string UserCode { get; set; }

        /// <summary>
        /// Prefers UserName. When it is null or empty, LogonName is returned as is, which may
        /// itself be null or empty.
        /// </summary>
        public string ToAuditString() => !String.IsNullOrEmpty(UserName) ? UserName : LogonName;

        /// <summary>
        /// "UserName (LogonName)", or the logon name alone when there is no user name.
        /// </summary>
        public static string GetSaveAsName(string userName, string logonName) => TypeHelper.SaveAsName(userName, logonName);

        /// <summary>
        /// The time zone of the given id; the local one for an empty or unknown id.
        /// </summary>
        public static TimeZoneInfo GetTimeZoneInfo(string timeZone)
        {
            // A null or empty id skips the lookup entirely, so missing settings raise no
            // exception.
            if (String.IsNullOrEmpty(timeZone))
                return TimeZoneInfo.Local;
            try
            {
                // Only TimeZoneNotFoundException falls back to the local zone; any other exception
                // from FindSystemTimeZoneById reaches the caller.
                return TimeZoneInfo.FindSystemTimeZoneById(timeZone);
            }
            catch (TimeZoneNotFoundException)
            {
                return TimeZoneInfo.Local;
            }
        }

        /// <summary>
        /// A null user yields a null id through the null-conditional access, which resolves to the
        /// local zone.
        /// </summary>
        public static TimeZoneInfo GetTimeZoneInfo(IUser user) => GetTimeZoneInfo(user?.TimeZone);

        /// <summary>
        /// The given local time (now when null) in the user's time zone.
        /// </summary>
        public static DateTime GetCurrentUserTime(IUser user, DateTime? time = null) =>
            (time ?? TimeHelper.Now()).ConvertToTargetTimeZone(GetTimeZoneInfo(user));

        /// <summary>
        /// "Last, First" or "First Last"; a single word is the last name.
        /// </summary>
        public static void SplitUserName(string userName, out string firstName, out string lastName)
        {
            // Null becomes an empty string and outer spaces are dropped, so null or blank input
            // yields two empty names.
            userName = (userName ?? String.Empty).Trim();
            // The first comma decides the split and takes precedence over spaces. "Gamma, Alpha
            // Beta" gives last name "Gamma" and first name "Alpha Beta", while "Gamma, Alpha,
            // Beta" gives first name "Alpha, Beta".
            var comma = userName.IndexOf(',');
            // The last space is used, so every word before it forms the first name: "Alpha Beta
            // Gamma" gives first name "Alpha Beta" and last name "Gamma".
            var space = userName.LastIndexOf(' ');
            if (comma >= 0)
            {
                lastName = userName.Substring(0, comma).Trim();
                firstName = userName.Substring(comma + 1).Trim();
            }
            else if (space >= 0)
            {
                firstName = userName.Substring(0, space).Trim();
                // Left untrimmed because the input is already trimmed and the text after the last
                // space contains no space character.
                lastName = userName.Substring(space + 1);
            }
            else
            {
                // The first name is an empty string, never null.
                firstName = String.Empty;
                lastName = userName;
            }
        }
        public String AddressAddition { get; set; }
        public string BankIdentifierCode { get; set; }
        public String BankingInstitut { get; set; }
        public String BirthName { get; set; }
        public DateTime? Birthday { get; set; }
        public String Birthplace { get; set; }
        public String City { get; set; }
        public string Country { get; set; }
        public DateTime? DateOfJoining { get; set; }
        public DateTime? DateOfLeaving { get; set; }
        public double? DefaultAdditionalLeave { get; set; }
        public double DefaultAdditionalLeaveAsDays { get; set; }
        public double? DefaultAnnualLeave { get; set; }
        public double DefaultAnnualLeaveAsDays { get; set; }
        public bool DefaultExceptionForMinusWorkingTimeAccount { get; set; }
        public bool DefaultIsPaidOvertimeCalculated { get; set; }
        public LeaveCalculation DefaultLeaveCalculation { get; set; }
        public LeaveCarryForward DefaultLeaveCarryForward { get; set; }
        public LeaveExpiration DefaultLeaveExpiration { get; set; }
        public double DefaultLeavePerDay { get; set; }
        public double DefaultLowerOvertimeLimit { get; set; }
        public OvertimeCutMode DefaultOvertimeCutMode { get; set; }
        public double DefaultOvertimeStartsAt { get; set; }
        public double? DefaultPaidTime { get; set; }
        public LeaveCalculation DefaultPreviousLeaveCalculation { get; set; }
        public double DefaultPreviousLeavePerDay { get; set; }
        public double? DefaultRemainingLeave { get; set; }
        public WagePayment DefaultWagePayment { get; set; }
        public String FaxNumber { get; set; }
        public String FirstName { get; set; }
        public String FurtherUserInformation { get; set; }
        public Gender Gender { get; set; }
        public bool? HasAttendanceTimesApproval { get; set; }
        public bool HasOtherJobs { get; set; }
        public string HealthInsuranceId { get; set; }
        public string HealthInsuranceName { get; set; }
        public string HealthInsurancePolicyNumber { get; set; }
        public HealthInsuranceType HealthInsuranceType { get; set; }
        public double HourlyWage { get; set; }
        public String InsurancePolicyNumber { get; set; }
        public string InternationalBankAccountNumber { get; set; }
        public bool IsMainJob { get; set; }
        public bool IsRelatedToEmployer { get; set; }
        public bool IsFreedFromPensionInsurance { get; set; }
        public String JobDescription { get; set; }
        public String LastName { get; set; }
        public DateTime LastSyncTime { get; set; }
        public LeaveSettting LeaveSettting { get; set; }
        public String MobileNumber { get; set; }
        public String Nationality { get; set; }
        public string OAuth2Provider { get; set; }
        public string OAuth2UserId { get; set; }
        public string PasswordSalt { get; set; }
        public string PersonnelNumber { get; set; }
        public String PhoneNumber { get; set; }
        public String Postcode { get; set; }
        public String Prefix { get; set; }
        public String PrivatePostalAddress { get; set; }
        public string RegisteredInCountry { get; set; }
        public String RoomNumber { get; set; }
        public double Salary { get; set; }
        public string Sha256PassHash { get; set; }
        public String Street { get; set; }
        public String StreetNumber { get; set; }
        public String Suffix { get; set; }
        public String Title { get; set; }
        public UserAccountType UserAccountType { get; set; }
        public Guid WatcherSettingsId { get; set; }
        public WorkContract WorkContract { get; set; }
        /// <summary>
        /// WorkModels and DefaultWorkModel are stored separately, and nothing here ties the default
        /// to the list.
        /// </summary>
        public List<IWorkModel> WorkModels { get; set; }
        /// <summary>
        /// Resolved afresh on each read through GetTimeZoneInfo(this), so it follows TimeZone
        /// changes but repeats the system lookup every time.
        /// </summary>
        public TimeZoneInfo TimeZoneInfo => GetTimeZoneInfo(this);
    }
}
