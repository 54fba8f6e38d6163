/*
 * Combines a user, an attendance record, a time entry and a daily summary into one object that
 * implements many report interfaces at once, so report code can read columns from all four through
 * a single row. Each getter forwards to exactly one of the four sources. User and personal data
 * come from the user, logon state from the attendance record, and per-entry, project, task and
 * customer values from the time entry. Summary, yearly, workday, work-model and salary-export
 * values come from the daily summary. When a value belongs to an interface that the source's
 * declared type lacks, the getter casts the source to that interface on each read. Construction
 * must come first; after that the getters can be read in any order and any number of times,
 * because none of them assigns a field.
 */
using System;
using System.Collections.Generic;
using TellaLin.Core.Services.CustomFieldService;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Enums.Reporting;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;
using TellaLin.Enums.Projects;
using TellaLin.UIDataModel.Reports;

namespace TellaLin.UIDataModel.Reports
{

    /// <summary>
    /// Read-only facade over four source objects: a user, an attendance record, a time entry and a
    /// daily summary. Each property reads from its source at call time, so a later change in a
    /// source shows up here. Nothing is cached or copied. The class is marked [Serializable], so
    /// binary serialization also walks the four backing fields. Their runtime types must then be
    /// serializable as well.
    /// </summary>
    [Serializable]
    public class ReportAttendance : ReportEntity, IReportAttendance, IReportTimeEntry, IReportUser, IReportSalaryExport, IReportEntity, ICustomFields, IReportProjectUser, IReportProject, IReportCustomer, IReportTask, IReportWorkday, IReportDailySummary, IReportSummary, IReportYearlySummary, IReportWorkModel

    {
        /// <summary>
        /// These four backing fields are the only state. They are set once in the constructor and
        /// never reassigned.
        /// </summary>
        private IReportAttendance Attendance { get; }
        /// <summary>
        /// Each per-entry column comes from this object, including the nested Project, ProjectUser,
        /// Task and Customer DTOs taken from its own members.
        /// </summary>
        private IReportTimeEntry TimeEntry { get; }
        /// <summary>
        /// Besides its own members, this object is read through casts to IReportSummary,
        /// IReportYearlySummary, IReportWorkday, IReportWorkModel and IReportSalaryExport, so one
        /// instance serves five interface views.
        /// </summary>
        private IReportDailySummary DailySummary { get; }
        /// <summary>
        /// Read by the IUser region, by Id through a cast to IReportEntity, and by the
        /// health-insurance and address getters at the end of the class.
        /// </summary>
        private IReportUser User { get; }

        /// <summary>
        /// No argument is null-checked. A null source shows up only later, as a
        /// NullReferenceException from the first property that reads it. Many getters also cast a
        /// source to a second report interface, such as IReportSalaryExport or IReportProject. The
        /// runtime objects passed in must implement those interfaces too, or the getter throws
        /// InvalidCastException.
        /// </summary>
        public ReportAttendance(IReportUser user,
            IReportAttendance attendance,
            IReportTimeEntry timeEntry,
            IReportDailySummary dailySummary)
        {
            // The attendance source is read only by the IAttendance region and by
            // LogoffOfCurrentEntry and LogonOfNextEntry at the end of the class.
            this.Attendance = attendance;
            // The time entry is read both through its declared interface and through casts to
            // IReportProjectUser, IReportCustomer, IReportProject, IReportTask and
            // IReportDailySummary.
            this.TimeEntry = timeEntry;
            this.DailySummary = dailySummary;
            // Unlike the other three assignments, this one leaves out "this.". Both forms set the
            // same private property.
            User = user;
        }
        #region IAttendance
        /// <summary>
        /// Attendance fields come only from the attendance source. They keep that record's own Date
        /// and do not use the time entry's or the summary's dates.
        /// </summary>
        public DateTime Date
        {
            // Date, AttendanceState and SpecialInformation need no cast, because the field is
            // already typed as IReportAttendance; only a null attendance source makes them throw.
            get { return this.Attendance.Date; }
        }

        public AttendanceState AttendanceState
        {
            get { return this.Attendance.AttendanceState; }
        }

        /// <summary>
        /// LastLogOn and LastLogOff stay nullable and pass a null from the attendance record
        /// through unchanged. The public LogoffTime further down instead turns a missing value into
        /// default(DateTime).
        /// </summary>
        public DateTime? LastLogOn
        {
            get { return this.Attendance.LastLogOn; }
        }

        public DateTime? LastLogOff
        {
            get { return this.Attendance.LastLogOff; }
        }

        public string SpecialInformation
        {
            get { return this.Attendance.SpecialInformation; }
        }

        #endregion

        #region IEntity
        /// <summary>
        /// The row identity is the user's Id, not the time entry's or the attendance record's. Rows
        /// for the same user on different days therefore share one Id. Code that keys on Id must
        /// allow duplicates, or it should use TimeEntryId or SummaryId instead.
        /// </summary>
        public override Guid Id
        {
            // The cast to IReportEntity picks that interface's Id. IReportUser may also expose an
            // Id, and this cast makes the choice explicit.
            get { return ((IReportEntity)this.User).Id; }
        }
        #endregion 

        #region ISalaryExport
        public double? NightShiftStartTime
        {
            // All salary-export values are read from the daily summary, not from the user. The
            // summary object must also implement IReportSalaryExport, or every getter in this
            // region throws InvalidCastException.
            get { return ((IReportSalaryExport)this.DailySummary).NightShiftStartTime; }
        }

        /// <summary>
        /// NightShiftEndTime1 and NightShiftEndTime2 are passed through on their own. This class
        /// neither combines them nor checks them against NightShiftStartTime.
        /// </summary>
        public double? NightShiftEndTime1
        {
            get { return ((IReportSalaryExport)this.DailySummary).NightShiftEndTime1; }
        }

        public double? NightShiftEndTime2
        {
            get { return ((IReportSalaryExport)this.DailySummary).NightShiftEndTime2; }
        }

        public double? SaturdaySplitTime
        {
            get { return ((IReportSalaryExport)this.DailySummary).SaturdaySplitTime; }
        }

        /// <summary>
        /// The type numbers from here on are strings passed through unchanged, so a null or empty
        /// value reaches the caller as it is, with no default filled in.
        /// </summary>
        public string FixedSalaryTypeNo
        {
            get { return ((IReportSalaryExport)this.DailySummary).FixedSalaryTypeNo; }
        }

        public string TemporaryHourlyWageTypeNo
        {
            get { return ((IReportSalaryExport)this.DailySummary).TemporaryHourlyWageTypeNo; }
        }

        public string HourlyWageTypeNo
        {
            get { return ((IReportSalaryExport)this.DailySummary).HourlyWageTypeNo; }
        }

        public string SicknessTypeNo
        {
            get { return ((IReportSalaryExport)this.DailySummary).SicknessTypeNo; }
        }

        public string SicknessNotPaidTypeNo
        {
            get { return ((IReportSalaryExport)this.DailySummary).SicknessNotPaidTypeNo; }
        }

        public string LeaveTypeNo
        {
            get { return ((IReportSalaryExport)this.DailySummary).LeaveTypeNo; }
        }

        public string SpecialLeaveTypeNo
        {
            get { return ((IReportSalaryExport)this.DailySummary).SpecialLeaveTypeNo; }
        }

        public string PaidOvertimeTypeNo
        {
            get { return ((IReportSalaryExport)this.DailySummary).PaidOvertimeTypeNo; }
        }

        public string PaidOfficialBankHolidayTypeNo
        {
            get { return ((IReportSalaryExport)this.DailySummary).PaidOfficialBankHolidayTypeNo; }
        }

        public string OfficialBankHolidayTypeNo
        {
            get { return ((IReportSalaryExport)this.DailySummary).OfficialBankHolidayTypeNo; }
        }

        public string SaturdayWorkAmTypeNo
        {
            get { return ((IReportSalaryExport)this.DailySummary).SaturdayWorkAmTypeNo; }
        }

        public string SaturdayWorkPmTypeNo
        {
            get { return ((IReportSalaryExport)this.DailySummary).SaturdayWorkPmTypeNo; }
        }

        public string SundayWorkTypeNo
        {
            get { return ((IReportSalaryExport)this.DailySummary).SundayWorkTypeNo; }
        }

        public string NightShiftTypeNo
        {
            get { return ((IReportSalaryExport)this.DailySummary).NightShiftTypeNo; }
        }

        public string NightShiftCoreTypeNo
        {
            get { return ((IReportSalaryExport)this.DailySummary).NightShiftCoreTypeNo; }
        }

        public string OvertimeTypeNo
        {
            get { return ((IReportSalaryExport)this.DailySummary).OvertimeTypeNo; }
        }

        public string OnCallServiceTypeNo
        {
            get { return ((IReportSalaryExport)this.DailySummary).OnCallServiceTypeNo; }
        }

        public string ShortTimeWorkTypeNo
        {
            get { return ((IReportSalaryExport)this.DailySummary).ShortTimeWorkTypeNo; }
        }

        /// <summary>
        /// The four Statistic type numbers take the same route as the wage type numbers: one cast
        /// of the daily summary per read, with no result shared between getters.
        /// </summary>
        public string StatisticLeaveAsDaysTypeNo
        {
            get { return ((IReportSalaryExport)this.DailySummary).StatisticLeaveAsDaysTypeNo; }
        }

