/*
 * Declares the user record the data layer works with: identity and login data, personal, banking
 * and health insurance details, and the default leave, overtime, work time and wage settings for
 * one user. It extends ICoreUser and adds its own Email member. Work schedules hang off it as
 * IWorkModel objects, each holding one IWorkday per weekday.
 */
using System;
using System.Collections.Generic;
using PrilaVia.Model.PublicHolidays;
using TellaLin.Dao.Enums;
using TellaLin.Enums.Users;

namespace TellaLin.Dao.Users
{
    /// <summary>
    /// Every member is read-write except SaveAsName, so implementers must supply a setter for each
    /// of the others.
    /// </summary>
    public interface IUser : TellaLin.Module.Infrastructure.DatabaseProvider.ICoreUser
    {
        Guid UserId { get; set; }
        string LogonName { get; set; }
        UserRights Rights { get; set; }
        bool DefaultIsOvertimeCut { get; set; }
        bool DefaultIsOvertimePaid { get; set; }
        DateTime DefaultBeginOfWork { get; set; }
        bool SelfEmployed { get; set; }
        bool IsRelatedToEmployer { get; set; }
        bool IsFreedFromPensionInsurance { get; set; }
        /// <summary>
        /// Employed has only a getter, like SaveAsName and TimeZoneInfo, so its value always comes
        /// from the implementing class.
        /// </summary>
        bool Employed { get; }
        double PreviousOvertime { get; set; }
        double PreviousSickdays { get; set; }

        string UserName { get; set; }
        /// <summary>
        /// Read-only, unlike UserName, so callers cannot assign it; the implementing class decides
        /// its value.
        /// </summary>
        string SaveAsName { get; }
    
        double DefaultChargingJourneyTime { get; set; }
        Guid DefaultDistrictId { get; set; }

        Guid DefaultCountryId { get; set; }

        int DefaultAnnualVacation { get; set; }
        double DefaultMaximumOvertime { get; set; }

        double DefaultRemainingLeaveAsDays { get; set; }

        String Md5PassHash { get; set; }
        /// <summary>
        /// TimeZoneInfo has only a getter, so this string is the member callers set to change the
        /// time zone; the interface does not say how the two are linked.
        /// </summary>
        string TimeZone { get; set; }
        /// <summary>
        /// Both this object and WatcherSettingsId are settable, and nothing here keeps them in
        /// step, so code that replaces one may also need to update the other.
        /// </summary>
        TellaLin.Dao.Settings.INorneRexSettings WatcherSettings { get; set; }
        IWorkModel DefaultWorkModel { get; set; }
        String AddressAddition { get; set; }
        string BankIdentifierCode { get; set; }
        String BankingInstitut { get; set; }
        String BirthName { get; set; }
        /// <summary>
        /// Birthday, DateOfJoining and DateOfLeaving are nullable so a user can have no value for
        /// them, unlike DefaultBeginOfWork and LastSyncTime, which always hold a date.
        /// </summary>
        DateTime? Birthday { get; set; }
        String Birthplace { get; set; }
        String City { get; set; }
        string Country { get; set; }
        DateTime? DateOfJoining { get; set; }
        DateTime? DateOfLeaving { get; set; }
        /// <summary>
        /// Several leave values come in pairs: a nullable double beside a non-nullable AsDays
        /// double, so null can only be stored in the first of each pair.
        /// </summary>
        double? DefaultAdditionalLeave { get; set; }
        double DefaultAdditionalLeaveAsDays { get; set; }
        double? DefaultAnnualLeave { get; set; }
        double DefaultAnnualLeaveAsDays { get; set; }
        bool DefaultExceptionForMinusWorkingTimeAccount { get; set; }
        bool DefaultIsPaidOvertimeCalculated { get; set; }
        LeaveCalculation DefaultLeaveCalculation { get; set; }
        LeaveCarryForward DefaultLeaveCarryForward { get; set; }
        LeaveExpiration DefaultLeaveExpiration { get; set; }
        double DefaultLeavePerDay { get; set; }
        double DefaultLowerOvertimeLimit { get; set; }
        OvertimeCutMode DefaultOvertimeCutMode { get; set; }
        double DefaultOvertimeStartsAt { get; set; }
        double? DefaultPaidTime { get; set; }
        LeaveCalculation DefaultPreviousLeaveCalculation { get; set; }
        double DefaultPreviousLeavePerDay { get; set; }
        double? DefaultRemainingLeave { get; set; }
        WagePayment DefaultWagePayment { get; set; }
        String FaxNumber { get; set; }
        String FirstName { get; set; }
        String FurtherUserInformation { get; set; }
        Gender Gender { get; set; }
        bool? HasAttendanceTimesApproval { get; set; }
        bool HasOtherJobs { get; set; }
        string HealthInsuranceId { get; set; }
        string HealthInsuranceName { get; set; }
        string HealthInsurancePolicyNumber { get; set; }
        HealthInsuranceType HealthInsuranceType { get; set; }
        double HourlyWage { get; set; }
        String InsurancePolicyNumber { get; set; }
        string InternationalBankAccountNumber { get; set; }
        bool IsMainJob { get; set; }
        String JobDescription { get; set; }
        String LastName { get; set; }
        DateTime LastSyncTime { get; set; }
        LeaveSettting LeaveSettting { get; set; }
        String MobileNumber { get; set; }
        String Nationality { get; set; }
        string OAuth2Provider { get; set; }
        string OAuth2UserId { get; set; }
        string PasswordSalt { get; set; }
        string PersonnelNumber { get; set; }
        String PhoneNumber { get; set; }
        String Postcode { get; set; }
        String Prefix { get; set; }
        String PrivatePostalAddress { get; set; }
        string RegisteredInCountry { get; set; }
        String RoomNumber { get; set; }
        double Salary { get; set; }
        string Sha256PassHash { get; set; }
        String Street { get; set; }
        String StreetNumber { get; set; }
        String Suffix { get; set; }
        TimeZoneInfo TimeZoneInfo { get; }
        String Title { get; set; }
        UserAccountType UserAccountType { get; set; }
        Guid WatcherSettingsId { get; set; }
        WorkContract WorkContract { get; set; }
        /// <summary>
        /// The setter takes a List, which is mutable, so callers can add or remove work models on
        /// the returned list without ever calling the setter.
        /// </summary>
        List<IWorkModel> WorkModels { get; set; }
        /// <summary>
        /// The new modifier hides the Email member inherited from ICoreUser. Calls through an
        /// ICoreUser reference reach the base member and calls through IUser reach this one. A
        /// class can serve both with one public property only if the two signatures match.
        /// </summary>
        new string Email { get; set; }

    }
}
