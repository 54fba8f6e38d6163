/*
 * Carries a user's master data for reporting: identity, contact and address fields, bank and
 * health insurance details, organisational assignment, and per-user defaults for leave, overtime
 * and wage payment. It derives from ReportSalaryExportDto, so the wage-type codes and shift
 * windows travel with every user. ReportSummaryDto reaches an instance through YearlySummary.User
 * and exposes many of these properties as read-only pass-throughs, and ReportSalaryTimeDto embeds
 * one on each salary line. Every property is a plain DataMember auto-property with no validation.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    [Serializable]
    [DataContract]
    public class ReportUserDto : ReportSalaryExportDto, IReportUser
    {
        [DataMember]
        public string BankIdentifierCode { get; set; }

        [DataMember]
        public string BankingInstitut { get; set; }

        [DataMember]
        public string BirthName { get; set; }

        [DataMember]
        public DateTime? Birthday { get; set; }

        [DataMember]
        public string Birthplace { get; set; }

        /// <summary>
        /// Branch, department and team are each stored as a name and an id. Within this class the
        /// two are independent, so whoever changes one sets the other as well.
        /// </summary>
        [DataMember]
        public string Branch { get; set; }

        [DataMember]
        public Guid BranchId { get; set; }

        [DataMember]
        public DateTime? DateOfJoining { get; set; }

        [DataMember]
        public DateTime? DateOfLeaving { get; set; }

        /// <summary>
        /// Default leave in hours is nullable, while the AsDays counterparts are plain doubles that
        /// always hold a number.
        /// </summary>
        [DataMember]
        public double? DefaultAdditionalLeave { get; set; }

        [DataMember]
        public double DefaultAdditionalLeaveAsDays { get; set; }

        [DataMember]
        public double? DefaultAnnualLeave { get; set; }

        [DataMember]
        public double DefaultAnnualLeaveAsDays { get; set; }

        /// <summary>
        /// A non-nullable DateTime, so if it is never set it holds DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime DefaultBeginOfWork { get; set; }

        [DataMember]
        public double DefaultChargingJourneyTime { get; set; }

        /// <summary>
        /// Default country and region follow the same name-plus-id pairing. ReportSummaryDto does
        /// not read them and stores its own CountryId and RegionId.
        /// </summary>
        [DataMember]
        public string DefaultCountry { get; set; }

        [DataMember]
        public Guid DefaultCountryId { get; set; }

        /// <summary>
        /// These per-user defaults reach ReportSummaryDto in two ways: some are passed through
        /// unchanged, and others have stored monthly counterparts there, such as OvertimeCutMode
        /// and MaximumOvertime.
        /// </summary>
        [DataMember]
        public bool DefaultExceptionForMinusWorkingTimeAccount { get; set; }

        [DataMember]
        public bool DefaultIsPaidOvertimeCalculated { get; set; }

        [DataMember]
        public LeaveCalculation DefaultLeaveCalculation { get; set; }

        [DataMember]
        public LeaveCarryForward DefaultLeaveCarryForward { get; set; }

        [DataMember]
        public LeaveExpiration DefaultLeaveExpiration { get; set; }

        [DataMember]
        public double DefaultLeavePerDay { get; set; }

        [DataMember]
        public double DefaultLowerOvertimeLimit { get; set; }

        [DataMember]
        public double DefaultMaximumOvertime { get; set; }

        [DataMember]
        public OvertimeCutMode DefaultOvertimeCutMode { get; set; }

        [DataMember]
        public double DefaultOvertimeStartsAt { get; set; }

        [DataMember]
        public double? DefaultPaidTime { get; set; }

        /// <summary>
        /// The previous leave calculation and leave per day sit next to the current defaults, and
        /// no shown class reads them.
        /// </summary>
        [DataMember]
        public LeaveCalculation DefaultPreviousLeaveCalculation { get; set; }

        [DataMember]
        public double DefaultPreviousLeavePerDay { get; set; }

        [DataMember]
        public string DefaultRegion { get; set; }

        [DataMember]
        public Guid DefaultRegionId { get; set; }

        [DataMember]
        public double? DefaultRemainingLeave { get; set; }

        [DataMember]
        public double DefaultRemainingLeaveAsDays { get; set; }

        [DataMember]
        public WagePayment DefaultWagePayment { get; set; }

        [DataMember]
        public WorkContract DefaultWorkContract { get; set; }

        [DataMember]
        public string Department { get; set; }

        [DataMember]
        public Guid DepartmentId { get; set; }

        [DataMember]
        public string Email { get; set; }
        [DataMember]
        public DateTime? FirstEntry { get; set; }
        [DataMember]
        public string FurtherUserInformation { get; set; }

        /// <summary>
        /// A nullable bool, so it has three states: true, false and unset.
        /// </summary>
        [DataMember]
        public bool? HasAttendanceTimesApproval { get; set; }

        [DataMember]
        public bool HasOtherJobs { get; set; }

        [DataMember]
        public string HealthInsuranceId { get; set; }

        [DataMember]
        public string HealthInsuranceName { get; set; }

        [DataMember]
        public string HealthInsurancePolicyNumber { get; set; }

        [DataMember]
        public HealthInsuranceType HealthInsuranceType { get; set; }

        /// <summary>
        /// A plain double, so ReportSummaryDto.HourlyWage always yields a number.
        /// </summary>
        [DataMember]
        public double HourlyWage { get; set; }
        [DataMember]
        public string InsurancePolicyNumber { get; set; }

        [DataMember]
        public string InternationalBankAccountNumber { get; set; }

        /// <summary>
        /// The four wage payment basis defaults are independent booleans kept alongside
        /// DefaultWagePayment.
        /// </summary>
        [DataMember]
        public bool IsDefaultWagePaymentBasedOnFixedQuotaOfHours { get; set; }

        [DataMember]
        public bool IsDefaultWagePaymentBasedOnFixedQuotaOfHoursUntilLimit { get; set; }

        [DataMember]
        public bool IsDefaultWagePaymentBasedOnMaxQuotaOfHours { get; set; }

        [DataMember]
        public bool IsDefaultWagePaymentBasedOnWorkingTimeModel { get; set; }

        [DataMember]
        public bool IsEmployeeByDefault { get; set; }

        [DataMember]
        public bool IsFreelancerByDefault { get; set; }

        [DataMember]
        public bool IsMainJob { get; set; }

        [DataMember]
        public bool IsShiftworkerByDefault { get; set; }

        [DataMember]
        public bool IsUserInCoverage { get; set; }

        [DataMember]
        public bool IsWageworkerByDefault { get; set; }

        [DataMember]
        public string JobDescription { get; set; }

        /// <summary>
        /// FirstEntry, LastEntry and LockedUpTo are nullable. ReportSummaryDto does not read
        /// LockedUpTo and keeps its own Locked flag.
        /// </summary>
        [DataMember]
        public DateTime? LastEntry { get; set; }

        [DataMember]
        public DateTime? LastSyncTime { get; set; }

        /// <summary>
        /// ReportSummaryDto passes this value through unchanged.
        /// </summary>
        [DataMember]
        public LeaveSettting LeaveSettting { get; set; }
        [DataMember]
        public DateTime? LockedUpTo { get; set; }

        [DataMember]
        public string LogonName { get; set; }
        [DataMember]
        public string Nationality { get; set; }
        /// <summary>
        /// This is what ReportSummaryDto.PersonnelNumber returns; ReportSalaryTimeDto stores its
        /// own copy next to its User.
        /// </summary>
        [DataMember]
        public string PersonnelNumber { get; set; }

        [DataMember]
        public double PreviousOvertime { get; set; }

        [DataMember]
        public double PreviousSickdays { get; set; }

        [DataMember]
        public string PrivatePostalAddress { get; set; }

        [DataMember]
        public string RegisteredInCountry { get; set; }

        [DataMember]
        public UserRights Rights { get; set; }

        [DataMember]
        public double Salary { get; set; }
        [DataMember]
        public string SaveAsName { get; set; }
        [DataMember]
        public string Team { get; set; }

        [DataMember]
        public Guid TeamId { get; set; }
        [DataMember]
        public string TimeZone { get; set; }

        [DataMember]
        public UserAccountType UserAccountType { get; set; }

        /// <summary>
        /// Address and contact parts are separate strings; ReportSummaryDto passes through only
        /// PrivatePostalAddress, not these parts.
        /// </summary>
        [DataMember]
        public string UserAddressAddition { get; set; }

        [DataMember]
        public string UserCity { get; set; }

        [DataMember]
        public string UserCode { get; set; }

        [DataMember]
        public string UserCountry { get; set; }

        [DataMember]
        public string UserFaxNumber { get; set; }

        [DataMember]
        public string UserFirstName { get; set; }

        /// <summary>
        /// An enum, so if it is never set it takes the enum's zero value.
        /// </summary>
        [DataMember]
        public Gender UserGender { get; set; }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public string UserLastName { get; set; }

        [DataMember]
        public string UserMobileNumber { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string UserPhoneNumber { get; set; }

        [DataMember]
        public string UserPostcode { get; set; }

        [DataMember]
        public string UserPrefix { get; set; }

        [DataMember]
        public string UserRoomNumber { get; set; }

        [DataMember]
        public string UserStreet { get; set; }

        [DataMember]
        public string UserStreetNumber { get; set; }

        [DataMember]
        public string UserSuffix { get; set; }

        [DataMember]
        public string UserTitle { get; set; }
    }
}