        public string StatisticSickAsDaysTypeNo
        {
            get { return ((IReportSalaryExport)this.DailySummary).StatisticSickAsDaysTypeNo; }
        }

        public string StatisticRemainingLeaveAsDaysTypeNo
        {
            get { return ((IReportSalaryExport)this.DailySummary).StatisticRemainingLeaveAsDaysTypeNo; }
        }

        public string StatisticWorkAccountTypeNo
        {
            get { return ((IReportSalaryExport)this.DailySummary).StatisticWorkAccountTypeNo; }
        }
        #endregion

        #region IUser
        /// <summary>
        /// Everything in this region reads from the user source. It is separate from the user that
        /// the time entry and the summaries carry; see the explicit User implementations further
        /// down.
        /// </summary>
        public Guid UserId
        {
            // This class does not make UserId and Id agree. UserId is read from IReportUser, while
            // Id is read from the same user object through IReportEntity.
            get { return this.User.UserId; }
        }

        public string LogonName
        {
            get { return this.User.LogonName; }
        }

        public string UserName
        {
            get { return this.User.UserName; }
        }

        /// <summary>
        /// Reads User without "this." but still uses the same private property as its neighbours.
        /// </summary>
        public string PersonnelNumber
        {
            get { return User.PersonnelNumber; }
        }

        /// <summary>
        /// Default-prefixed values come from the user. Their unprefixed counterparts, such as
        /// OvertimeStartsAt, MaximumOvertime, OvertimeCutMode and WagePayment, come from the daily
        /// summary through IReportSummary, and nothing here reconciles the two.
        /// </summary>
        public Double DefaultOvertimeStartsAt
        {
            get { return User.DefaultOvertimeStartsAt; }
        }


        public bool DefaultExceptionForMinusWorkingTimeAccount
        {
            get { return this.User.DefaultExceptionForMinusWorkingTimeAccount; }
        }

        /// <summary>
        /// LeaveCarryForward and LeaveExpiration without the Default prefix are read from the daily
        /// summary cast to IReportYearlySummary, not from the user.
        /// </summary>
        public LeaveCarryForward DefaultLeaveCarryForward
        {
            get { return this.User.DefaultLeaveCarryForward; }
        }

        public LeaveExpiration DefaultLeaveExpiration
        {
            get { return this.User.DefaultLeaveExpiration; }
        }

        public UserRights Rights
        {
            get { return this.User.Rights; }
        }


        public OvertimeCutMode DefaultOvertimeCutMode
        {
            get { return this.User.DefaultOvertimeCutMode; }
        }

        public bool DefaultIsPaidOvertimeCalculated
        {
            get { return this.User.DefaultIsPaidOvertimeCalculated; }
        }

        public DateTime DefaultBeginOfWork
        {
            get { return this.User.DefaultBeginOfWork; }
        }

        /// <summary>
        /// PreviousOvertime comes from the user, while PreviousMonthOvertime comes from the daily
        /// summary. They are separate reads with no link in this class.
        /// </summary>
        public double PreviousOvertime
        {
            get { return this.User.PreviousOvertime; }
        }


        public double PreviousSickdays
        {
            get { return this.User.PreviousSickdays; }
        }

        public string SaveAsName
        {
            get { return this.User.SaveAsName; }
        }

        public double DefaultChargingJourneyTime
        {
            get { return this.User.DefaultChargingJourneyTime; }
        }

        public Guid DefaultRegionId
        {
            get { return this.User.DefaultRegionId; }
        }

        public string DefaultRegion
        {
            get { return this.User.DefaultRegion; }
        }

        public Guid DefaultCountryId
        {
            get { return this.User.DefaultCountryId; }
        }

        public string DefaultCountry
        {
            get { return this.User.DefaultCountry; }
        }

        /// <summary>
        /// The day count and the nullable DefaultAnnualLeave are both passed through, and neither
        /// is derived from the other. AnnualLeave and AnnualLeaveAsDays further down come from the
        /// daily summary instead.
        /// </summary>
        public double DefaultAnnualLeaveAsDays
        {
            get { return this.User.DefaultAnnualLeaveAsDays; }
        }

        public double? DefaultAnnualLeave
        {
            get { return this.User.DefaultAnnualLeave; }
        }

        public LeaveCalculation DefaultLeaveCalculation
        {
            get { return this.User.DefaultLeaveCalculation; }
        }

        public LeaveCalculation DefaultPreviousLeaveCalculation
        {
            get { return this.User.DefaultPreviousLeaveCalculation; }
        }

        public double DefaultLeavePerDay
        {
            get { return this.User.DefaultLeavePerDay; }
        }

        public double? DefaultPaidTime
        {
            get { return this.User.DefaultPaidTime; }
        }

        public WagePayment DefaultWagePayment
        {
            get { return this.User.DefaultWagePayment; }
        }

        public double DefaultLowerOvertimeLimit
        {
            get { return this.User.DefaultLowerOvertimeLimit; }
        }

        public bool IsDefaultWagePaymentBasedOnWorkingTimeModel
        {
            get { return this.User.IsDefaultWagePaymentBasedOnWorkingTimeModel; }
        }

        public bool IsDefaultWagePaymentBasedOnFixedQuotaOfHours
        {
            get { return this.User.IsDefaultWagePaymentBasedOnFixedQuotaOfHours; }
        }

        public bool IsDefaultWagePaymentBasedOnMaxQuotaOfHours
        {
            get { return this.User.IsDefaultWagePaymentBasedOnMaxQuotaOfHours; }
        }

        public bool IsDefaultWagePaymentBasedOnFixedQuotaOfHoursUntilLimit
        {
            get { return this.User.IsDefaultWagePaymentBasedOnFixedQuotaOfHoursUntilLimit; }
        }

        public double DefaultMaximumOvertime
        {
            get { return this.User.DefaultMaximumOvertime; }
        }

        public LeaveSettting LeaveSettting
        {
            get { return this.User.LeaveSettting; }
        }

        public double DefaultRemainingLeaveAsDays
        {
            get { return this.User.DefaultRemainingLeaveAsDays; }
        }

        public double DefaultAdditionalLeaveAsDays
        {
            get { return this.User.DefaultAdditionalLeaveAsDays; }
        }

        public DateTime? LastSyncTime
        {
            get { return this.User.LastSyncTime; }
        }

        public UserAccountType UserAccountType
        {
            get { return this.User.UserAccountType; }
        }


        public string Email
        {
            get { return this.User.Email; }
        }

        public bool IsUserInCoverage
        {
            get { return this.User.IsUserInCoverage; }
        }

        public string TimeZone
        {
            get { return this.User.TimeZone; }
        }

        public string BirthName
        {
            get { return this.User.BirthName; }
        }

        /// <summary>
        /// The personal and banking details from here to BankIdentifierCode are strings passed
        /// through unchanged. This class does no formatting or validation of them.
        /// </summary>
        public string PrivatePostalAddress
        {
            get { return this.User.PrivatePostalAddress; }
        }

        public DateTime? Birthday
        {
            get { return this.User.Birthday; }
        }

        public string Birthplace
        {
            get { return this.User.Birthplace; }
        }

        public string Nationality
        {
            get { return this.User.Nationality; }
        }

        public string InsurancePolicyNumber
        {
            get { return this.User.InsurancePolicyNumber; }
        }

        public bool IsMainJob
        {
            get { return this.User.IsMainJob; }
        }

        public bool HasOtherJobs
        {
            get { return this.User.HasOtherJobs; }
        }

        public string JobDescription
        {
            get { return this.User.JobDescription; }
        }

        public string BankingInstitut
        {
            get { return this.User.BankingInstitut; }
        }

        public string InternationalBankAccountNumber
        {
            get { return this.User.InternationalBankAccountNumber; }
        }

        public string BankIdentifierCode
        {
            get { return this.User.BankIdentifierCode; }
        }

        /// <summary>
        /// HourlyWage and Salary are the user's own figures. PricePerHour, CalculatedPricePerHour,
        /// UserPricePerHour and ProjectPricePerHour are separate values from the time entry.
        /// </summary>
        public double HourlyWage
        {
            get { return this.User.HourlyWage; }
        }

        public double Salary
        {
            get { return this.User.Salary; }
        }

        public WorkContract DefaultWorkContract
        {
            get { return this.User.DefaultWorkContract; }
        }

        /// <summary>
        /// These four flags are read separately from the user. This class does not derive them from
        /// DefaultWorkContract or keep them in step with it. IsEmployee and the related flags
        /// without ByDefault come from the daily summary.
        /// </summary>
        public bool IsEmployeeByDefault
        {
            get { return this.User.IsEmployeeByDefault; }
        }

        public bool IsFreelancerByDefault
        {
            get { return this.User.IsFreelancerByDefault; }
        }

        public bool IsWageworkerByDefault
        {
            get { return this.User.IsWageworkerByDefault; }
        }

        public bool IsShiftworkerByDefault
        {
            get { return this.User.IsShiftworkerByDefault; }
        }

        public double? DefaultAdditionalLeave
        {
            get { return this.User.DefaultAdditionalLeave; }
        }

        public double? DefaultRemainingLeave
        {
            get { return this.User.DefaultRemainingLeave; }
        }

        public double DefaultPreviousLeavePerDay
        {
            get { return this.User.DefaultPreviousLeavePerDay; }
        }

        /// <summary>
        /// Both dates are nullable and passed through. No check against Date, BookingDate or the
        /// time entry's logon time is made here.
        /// </summary>
        public DateTime? DateOfJoining
        {
            get { return this.User.DateOfJoining; }
        }

        public DateTime? DateOfLeaving
        {
            get { return this.User.DateOfLeaving; }
        }

        public string Team
        {
            get { return this.User.Team; }
        }

        public string Department
        {
            get { return this.User.Department; }
        }

        public string Branch
        {
            get { return this.User.Branch; }
        }

        public string UserCode
        {
            get { return this.User.UserCode; }
        }

        /// <summary>
        /// The ids here and the names above are separate reads, and this class does not resolve a
        /// name from an id.
        /// </summary>
        public Guid TeamId
        {
            get { return this.User.TeamId; }
        }

        public Guid DepartmentId
        {
            get { return this.User.DepartmentId; }
        }

        public Guid BranchId
        {
            get { return this.User.BranchId; }
        }

        public string FurtherUserInformation
        {
            get { return this.User.FurtherUserInformation; }
        }

        public DateTime? FirstEntry
        {
            get { return this.User.FirstEntry; }
        }

        public DateTime? LastEntry
        {
            get { return this.User.LastEntry; }
        }

        /// <summary>
        /// LockedUpTo comes from the user, while Locked further down comes from the daily summary
        /// through IReportSummary. This class does not compare Date with LockedUpTo.
        /// </summary>
        public DateTime? LockedUpTo
        {
            get { return this.User.LockedUpTo; }
        }
        #endregion
        #region IReportProjecttime
        /// <summary>
        /// Project-user values come from the time entry. It must also implement IReportProjectUser,
        /// or these getters throw InvalidCastException.
        /// </summary>
        public Guid UserProjectId
        {
            get { return ((IReportProjectUser)this.TimeEntry).UserProjectId; }
        }

        /// <summary>
        /// UserProjectId and ProjectUserId are two distinct members of IReportProjectUser, each
        /// read directly. Neither is derived from UserId or ProjectId here.
        /// </summary>
        public Guid ProjectUserId
        {
            get { return ((IReportProjectUser)this.TimeEntry).ProjectUserId; }
        }

        public bool? IsAllowedToUseProject
        {
            get { return ((IReportProjectUser)this.TimeEntry).IsAllowedToUseProject; }
        }

        /// <summary>
        /// Nullable per-user values such as UserPricePerHour and UserChargingJourneyTime are passed
        /// through as they are. This class does not fall back to ProjectPricePerHour or
        /// DefaultChargingJourneyTime when they are null.
        /// </summary>
        public double? UserPricePerHour
        {
            get { return ((IReportProjectUser)this.TimeEntry).UserPricePerHour; }
        }

        public double? UserMaxWorkingTime
        {
            get { return ((IReportProjectUser)this.TimeEntry).UserMaxWorkingTime; }
        }

        /// <summary>
        /// UserCustomerId, ProjectCustomerId and CustomerId are three separate reads of the time
        /// entry through three interfaces, and nothing here checks that they match.
        /// </summary>
        public Guid? UserCustomerId
        {
            get { return ((IReportProjectUser)this.TimeEntry).UserCustomerId; }
        }

        public double? UserChargingJourneyTime
        {
            get { return ((IReportProjectUser)this.TimeEntry).UserChargingJourneyTime; }
        }
        #endregion

        #region IReportCustomer

        /// <summary>
        /// Customer values also come from the time entry. It must implement IReportCustomer.
        /// </summary>
        public Guid CustomerId
        {
            get { return ((IReportCustomer)this.TimeEntry).CustomerId; }
        }

        public string CustomerName
        {
            get { return ((IReportCustomer)this.TimeEntry).CustomerName; }
        }

        public string CustomerRefNr
        {
            get { return ((IReportCustomer)this.TimeEntry).CustomerRefNr; }
        }

        public string Website
        {
            get { return ((IReportCustomer)this.TimeEntry).Website; }
        }

        public string ContactPerson
        {
            get { return ((IReportCustomer)this.TimeEntry).ContactPerson; }
        }

        public string ContactPersonJobPosition
        {
            get { return ((IReportCustomer)this.TimeEntry).ContactPersonJobPosition; }
        }

        /// <summary>
        /// The customer's EMailAddress comes from the time entry. It is distinct from Email, which
        /// is the user's address from the user source.
        /// </summary>
        public string EMailAddress
        {
            get { return ((IReportCustomer)this.TimeEntry).EMailAddress; }
        }

        public string PostalAddress
        {
            get { return ((IReportCustomer)this.TimeEntry).PostalAddress; }
        }

        public string PhoneNumber
        {
            get { return ((IReportCustomer)this.TimeEntry).PhoneNumber; }
        }

        public string FaxNumber
        {
            get { return ((IReportCustomer)this.TimeEntry).FaxNumber; }
        }

        public string MobileNumber
        {
            get { return ((IReportCustomer)this.TimeEntry).MobileNumber; }
        }

        public string Notes
        {
            get { return ((IReportCustomer)this.TimeEntry).Notes; }
        }

        public string VatRegNo
        {
            get { return ((IReportCustomer)this.TimeEntry).VatRegNo; }
        }

        /// <summary>
        /// A deleted customer is still reported. The flag is passed on, and no getter here hides
        /// the customer's other values because of it; IsTaskDeleted and IsProjectDeleted behave the
        /// same way.
        /// </summary>
        public bool IsCustomerDeleted
        {
            get { return ((IReportCustomer)this.TimeEntry).IsCustomerDeleted; }
        }

        public string CustomerCode
        {
            get { return ((IReportCustomer)this.TimeEntry).CustomerCode; }
        }
        #endregion

        #region ITimeEntry

        /// <summary>
        /// The hard cast means TimeEntry.Project must be null or a ReportProjectDto. Any other
        /// implementation throws InvalidCastException. The same rule holds for ProjectUser, Task,
        /// Customer and Summary below.
        /// </summary>
        public ReportProjectDto Project
        {
            get { return (ReportProjectDto)this.TimeEntry.Project; }
        }

        public ReportProjectUserDto ProjectUser
        {
            get { return (ReportProjectUserDto)this.TimeEntry.ProjectUser; }
        }

        /// <summary>
        /// YearlySummary and WorkModel come from the daily summary through IReportSummary.
        /// </summary>
        public ReportYearlySummaryDto YearlySummary { get => ((IReportSummary)this.DailySummary).YearlySummary; }
        /// <summary>
        /// WorkModel is the nested DTO. The flat work-model values such as HoursPerWeek come from
        /// the same daily summary cast to IReportWorkModel, so they are reached through different
        /// members and this class does not keep them in step.
        /// </summary>
        public ReportWorkModelDto WorkModel { get => ((IReportSummary)this.DailySummary).WorkModel; }
        /// <summary>
        /// This explicit IReportSummary.User goes through this.YearlySummary. It throws
        /// NullReferenceException when the summary has no yearly summary. It differs from
        /// IReportYearlySummary.User further down, which reads IReportSummary.User of the daily
        /// summary directly.
        /// </summary>
        ReportUserDto IReportSummary.User => this.YearlySummary.User;
        /// <summary>
        /// Month and Year come from the daily summary through IReportSummary and
        /// IReportYearlySummary. This class does not derive them from Date or BookingDate.
        /// </summary>
        public int Month { get => ((IReportSummary)this.DailySummary).Month; }
        public double EstimatedWorkdaysPerMonth { get => ((IReportSummary)this.DailySummary).EstimatedWorkdaysPerMonth; }
        public double EstimatedWorktimePerMonth { get => ((IReportSummary)this.DailySummary).EstimatedWorktimePerMonth; }
        public double EstimatedPaidtimePerMonth { get => ((IReportSummary)this.DailySummary).EstimatedPaidtimePerMonth; }
        public double EstimatedWorktimePerMonthRegular { get => ((IReportSummary)this.DailySummary).EstimatedWorktimePerMonthRegular; }
        /// <summary>
        /// Overtime, CalculatedOvertime, TotalOvertime, CurrentOvertime and DailyOvertime are
        /// separate values from the daily summary. This class does no arithmetic between them.
        /// </summary>
        public double Overtime { get => ((IReportSummary)this.DailySummary).Overtime; }
        public double CalculatedOvertime { get => ((IReportSummary)this.DailySummary).CalculatedOvertime; }
        public double Breaktime { get => ((IReportSummary)this.DailySummary).Breaktime; }
        public double Drivetime { get => ((IReportSummary)this.DailySummary).Drivetime; }
        public double Sparetime { get => ((IReportSummary)this.DailySummary).Sparetime; }
        /// <summary>
        /// Worktime is the summary total. Worktime100 and WorktimeAsDays come from the time entry,
        /// and DailyWorktime is the daily summary's daily figure.
        /// </summary>
        public double Worktime { get => ((IReportSummary)this.DailySummary).Worktime; }
        public double TakenOvertime { get => ((IReportSummary)this.DailySummary).TakenOvertime; }
        /// <summary>
        /// Leave and PaidLeave are summary figures, while Leave100 is the time entry's own value.
        /// One row can therefore show a summary total next to a per-entry figure.
        /// </summary>
        public double Leave { get => ((IReportSummary)this.DailySummary).Leave; }
        public double PaidLeave { get => ((IReportSummary)this.DailySummary).PaidLeave; }
        /// <summary>
        /// Year and the other yearly figures below need the daily summary to implement
        /// IReportYearlySummary as well.
        /// </summary>
        public int Year { get => ((IReportYearlySummary)this.DailySummary).Year; }
        public LeaveCarryForward LeaveCarryForward { get => ((IReportYearlySummary)this.DailySummary).LeaveCarryForward; }
        public LeaveExpiration LeaveExpiration { get => ((IReportYearlySummary)this.DailySummary).LeaveExpiration; }
        /// <summary>
        /// StartOfYearlySummary and EndOfYearlySummary are non-nullable and passed through, and
        /// nothing here checks that Date lies between them.
        /// </summary>
        public DateTime StartOfYearlySummary { get => ((IReportYearlySummary)this.DailySummary).StartOfYearlySummary; }
        public DateTime EndOfYearlySummary { get => ((IReportYearlySummary)this.DailySummary).EndOfYearlySummary; }
        public DateTime LeaveExpirationDate { get => ((IReportYearlySummary)this.DailySummary).LeaveExpirationDate; }
        public double AdditionalLeaveAsDays { get => ((IReportYearlySummary)this.DailySummary).AdditionalLeaveAsDays; }
        public double? AdditionalLeave { get => ((IReportYearlySummary)this.DailySummary).AdditionalLeave; }
        public double LeavePerDay { get => ((IReportYearlySummary)this.DailySummary).LeavePerDay; }
        /// <summary>
        /// LeaveCalculation is the yearly value. DefaultLeaveCalculation and
        /// DefaultPreviousLeaveCalculation come from the user instead.
        /// </summary>
        public LeaveCalculation LeaveCalculation { get => ((IReportYearlySummary)this.DailySummary).LeaveCalculation; }
        public double? AnnualLeave { get => ((IReportYearlySummary)this.DailySummary).AnnualLeave; }
        public double AnnualLeaveAsDays { get => ((IReportYearlySummary)this.DailySummary).AnnualLeaveAsDays; }
        public double LeaveInYear { get => ((IReportYearlySummary)this.DailySummary).LeaveInYear; }
        public double LeaveInYearUntilExpiration { get => ((IReportYearlySummary)this.DailySummary).LeaveInYearUntilExpiration; }
        public double LeaveInYearNewPeriod { get => ((IReportYearlySummary)this.DailySummary).LeaveInYearNewPeriod; }
        public double LeaveAsDaysInYear { get => ((IReportYearlySummary)this.DailySummary).LeaveAsDaysInYear; }
        public double LeaveAsDaysInYearUntilExpiration { get => ((IReportYearlySummary)this.DailySummary).LeaveAsDaysInYearUntilExpiration; }
        public double LeaveAsDaysInYearNewPeriod { get => ((IReportYearlySummary)this.DailySummary).LeaveAsDaysInYearNewPeriod; }
        public double SickAsDaysInYear { get => ((IReportYearlySummary)this.DailySummary).SickAsDaysInYear; }
        public double RemainingLeaveAsDaysUntilExpiration { get => ((IReportYearlySummary)this.DailySummary).RemainingLeaveAsDaysUntilExpiration; }
        public double RemainingLeaveAsDaysNewPeriod { get => ((IReportYearlySummary)this.DailySummary).RemainingLeaveAsDaysNewPeriod; }
        /// <summary>
        /// The nullable hour values and the AsDays values are separate members of the yearly
        /// summary view. This class does not convert between hours and days, for example by using
        /// LeavePerDay.
        /// </summary>
        public double? RemainingLeaveNewPeriod { get => ((IReportYearlySummary)this.DailySummary).RemainingLeaveNewPeriod; }
        public double SickCompleteAsDaysInYear { get => ((IReportYearlySummary)this.DailySummary).SickCompleteAsDaysInYear; }
        public double SickNotPaidAsDaysInYear { get => ((IReportYearlySummary)this.DailySummary).SickNotPaidAsDaysInYear; }
        public double? RemainingLeaveUntilExpiration { get => ((IReportYearlySummary)this.DailySummary).RemainingLeaveUntilExpiration; }
        /// <summary>
        /// Task is the nested DTO. The flat task values such as TaskName and TaskId come from the
        /// time entry cast to IReportTask and never touch this property, so a null Task does not
        /// stop them.
        /// </summary>
        public ReportTaskDto Task { get => (ReportTaskDto)this.TimeEntry.Task; }
        /// <summary>
        /// Summary is the nested summary DTO. SurchargedOvertime and SurchargedCompleteOvertime at
        /// the end of the class read from it, so those two throw NullReferenceException when it is
        /// null.
        /// </summary>
        public ReportSummaryDto Summary { get => (ReportSummaryDto)this.DailySummary.Summary; }
        /// <summary>
        /// Workday is the one value read by casting the time entry, not the daily summary, to
        /// IReportDailySummary. The time entry must implement that interface, or this getter throws
        /// InvalidCastException.
        /// </summary>
        public ReportWorkdayDto Workday { get => ((IReportDailySummary)this.TimeEntry).Workday; }
        /// <summary>
        /// IReportDailySummary declares LogonTime and LogoffTime as nullable. These explicit
        /// implementations wrap the time entry's non-nullable values, so through that interface
        /// they are never null.
        /// </summary>
        System.Nullable<System.DateTime> IReportDailySummary.LogonTime => this.LogonTime;
        System.Nullable<System.DateTime> IReportDailySummary.LogoffTime => this.LogoffTime;

        /// <summary>
        /// This is a fourth User member besides the three named further down. It reads the User
        /// member of the daily summary through its declared type, IReportDailySummary.
        /// </summary>
        ReportUserDto IReportDailySummary.User => this.DailySummary.User;
        public ReportCustomerDto Customer { get => (ReportCustomerDto)this.TimeEntry.Customer; }
        /// <summary>
        /// The public LogonTime and LogoffTime come from the time entry. The uncut variants further
        /// down come from the daily summary instead.
        /// </summary>
        public DateTime LogonTime { get => this.TimeEntry.LogonTime; }
        /// <summary>
        /// When the time entry has no logoff time, GetValueOrDefault returns default(DateTime),
        /// which is DateTime.MinValue (midnight on 1 January of year 1). Code that needs to tell an
        /// open entry apart must use IReportTimeEntry.LogoffTime on the next line.
        /// </summary>
        public DateTime LogoffTime { get => this.TimeEntry.LogoffTime.GetValueOrDefault(); }
        /// <summary>
        /// Through IReportTimeEntry the nullable value is passed on unchanged. The public and the
        /// interface LogoffTime therefore differ only when the entry has no logoff time.
        /// </summary>
        DateTime? IReportTimeEntry.LogoffTime => this.TimeEntry.LogoffTime;
        public bool IsPaid { get => this.TimeEntry.IsPaid; }
        public bool IsNotInvoiced { get => this.TimeEntry.IsNotInvoiced; }
        /// <summary>
        /// BreakTime100 from the time entry, Breaktime from the summary view and DailyBreaktime
        /// from the daily summary are three independent reads.
        /// </summary>
        public double BreakTime100 { get => this.TimeEntry.BreakTime100; }
        public string Description { get => this.TimeEntry.Description; }
        /// <summary>
        /// The Daily values from here on read the daily summary through its declared interface
        /// without a cast. Unlike the IReportSummary getters they cannot throw
        /// InvalidCastException, but they still throw NullReferenceException when the summary is
        /// null.
        /// </summary>
        public double AbsDailyOvertime { get => this.DailySummary.AbsDailyOvertime; }
        public double AbsDailyMinustime { get => this.DailySummary.AbsDailyMinustime; }
        public double DailyEstimatedWorktime { get => this.DailySummary.DailyEstimatedWorktime; }
        public double DailyEstimatedPaidtime { get => this.DailySummary.DailyEstimatedPaidtime; }
        public double DailyOvertime { get => this.DailySummary.DailyOvertime; }
        public double DailyWorktime { get => this.DailySummary.DailyWorktime; }
        public double DailyBankHoliday { get => this.DailySummary.DailyBankHoliday; }
        public double DailyBankHolidayAsDays { get => this.DailySummary.DailyBankHolidayAsDays; }
        public double DailySpecialLeave { get => this.DailySummary.DailySpecialLeave; }
        public double DailySpecialLeaveAsDays { get => this.DailySummary.DailySpecialLeaveAsDays; }
        public double CurrentOvertime { get => this.DailySummary.CurrentOvertime; }
        public double DailySickComplete { get => this.DailySummary.DailySickComplete; }
        public double DailySickCompleteAsDays { get => this.DailySummary.DailySickCompleteAsDays; }
        public double DailySickNotPaid { get => this.DailySummary.DailySickNotPaid; }
        public double DailySickNotPaidAsDays { get => this.DailySummary.DailySickNotPaidAsDays; }
        public double DailySick { get => this.DailySummary.DailySick; }
        public double DailySickAsDays { get => this.DailySummary.DailySickAsDays; }
        public double DailyTakenOvertime { get => this.DailySummary.DailyTakenOvertime; }
        public double DailyTakenOvertimeAsDays { get => this.DailySummary.DailyTakenOvertimeAsDays; }
        public double DailyLeave { get => this.DailySummary.DailyLeave; }
        public double DailyPaidLeave { get => this.DailySummary.DailyPaidLeave; }
        public double DailyLeaveAsDays { get => this.DailySummary.DailyLeaveAsDays; }
        public double DailySpareTime { get => this.DailySummary.DailySpareTime; }
        public double DailySpareTimeAsDays { get => this.DailySummary.DailySpareTimeAsDays; }
        public double DailyBreaktime { get => this.DailySummary.DailyBreaktime; }
        public double DailyAbsence { get => this.DailySummary.DailyAbsence; }
        public double DailyAbsenceAsDays { get => this.DailySummary.DailyAbsenceAsDays; }
        /// <summary>
        /// DailyUsage comes from the daily summary, while Usage further down comes from the time
        /// entry as IReportTask. Both are TimeEntryType values read separately for the same row.
        /// </summary>
        public TimeEntryType DailyUsage { get => this.DailySummary.DailyUsage; }
        /// <summary>
        /// Unlike the public LogonTime and LogoffTime, these two stay nullable and pass a missing
        /// value on as null.
        /// </summary>
        public DateTime? LogonTimeUncut { get => this.DailySummary.LogonTimeUncut; }
        public DateTime? LogoffTimeUncut { get => this.DailySummary.LogoffTimeUncut; }
        public double DailyNightSurchargeCoretime { get => this.DailySummary.DailyNightSurchargeCoretime; }
        public double DailyNightSurchargeTime { get => this.DailySummary.DailyNightSurchargeTime; }
        public double DailyNightSurchargeTimeComplete { get => this.DailySummary.DailyNightSurchargeTimeComplete; }
        public double DailySaturdayWorktime { get => this.DailySummary.DailySaturdayWorktime; }
        public double DailySundayWorktime { get => this.DailySummary.DailySundayWorktime; }
        public double DailyPublicHolidayWorktime { get => this.DailySummary.DailyPublicHolidayWorktime; }
        public double DailySaturdayWorktimeAm { get => this.DailySummary.DailySaturdayWorktimeAm; }
        public double DailySaturdayWorktimePm { get => this.DailySummary.DailySaturdayWorktimePm; }
        /// <summary>
        /// DailySurchargedOvertime reads the daily summary directly, while SurchargedOvertime at
        /// the end of the class goes through the nested Summary DTO. SurchargedOvertime100 comes
        /// from the time entry.
        /// </summary>
        public double DailySurchargedOvertime { get => this.DailySummary.DailySurchargedOvertime; }
        public double DailyOnCallServicetime { get => this.DailySummary.DailyOnCallServicetime; }
        public double DailyOnCallServicetimeAsDays { get => this.DailySummary.DailyOnCallServicetimeAsDays; }
        public double DailyPaidSick { get => this.DailySummary.DailyPaidSick; }
        public double DailyPaidBankHoliday { get => this.DailySummary.DailyPaidBankHoliday; }
        public double DailyShortTimeWork { get => this.DailySummary.DailyShortTimeWork; }
        /// <summary>
        /// DailyWorktimeOffset is a member of the daily summary's own interface. WorktimeOffset
        /// further down reads the same object cast to IReportWorkday.
        /// </summary>
        public double DailyWorktimeOffset { get => this.DailySummary.DailyWorktimeOffset; }
        public Guid TimeEntryId { get => this.TimeEntry.TimeEntryId; }
        public double Worktime100 { get => this.TimeEntry.Worktime100; }
        public bool IsImportant { get => this.TimeEntry.IsImportant; }
        public bool IsOnSite { get => this.TimeEntry.IsOnSite; }
        /// <summary>
        /// The entry flags are read one by one. This class does not make them exclusive, so if the
        /// time entry reports several of them as true, the row shows them all as true.
        /// </summary>
        public bool IsWorkTime { get => this.TimeEntry.IsWorkTime; }
        public bool IsTakeOvertime { get => this.TimeEntry.IsTakeOvertime; }
        public bool IsCutTime { get => this.TimeEntry.IsCutTime; }
        public bool IsSpecialLeave { get => this.TimeEntry.IsSpecialLeave; }
        public bool IsAbsence { get => this.TimeEntry.IsAbsence; }
        public bool IsPublicHoliday { get => this.TimeEntry.IsPublicHoliday; }
        public bool IsSickness { get => this.TimeEntry.IsSickness; }
        public bool IsSicknessNotPaid { get => this.TimeEntry.IsSicknessNotPaid; }
        public bool IsLeave { get => this.TimeEntry.IsLeave; }
        public bool IsDrivingTime { get => this.TimeEntry.IsDrivingTime; }
        public bool IsDataPreview { get => this.TimeEntry.IsDataPreview; }
        public bool IsOnCallService { get => this.TimeEntry.IsOnCallService; }
        /// <summary>
        /// The summary-level sick and leave totals come from the daily summary. The per-entry "100"
        /// variants, such as Leave100 and Sick100, come from the time entry.
        /// </summary>
        public double LeaveAsDays { get => ((IReportSummary)this.DailySummary).LeaveAsDays; }
        public double SickComplete { get => ((IReportSummary)this.DailySummary).SickComplete; }
        public double SickCompleteAsDays { get => ((IReportSummary)this.DailySummary).SickCompleteAsDays; }
        public double Sick { get => ((IReportSummary)this.DailySummary).Sick; }
        public double PaidSick { get => ((IReportSummary)this.DailySummary).PaidSick; }
        public double Leave100 { get => this.TimeEntry.Leave100; }
        public double SickAsDays { get => ((IReportSummary)this.DailySummary).SickAsDays; }
        public double SickNotPaid { get => ((IReportSummary)this.DailySummary).SickNotPaid; }
        public double Sick100 { get => this.TimeEntry.Sick100; }
        public double SickNotPaidAsDays { get => ((IReportSummary)this.DailySummary).SickNotPaidAsDays; }
        public double TotalOvertime { get => ((IReportSummary)this.DailySummary).TotalOvertime; }
        public bool Locked { get => ((IReportSummary)this.DailySummary).Locked; }
        public OvertimeCutMode OvertimeCutMode { get => ((IReportSummary)this.DailySummary).OvertimeCutMode; }
        public bool IsPaidOvertimeCalculated { get => ((IReportSummary)this.DailySummary).IsPaidOvertimeCalculated; }
        public double PaidOvertime { get => ((IReportSummary)this.DailySummary).PaidOvertime; }
        public double DecreasePaidTime { get => ((IReportSummary)this.DailySummary).DecreasePaidTime; }
        public double MissingHourCompensation { get => ((IReportSummary)this.DailySummary).MissingHourCompensation; }
        /// <summary>
        /// RegionId and CountryId come from the summary view, and DefaultRegionId and
        /// DefaultCountryId from the user. RegionName and CountryName further down are read
        /// separately from their ids.
        /// </summary>
        public Guid RegionId { get => ((IReportSummary)this.DailySummary).RegionId; }
        public Guid CountryId { get => ((IReportSummary)this.DailySummary).CountryId; }
        public double MaximumOvertime { get => ((IReportSummary)this.DailySummary).MaximumOvertime; }
        public double OvertimeStartsAt { get => ((IReportSummary)this.DailySummary).OvertimeStartsAt; }
        public bool ExceptionForMinusWorkingTimeAccount { get => ((IReportSummary)this.DailySummary).ExceptionForMinusWorkingTimeAccount; }
        public WorkContract WorkContract { get => ((IReportSummary)this.DailySummary).WorkContract; }
        public bool IsEmployee { get => ((IReportSummary)this.DailySummary).IsEmployee; }
        public bool IsFreelancer { get => ((IReportSummary)this.DailySummary).IsFreelancer; }
        public bool IsWageworker { get => ((IReportSummary)this.DailySummary).IsWageworker; }
        public bool IsShiftworker { get => ((IReportSummary)this.DailySummary).IsShiftworker; }
        /// <summary>
        /// PaidTime and MaxPaidTime are nullable and passed through, while UnpaidTime is
        /// non-nullable. No getter here computes any of them from the others.
        /// </summary>
        public double? PaidTime { get => ((IReportSummary)this.DailySummary).PaidTime; }
        public double? MaxPaidTime { get => ((IReportSummary)this.DailySummary).MaxPaidTime; }
        public double UnpaidTime { get => ((IReportSummary)this.DailySummary).UnpaidTime; }
        public WagePayment WagePayment { get => ((IReportSummary)this.DailySummary).WagePayment; }
        public bool IsWagePaymentBasedOnWorkingTimeModel { get => ((IReportSummary)this.DailySummary).IsWagePaymentBasedOnWorkingTimeModel; }
        public bool IsWagePaymentBasedOnFixedQuotaOfHours { get => ((IReportSummary)this.DailySummary).IsWagePaymentBasedOnFixedQuotaOfHours; }
        public bool IsWagePaymentBasedOnMaxQuotaOfHours { get => ((IReportSummary)this.DailySummary).IsWagePaymentBasedOnMaxQuotaOfHours; }
        public double LowerOvertimeLimit { get => ((IReportSummary)this.DailySummary).LowerOvertimeLimit; }
        /// <summary>
        /// Two interfaces each declare a BankHoliday of a different type. This one is a double from
        /// IReportSummary. IReportTimeEntry declares a string BankHoliday. Both must be explicit
        /// implementations, so neither is public.
        /// </summary>
        double IReportSummary.BankHoliday { get => ((IReportSummary)this.DailySummary).BankHoliday; }
        /// <summary>
        /// The double bank-holiday total is reachable only through an IReportSummary reference,
        /// while its companions PaidBankHoliday and BankHolidayAsDays are public on the class.
        /// </summary>
        public double PaidBankHoliday { get => ((IReportSummary)this.DailySummary).PaidBankHoliday; }
        public double BankHolidayAsDays { get => ((IReportSummary)this.DailySummary).BankHolidayAsDays; }
        public string CountryName { get => ((IReportSummary)this.DailySummary).CountryName; }
        public string RegionName { get => ((IReportSummary)this.DailySummary).RegionName; }
        public double PreviousMonthOvertime { get => ((IReportSummary)this.DailySummary).PreviousMonthOvertime; }
        public double SpecialLeave { get => ((IReportSummary)this.DailySummary).SpecialLeave; }
        public double SpecialLeaveAsDays { get => ((IReportSummary)this.DailySummary).SpecialLeaveAsDays; }
        /// <summary>
        /// ShortTimeWork comes from the summary view and DailyShortTimeWork from the daily summary.
        /// IsShortTimeWork and IsShortTimeWorkToday come from the work-model and workday views of
        /// the same object.
        /// </summary>
        public double ShortTimeWork { get => ((IReportSummary)this.DailySummary).ShortTimeWork; }
        /// <summary>
        /// WorktimeOffset reads the daily summary as IReportWorkday, not as IReportSummary like its
        /// neighbours.
        /// </summary>
        public double WorktimeOffset { get => ((IReportWorkday)this.DailySummary).WorktimeOffset; }
        /// <summary>
        /// SummaryId identifies the summary record. Id is the user's and TimeEntryId the entry's,
        /// so these three ids name different things for one row.
        /// </summary>
        public Guid SummaryId { get => ((IReportSummary)this.DailySummary).SummaryId; }
        public double SickNotPaid100 { get => this.TimeEntry.SickNotPaid100; }
        public double DrivingTimeAsDays { get => this.TimeEntry.DrivingTimeAsDays; }
        public double DrivingTime100 { get => this.TimeEntry.DrivingTime100; }
        public double TakenOvertimeAsDays { get => this.TimeEntry.TakenOvertimeAsDays; }
        public double TakenOvertime100 { get => this.TimeEntry.TakenOvertime100; }
        public double OnCallServiceAsDays { get => this.TimeEntry.OnCallServiceAsDays; }
        public double OnCallService100 { get => this.TimeEntry.OnCallService100; }
        /// <summary>
        /// Days is an int from the time entry, while DurationAsDay and WorktimeAsDays are doubles.
        /// This class does not convert between them.
        /// </summary>
        public int Days { get => this.TimeEntry.Days; }
        public bool IsVirtual { get => this.TimeEntry.IsVirtual; }
        public double Duration100 { get => this.TimeEntry.Duration100; }
        public double DurationAsDay { get => this.TimeEntry.DurationAsDay; }
        public double PricePerHour { get => this.TimeEntry.PricePerHour; }
        public double CalculatedPricePerHour { get => this.TimeEntry.CalculatedPricePerHour; }
        public double? ChargingJourneyTime { get => this.TimeEntry.ChargingJourneyTime; }
        public double? MaxWorkingTime { get => this.TimeEntry.MaxWorkingTime; }
        public double PaidWorkTime100 { get => this.TimeEntry.PaidWorkTime100; }
        /// <summary>
        /// NetAmount and GrossAmount are read as the time entry holds them. Neither Vat from the
        /// project view nor any price is applied here.
        /// </summary>
        public double NetAmount { get => this.TimeEntry.NetAmount; }
        public double GrossAmount { get => this.TimeEntry.GrossAmount; }
        /// <summary>
        /// The Guid and the name of the creator and of the last updater are separate reads. This
        /// class does not look up a name from a Guid.
        /// </summary>
        public Guid CreatedBy { get => this.TimeEntry.CreatedBy; }
        public DateTime Created { get => this.TimeEntry.Created; }
        public Guid LastUpdateBy { get => this.TimeEntry.LastUpdateBy; }
        public DateTime LastUpdate { get => this.TimeEntry.LastUpdate; }
        public string CreatedByUser { get => this.TimeEntry.CreatedByUser; }
        public string LastUpdateByUser { get => this.TimeEntry.LastUpdateByUser; }
        public bool IsBankHolidayInherited { get => this.TimeEntry.IsBankHolidayInherited; }
        public bool IsNonRegularWorkday { get => this.TimeEntry.IsNonRegularWorkday; }
        /// <summary>
        /// The string BankHoliday from the time entry; see the note on the double BankHoliday
        /// above.
        /// </summary>
        string IReportTimeEntry.BankHoliday { get => this.TimeEntry.BankHoliday; }
        public double NightSurchargeCoretime100 { get => this.TimeEntry.NightSurchargeCoretime100; }
        public double NightSurchargeTime100 { get => this.TimeEntry.NightSurchargeTime100; }
        public double NightSurchargeTimeComplete100 { get => this.TimeEntry.NightSurchargeTimeComplete100; }
        public double SaturdayWorktimeAm100 { get => this.TimeEntry.SaturdayWorktimeAm100; }
        public double SaturdayWorktimePm100 { get => this.TimeEntry.SaturdayWorktimePm100; }
        public double SaturdayWorktime100 { get => this.TimeEntry.SaturdayWorktime100; }
        public double SundayWorktime100 { get => this.TimeEntry.SundayWorktime100; }
        public double PublicHolidayWorktime100 { get => this.TimeEntry.PublicHolidayWorktime100; }
        public double CutTime100 { get => this.TimeEntry.CutTime100; }
        public double SurchargedOvertime100 { get => this.TimeEntry.SurchargedOvertime100; }
        /// <summary>
        /// The geo values are nullable doubles passed through. A null from the time entry stays
        /// null, and no default coordinate is substituted here.
        /// </summary>
        public double? LogonLatitude { get => this.TimeEntry.LogonLatitude; }
        public double? LogonLongitude { get => this.TimeEntry.LogonLongitude; }
        public double? LogonGeoAccuracy { get => this.TimeEntry.LogonGeoAccuracy; }
        public string LogonGeoAddress { get => this.TimeEntry.LogonGeoAddress; }
        public double? LogoffLatitude { get => this.TimeEntry.LogoffLatitude; }
        public double? LogoffLongitude { get => this.TimeEntry.LogoffLongitude; }
        public double? LogoffGeoAccuracy { get => this.TimeEntry.LogoffGeoAccuracy; }
        public string LogoffGeoAddress { get => this.TimeEntry.LogoffGeoAddress; }
        public string LogonOrigin { get => this.TimeEntry.LogonOrigin; }
        public string LogoffOrigin { get => this.TimeEntry.LogoffOrigin; }
        public string TechnicalTags { get => this.TimeEntry.TechnicalTags; }
        
        /// <summary>
        /// Project and task values come from the time entry. It must also implement IReportProject
        /// and IReportTask.
        /// </summary>
        public Guid? ProjectCustomerId => ((IReportProject)this.TimeEntry).ProjectCustomerId;
        public DateTime? ReportingDate => ((IReportProject)this.TimeEntry).ReportingDate;
        public Guid ProjectId => ((IReportProject)this.TimeEntry).ProjectId;
        public Guid TaskId => ((IReportTask)this.TimeEntry).TaskId;
        public string TaskNameId => ((IReportTask)this.TimeEntry).TaskNameId;
        public string TaskDescription => ((IReportTask)this.TimeEntry).TaskDescription;
        public bool IsTaskDeleted => ((IReportTask)this.TimeEntry).IsTaskDeleted;
        public TimeEntryType Usage => ((IReportTask)this.TimeEntry).Usage;
        public double CostFactor => ((IReportTask)this.TimeEntry).CostFactor;
        public string TaskName => ((IReportTask)this.TimeEntry).TaskName;
        public string TaskCode => ((IReportTask)this.TimeEntry).TaskCode;
        /// <summary>
        /// CostFactor and WorktimeFactor are passed through. No getter here multiplies them into
        /// Worktime100, PricePerHour or the amounts.
        /// </summary>
        public double WorktimeFactor => ((IReportTask)this.TimeEntry).WorktimeFactor;
        public string WorkTypeNo => ((IReportTask)this.TimeEntry).WorkTypeNo;
        public string OtherTypeNo => ((IReportTask)this.TimeEntry).OtherTypeNo;
        public TimeRestriction WorkTimeRestriction => ((IReportTask)this.TimeEntry).WorkTimeRestriction;
        /// <summary>
        /// MaxTaskWorkingTimePerDay, ProjectMaxWorkingTime, UserMaxWorkingTime and MaxWorkingTime
        /// from the time entry are read separately. None of them is enforced or combined in this
        /// class.
        /// </summary>
        public double? MaxTaskWorkingTimePerDay => ((IReportTask)this.TimeEntry).MaxTaskWorkingTimePerDay;
        public Guid ParentProjectId => ((IReportProject)this.TimeEntry).ParentProjectId;
        public Guid ProjectOwnerId => ((IReportProject)this.TimeEntry).ProjectOwnerId;
        public string ProjectOwner => ((IReportProject)this.TimeEntry).ProjectOwner;
        public string Currency => ((IReportProject)this.TimeEntry).Currency;
        public double ProjectPricePerHour => ((IReportProject)this.TimeEntry).ProjectPricePerHour;
        public double Vat => ((IReportProject)this.TimeEntry).Vat;
        /// <summary>
        /// The colours are long values passed through as they are, with no conversion to a display
        /// colour here.
        /// </summary>
        public long TextColor => ((IReportProject)this.TimeEntry).TextColor;
        public long BackgroundColor => ((IReportProject)this.TimeEntry).BackgroundColor;
        public string ProjectName => ((IReportProject)this.TimeEntry).ProjectName;
        public string ProjectDisplayName => ((IReportProject)this.TimeEntry).ProjectDisplayName;
        public string ProjectDescription => ((IReportProject)this.TimeEntry).ProjectDescription;
        public bool IsProjectDeleted => ((IReportProject)this.TimeEntry).IsProjectDeleted;
        public bool IsProjectDone => ((IReportProject)this.TimeEntry).IsProjectDone;
        public bool IsProjectActive => ((IReportProject)this.TimeEntry).IsProjectActive;
        public bool IsProjectInPlanning => ((IReportProject)this.TimeEntry).IsProjectInPlanning;
        /// <summary>
        /// The lifecycle enum and the three lifecycle flags above are separate reads, and this
        /// class does not keep them consistent.
        /// </summary>
        public ProjectLifeCycle ProjectLifeCycle => ((IReportProject)this.TimeEntry).ProjectLifeCycle;
        public bool IsProjectTimeLimited => ((IReportProject)this.TimeEntry).IsProjectTimeLimited;
        public DateTime? StartDate => ((IReportProject)this.TimeEntry).StartDate;
        public DateTime? EndDate => ((IReportProject)this.TimeEntry).EndDate;
        /// <summary>
        /// This returns the source's list as-is, so changes to the returned list also change the
        /// source. UserRelations behaves the same way.
        /// </summary>
        public List<ReportTaskDto> TaskList => ((IReportProject)this.TimeEntry).TaskList;
        /// <summary>
        /// Tasks is a string read separately from TaskList. This class does not build one from the
        /// other.
        /// </summary>
        public string Tasks => ((IReportProject)this.TimeEntry).Tasks;
        public ProjectAvailability ProjectAvailability => ((IReportProject)this.TimeEntry).ProjectAvailability;
        /// <summary>
        /// ProjectAvailability and the three availability flags are separate reads. Nothing here
        /// ensures that exactly one flag is true.
        /// </summary>
        public bool IsAvailableForAll => ((IReportProject)this.TimeEntry).IsAvailableForAll;
        public bool IsAvailableForSelected => ((IReportProject)this.TimeEntry).IsAvailableForSelected;
        public bool IsAvailableForNone => ((IReportProject)this.TimeEntry).IsAvailableForNone;
        public List<ReportProjectUserDto> UserRelations => ((IReportProject)this.TimeEntry).UserRelations;
        /// <summary>
        /// ProjectMembersCount is read from the source and not counted from UserRelations, so the
        /// two can disagree only if the source lets them.
        /// </summary>
        public int? ProjectMembersCount => ((IReportProject)this.TimeEntry).ProjectMembersCount;
        public double? ProjectMaxWorkingTime => ((IReportProject)this.TimeEntry).ProjectMaxWorkingTime;
        public bool IsProjectMaxWorkingTimeExceedable => ((IReportProject)this.TimeEntry).IsProjectMaxWorkingTimeExceedable;
        /// <summary>
        /// The rounding settings are only passed on. No time value in this class is rounded with
        /// them.
        /// </summary>
        public int RoundPrecisionInMinutes => ((IReportProject)this.TimeEntry).RoundPrecisionInMinutes;
        public Rounding Rounding => ((IReportProject)this.TimeEntry).Rounding;
        /// <summary>
        /// The two traffic-light thresholds are doubles passed through. No comparison with
        /// HoursWorked or ScheduledWork happens here.
        /// </summary>
        public double YellowTrafficLight => ((IReportProject)this.TimeEntry).YellowTrafficLight;
        public double RedTrafficLight => ((IReportProject)this.TimeEntry).RedTrafficLight;
        public double? ProjectChargingJourneyTime => ((IReportProject)this.TimeEntry).ProjectChargingJourneyTime;
        public ProjectState ProjectState => ((IReportProject)this.TimeEntry).ProjectState;
        /// <summary>
        /// ProjectState and ManualProjectState are two members read separately, and this class does
        /// not pick one over the other.
        /// </summary>
        public ProjectState ManualProjectState => ((IReportProject)this.TimeEntry).ManualProjectState;
        public string ProjectStateDescription => ((IReportProject)this.TimeEntry).ProjectStateDescription;
        public bool DontInheritCommonTasks => ((IReportProject)this.TimeEntry).DontInheritCommonTasks;
        public bool IsOrderBased => ((IReportProject)this.TimeEntry).IsOrderBased;
        public string Account => ((IReportProject)this.TimeEntry).Account;
        public string CostCenter => ((IReportProject)this.TimeEntry).CostCenter;
        /// <summary>
        /// OrderType and the sector and contract flags after it are separate reads from the project
        /// view of the time entry, with no check that they agree.
        /// </summary>
        public OrderType OrderType => ((IReportProject)this.TimeEntry).OrderType;
        public bool IsPrivateSector => ((IReportProject)this.TimeEntry).IsPrivateSector;
        public bool IsPublicService => ((IReportProject)this.TimeEntry).IsPublicService;
        public bool IsSupplyOfTemporaryWorkers => ((IReportProject)this.TimeEntry).IsSupplyOfTemporaryWorkers;
        public bool IsServiceContract => ((IReportProject)this.TimeEntry).IsServiceContract;
        public bool IsContractToProduceAWork => ((IReportProject)this.TimeEntry).IsContractToProduceAWork;
        public string ContractId => ((IReportProject)this.TimeEntry).ContractId;
        public string PlaceOfServiceProvision => ((IReportProject)this.TimeEntry).PlaceOfServiceProvision;
        public string ManualProjectImage => ((IReportProject)this.TimeEntry).ManualProjectImage;
        public string AutomaticProjectImage => ((IReportProject)this.TimeEntry).AutomaticProjectImage;
        public bool IsProjectTimeSet => ((IReportProject)this.TimeEntry).IsProjectTimeSet;
        /// <summary>
        /// SharedPool, PrivatePool, ScheduledWork, HoursWorked and AvailableWork are passed
        /// through. AvailableWork is not computed from the others here.
        /// </summary>
        public double SharedPool => ((IReportProject)this.TimeEntry).SharedPool;
        public double PrivatePool => ((IReportProject)this.TimeEntry).PrivatePool;
        public double ScheduledWork => ((IReportProject)this.TimeEntry).ScheduledWork;
        public double HoursWorked => ((IReportProject)this.TimeEntry).HoursWorked;
        public double AvailableWork => ((IReportProject)this.TimeEntry).AvailableWork;
        public string FurtherAccountingDetails => ((IReportProject)this.TimeEntry).FurtherAccountingDetails;
        public string ProjectCode => ((IReportProject)this.TimeEntry).ProjectCode;
        /// <summary>
        /// Workday and work-model values come from the daily summary. It must implement
        /// IReportWorkday and IReportWorkModel.
        /// </summary>
        public bool HasToWork { get => ((IReportWorkday)this.DailySummary).HasToWork; }
        /// <summary>
        /// Each workday value has a Regular twin read from the same daily summary. This class does
        /// not fall back to the regular value when the plain one is zero.
        /// </summary>
        public double WorkmodelDefinedWorkTime { get => ((IReportWorkday)this.DailySummary).WorkmodelDefinedWorkTime; }
        public double WorkmodelDefinedPaidTime { get => ((IReportWorkday)this.DailySummary).WorkmodelDefinedPaidTime; }
        public double WorkmodelDefinedBreakTime { get => ((IReportWorkday)this.DailySummary).WorkmodelDefinedBreakTime; }
        /// <summary>
        /// BeginOfWork and EndOfWork come from the workday view of the daily summary.
        /// DefaultBeginOfWork comes from the user, and LogonTime from the time entry.
        /// </summary>
        public DateTime BeginOfWork { get => ((IReportWorkday)this.DailySummary).BeginOfWork; }
        public DateTime EndOfWork { get => ((IReportWorkday)this.DailySummary).EndOfWork; }
        public bool IsBreakDefined { get => ((IReportWorkday)this.DailySummary).IsBreakDefined; }
        public double ForceBreakAbove { get => ((IReportWorkday)this.DailySummary).ForceBreakAbove; }
        /// <summary>
        /// EstimatedWorkTime here is the workday value. It is distinct from DailyEstimatedWorktime
        /// on the daily summary and from EstimatedWorktimePerMonth on the summary view.
        /// </summary>
        public double EstimatedDuration { get => ((IReportWorkday)this.DailySummary).EstimatedDuration; }
        public double EstimatedWorkTime { get => ((IReportWorkday)this.DailySummary).EstimatedWorkTime; }
        public double EstimatedPaidTime { get => ((IReportWorkday)this.DailySummary).EstimatedPaidTime; }
        public double EstimatedBreakTime { get => ((IReportWorkday)this.DailySummary).EstimatedBreakTime; }
        public double FractionOfDay { get => ((IReportWorkday)this.DailySummary).FractionOfDay; }
        public double EstimatedFractionOfDay { get => ((IReportWorkday)this.DailySummary).EstimatedFractionOfDay; }
        public bool IsShortTimeWorkToday { get => ((IReportWorkday)this.DailySummary).IsShortTimeWorkToday; }
        public bool HasToWorkRegular { get => ((IReportWorkday)this.DailySummary).HasToWorkRegular; }
        public double WorkmodelDefinedWorkTimeRegular { get => ((IReportWorkday)this.DailySummary).WorkmodelDefinedWorkTimeRegular; }
        public double WorkmodelDefinedPaidTimeRegular { get => ((IReportWorkday)this.DailySummary).WorkmodelDefinedPaidTimeRegular; }
        public double WorkmodelDefinedBreakTimeRegular { get => ((IReportWorkday)this.DailySummary).WorkmodelDefinedBreakTimeRegular; }
        public DateTime BeginOfWorkRegular { get => ((IReportWorkday)this.DailySummary).BeginOfWorkRegular; }
        public DateTime EndOfWorkRegular { get => ((IReportWorkday)this.DailySummary).EndOfWorkRegular; }
        public bool IsBreakDefinedRegular { get => ((IReportWorkday)this.DailySummary).IsBreakDefinedRegular; }
        public double ForceBreakAboveRegular { get => ((IReportWorkday)this.DailySummary).ForceBreakAboveRegular; }
        public double EstimatedDurationRegular { get => ((IReportWorkday)this.DailySummary).EstimatedDurationRegular; }
        public double EstimatedWorkTimeRegular { get => ((IReportWorkday)this.DailySummary).EstimatedWorkTimeRegular; }
        public double EstimatedPaidTimeRegular { get => ((IReportWorkday)this.DailySummary).EstimatedPaidTimeRegular; }
        public double EstimatedBreakTimeRegular { get => ((IReportWorkday)this.DailySummary).EstimatedBreakTimeRegular; }
        public double FractionOfDayRegular { get => ((IReportWorkday)this.DailySummary).FractionOfDayRegular; }
        public double EstimatedFractionOfDayRegular { get => ((IReportWorkday)this.DailySummary).EstimatedFractionOfDayRegular; }
        public bool DynamicWorktime { get => ((IReportWorkday)this.DailySummary).DynamicWorktime; }
        /// <summary>
        /// The core-time bounds are nullable, unlike BeginOfWork and EndOfWork, and are passed on
        /// unchanged.
        /// </summary>
        public DateTime? BeginOfCoreTime { get => ((IReportWorkday)this.DailySummary).BeginOfCoreTime; }
        public DateTime? EndOfCoreTime { get => ((IReportWorkday)this.DailySummary).EndOfCoreTime; }
        /// <summary>
        /// DisplayName is the work model's name. ProjectDisplayName is a separate value read from
        /// the time entry.
        /// </summary>
        public string DisplayName { get => ((IReportWorkModel)this.DailySummary).DisplayName; }
        public DateTime ValidSince { get => ((IReportWorkModel)this.DailySummary).ValidSince; }
        /// <summary>
        /// The weekly figures and the seven per-day flags and times are read one by one from the
        /// work-model view. The per-day times are not summed into HoursPerWeek here.
        /// </summary>
        public double WorkdaysPerWeek { get => ((IReportWorkModel)this.DailySummary).WorkdaysPerWeek; }
        public double HoursPerWeek { get => ((IReportWorkModel)this.DailySummary).HoursPerWeek; }
        public bool SundayHasToWork { get => ((IReportWorkModel)this.DailySummary).SundayHasToWork; }
        public double SundayEstimatedWorkTime { get => ((IReportWorkModel)this.DailySummary).SundayEstimatedWorkTime; }
        public bool MondayHasToWork { get => ((IReportWorkModel)this.DailySummary).MondayHasToWork; }
        public double MondayEstimatedWorkTime { get => ((IReportWorkModel)this.DailySummary).MondayEstimatedWorkTime; }
        public bool TuesdayHasToWork { get => ((IReportWorkModel)this.DailySummary).TuesdayHasToWork; }
        public double TuesdayEstimatedWorkTime { get => ((IReportWorkModel)this.DailySummary).TuesdayEstimatedWorkTime; }
        public bool WednesdayHasToWork { get => ((IReportWorkModel)this.DailySummary).WednesdayHasToWork; }
        public double WednesdayEstimatedWorkTime { get => ((IReportWorkModel)this.DailySummary).WednesdayEstimatedWorkTime; }
        public bool ThursdayHasToWork { get => ((IReportWorkModel)this.DailySummary).ThursdayHasToWork; }
        public double ThursdayEstimatedWorkTime { get => ((IReportWorkModel)this.DailySummary).ThursdayEstimatedWorkTime; }
        public bool FridayHasToWork { get => ((IReportWorkModel)this.DailySummary).FridayHasToWork; }
        public double FridayEstimatedWorkTime { get => ((IReportWorkModel)this.DailySummary).FridayEstimatedWorkTime; }
        public bool SaturdayHasToWork { get => ((IReportWorkModel)this.DailySummary).SaturdayHasToWork; }
        public double SaturdayEstimatedWorkTime { get => ((IReportWorkModel)this.DailySummary).SaturdayEstimatedWorkTime; }
        public bool IsShortTimeWork { get => ((IReportWorkModel)this.DailySummary).IsShortTimeWork; }
        public double WorkdaysPerWeekRegular { get => ((IReportWorkModel)this.DailySummary).WorkdaysPerWeekRegular; }
        public double HoursPerWeekRegular { get => ((IReportWorkModel)this.DailySummary).HoursPerWeekRegular; }
        /// <summary>
        /// The three User members come from three different places. IReportYearlySummary.User comes
        /// from the daily summary, IReportTimeEntry.User from the time entry, and
        /// IReportSummary.User from the yearly summary. None of them is read from the user passed
        /// to the constructor.
        /// </summary>
        ReportUserDto IReportYearlySummary.User => ((IReportSummary)this.DailySummary).User;
        ReportUserDto IReportTimeEntry.User => this.TimeEntry.User;
        #endregion

        #region ISummary

        /// <summary>
        /// This throws NullReferenceException when DailySummary.Summary is null.
        /// </summary>
        public double SurchargedOvertime
        {
            get { return this.Summary.SurchargedOvertime; }
        }

        /// <summary>
        /// This takes the same route as SurchargedOvertime, through the Summary getter, so the cast
        /// to ReportSummaryDto runs again on each read.
        /// </summary>
        public double SurchargedCompleteOvertime => this.Summary.SurchargedCompleteOvertime;


        #endregion

        /// <summary>
        /// IsPaidTimeCalculated reads the daily summary without a cast. IsPaidOvertimeCalculated
        /// goes through IReportSummary instead.
        /// </summary>
        public bool IsPaidTimeCalculated => this.DailySummary.IsPaidTimeCalculated;
        /// <summary>
        /// These two come from the attendance record, not the time entry. They are not tied to the
        /// LogonTime and LogoffTime of the entry shown in this row.
        /// </summary>
        public DateTime? LogoffOfCurrentEntry => this.Attendance.LogoffOfCurrentEntry;
        public DateTime? LogonOfNextEntry => this.Attendance.LogonOfNextEntry;
        /// <summary>
        /// BookingDate comes from the time entry and Date from the attendance record. This class
        /// neither compares them nor makes them equal.
        /// </summary>
        public DateTime BookingDate => this.TimeEntry.BookingDate;
        /// <summary>
        /// The evening and morning shift type numbers come from the time entry. NightShiftTypeNo
        /// and the other wage type numbers come from the daily summary.
        /// </summary>
        public string EveningShiftTypeNo => this.TimeEntry.EveningShiftTypeNo;
        public double EveningSurchargeTime100 => this.TimeEntry.EveningSurchargeTime100;
        public string MorningShiftTypeNo => this.TimeEntry.MorningShiftTypeNo;
        public double MorningSurchargeTime100 => this.TimeEntry.MorningSurchargeTime100;
        public double WorktimeAsDays => this.TimeEntry.WorktimeAsDays;
        /// <summary>
        /// The health-insurance and contact details from here to the end come from the user source,
        /// like the IUser region, and are passed through unchanged.
        /// </summary>
        public string HealthInsuranceId => this.User.HealthInsuranceId;
        public string HealthInsuranceName => this.User.HealthInsuranceName;
        public string HealthInsurancePolicyNumber => this.User.HealthInsurancePolicyNumber;
        public TellaLin.Enums.Users.HealthInsuranceType HealthInsuranceType => this.User.HealthInsuranceType;
        public string RegisteredInCountry => this.User.RegisteredInCountry;
        public string UserAddressAddition => this.User.UserAddressAddition;
        /// <summary>
        /// UserCity, UserStreet and the other address parts are separate strings. This class does
        /// not join them or relate them to PrivatePostalAddress.
        /// </summary>
        public string UserCity => this.User.UserCity;
        public string UserCountry => this.User.UserCountry;
        public string UserFaxNumber => this.User.UserFaxNumber;
        public string UserFirstName => this.User.UserFirstName;
        public TellaLin.Enums.Users.Gender UserGender => this.User.UserGender;
        public string UserLastName => this.User.UserLastName;
        public string UserMobileNumber => this.User.UserMobileNumber;
        public string UserPhoneNumber => this.User.UserPhoneNumber;
        public string UserPostcode => this.User.UserPostcode;
        public string UserPrefix => this.User.UserPrefix;
        public string UserRoomNumber => this.User.UserRoomNumber;
        public string UserStreet => this.User.UserStreet;
        public string UserStreetNumber => this.User.UserStreetNumber;
        public string UserSuffix => this.User.UserSuffix;
        public string UserTitle => this.User.UserTitle;
    }
}
