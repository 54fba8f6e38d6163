/*
 * Exposes one project-time report row as a flat set of read-only properties by forwarding each
 * getter to a wrapped IReportProjectTime. The constructor only stores that object, and every
 * property reads through it on each access, so this class copies or caches nothing and values
 * follow the wrapped object. Most getters first cast the wrapped object to the interface that
 * declares the member (project, customer, user, project-user, salary-export or entity), so one
 * object answers for all of them. A few obsolete members are aliases that return another
 * property's value, and TimeZoneInfo is derived from the TimeZone string each time it is read.
 */
using System;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Core.Services.CustomFieldService;
using TellaLin.Enums.Projects;
using TellaLin.Enums.Users;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.UIDataModel.Reports
{
    /// <summary>
    /// Under binary serialization, [Serializable] makes the private times field part of the
    /// serialized state. The wrapped object must therefore be serializable as well, or serializing
    /// a ReportProjectTime fails when it reaches that field.
    /// </summary>
    [Serializable]
    public class ReportProjectTime : ReportEntity, IReportProjectTime, IReportProject
    {
        /// <summary>
        /// This field is the single source for every property. Being readonly, it is set only in
        /// the constructor. Getters read it on every access, so a value reflects the wrapped object
        /// at read time rather than a snapshot taken at construction.
        /// </summary>
        private readonly IReportProjectTime times;

        /// <summary>
        /// Stores the argument without checking it. A null repTimes is accepted here and only
        /// surfaces as a NullReferenceException on the first property read. No property is
        /// evaluated during construction, so building the wrapper costs the same however many
        /// members it exposes.
        /// </summary>
        public ReportProjectTime(IReportProjectTime repTimes)
        {
            times = repTimes;
        }

        /// <summary>
        /// These three are explicit interface implementations, reachable only through an
        /// IReportProjectTime reference and not on the class's own public surface. They hand back
        /// the wrapped object's DTOs as it returns them, without copying.
        /// </summary>
        ReportProjectUserDto IReportProjectTime.ProjectUser { get { return times.ProjectUser; } }
        ReportProjectDto IReportProjectTime.Project { get { return times.Project; } }
        ReportUserDto IReportProjectTime.User { get { return times.User; } }

        #region IReportProject

        /// <summary>
        /// Customer is also explicit and visible only via IReportProject. The flat customer
        /// properties further down are the public route to customer data, and they read through
        /// IReportCustomer rather than through this DTO.
        /// </summary>
        ReportCustomerDto IReportProject.Customer { get { return ((IReportProject)times).Customer; } }
        /// <summary>
        /// The explicit cast to IReportProject selects that interface's member on the wrapped
        /// object. If the object did not implement the interface, the cast would throw
        /// InvalidCastException when the property is read, not when the wrapper is built. Every
        /// cast-based getter below follows this pattern with its own interface.
        /// </summary>
        public double PrivatePool { get { return ((IReportProject)times).PrivatePool; } }
        public double ScheduledWork { get { return ((IReportProject)times).ScheduledWork; } }
        public double HoursWorked { get { return ((IReportProject)times).HoursWorked; } }
        public double AvailableWork { get { return ((IReportProject)times).AvailableWork; } }
        /// <summary>
        /// PoolType, PricePerHour, MaxWorkingTime and ChargingJourneyTime read times without a
        /// cast, so they resolve through the members visible on IReportProjectTime. PricePerHour
        /// therefore comes from a different member than ProjectPricePerHour (IReportProject) and
        /// UserPricePerHour (IReportProjectUser). The same holds for MaxWorkingTime versus
        /// ProjectMaxWorkingTime and UserMaxWorkingTime.
        /// </summary>
        public string PoolType { get { return times.PoolType; } }
        public Guid ParentProjectId { get { return ((IReportProject)times).ParentProjectId; } }
        public Guid ProjectOwnerId { get { return ((IReportProject)times).ProjectOwnerId; } }
        public string ProjectOwner { get { return ((IReportProject)times).ProjectOwner; } }
        public string Currency { get { return ((IReportProject)times).Currency; } }
        public double PricePerHour { get { return times.PricePerHour; } }
        public double ProjectPricePerHour { get { return ((IReportProject)times).ProjectPricePerHour; } }
        public double Vat { get { return ((IReportProject)times).Vat; } }
        public long TextColor { get { return ((IReportProject)times).TextColor; } }
        public long BackgroundColor { get { return ((IReportProject)times).BackgroundColor; } }
        public string ProjectName { get { return ((IReportProject)times).ProjectName; } }
        public string ProjectDisplayName { get { return ((IReportProject)times).ProjectDisplayName; } }
        public string ProjectDescription { get { return ((IReportProject)times).ProjectDescription; } }
        public bool IsProjectDeleted { get { return ((IReportProject)times).IsProjectDeleted; } }
        public bool IsProjectDone { get { return ((IReportProject)times).IsProjectDone; } }
        public bool IsProjectActive { get { return ((IReportProject)times).IsProjectActive; } }
        public bool IsProjectInPlanning { get { return ((IReportProject)times).IsProjectInPlanning; } }
        public ProjectLifeCycle ProjectLifeCycle { get { return ((IReportProject)times).ProjectLifeCycle; } }
        public ProjectAvailability ProjectAvailability { get { return ((IReportProject)times).ProjectAvailability; } }
        public bool IsAvailableForAll { get { return ((IReportProject)times).IsAvailableForAll; } }
        public bool IsAvailableForSelected { get { return ((IReportProject)times).IsAvailableForSelected; } }
        public bool IsAvailableForNone { get { return ((IReportProject)times).IsAvailableForNone; } }
        public bool IsProjectTimeLimited { get { return ((IReportProject)times).IsProjectTimeLimited; } }
        public DateTime? StartDate { get { return ((IReportProject)times).StartDate; } }
        public DateTime? EndDate { get { return ((IReportProject)times).EndDate; } }
        /// <summary>
        /// The list reference is passed through exactly as the wrapped object returns it. This
        /// getter makes no copy, so a caller that modifies the returned list modifies whatever list
        /// the wrapped object handed out. The same applies to UserRelations.
        /// </summary>
        public System.Collections.Generic.List<ReportTaskDto> TaskList { get { return ((IReportProject)times).TaskList; } }
        public string Tasks { get { return ((IReportProject)times).Tasks; } }
        public System.Collections.Generic.List<ReportProjectUserDto> UserRelations { get { return ((IReportProject)times).UserRelations; } }
        public int? ProjectMembersCount { get { return ((IReportProject)times).ProjectMembersCount; } }
        public double? ProjectMaxWorkingTime { get { return ((IReportProject)times).ProjectMaxWorkingTime; } }
        public bool IsProjectMaxWorkingTimeExceedable { get { return ((IReportProject)times).IsProjectMaxWorkingTimeExceedable; } }
        public double? MaxWorkingTime { get { return times.MaxWorkingTime; } }
        public double? ChargingJourneyTime { get { return times.ChargingJourneyTime; } }
        /// <summary>
        /// The customer fields cast to IReportCustomer, not IReportProject. A wrapped object must
        /// implement IReportCustomer for these getters to work, independently of the project
        /// members above.
        /// </summary>
        public Guid CustomerId { get { return ((IReportCustomer)times).CustomerId; } }
        public string CustomerName { get { return ((IReportCustomer)times).CustomerName; } }
        public string CustomerRefNr { get { return ((IReportCustomer)times).CustomerRefNr; } }
        public string Website { get { return ((IReportCustomer)times).Website; } }
        public string ContactPerson { get { return ((IReportCustomer)times).ContactPerson; } }
        public string ContactPersonJobPosition { get { return ((IReportCustomer)times).ContactPersonJobPosition; } }
        public string EMailAddress { get { return ((IReportCustomer)times).EMailAddress; } }
        public string PostalAddress { get { return ((IReportCustomer)times).PostalAddress; } }
        public string PhoneNumber { get { return ((IReportCustomer)times).PhoneNumber; } }
        public string FaxNumber { get { return ((IReportCustomer)times).FaxNumber; } }
        public string MobileNumber { get { return ((IReportCustomer)times).MobileNumber; } }
        public string Notes { get { return ((IReportCustomer)times).Notes; } }
        public string VatRegNo { get { return ((IReportCustomer)times).VatRegNo; } }
        public bool IsCustomerDeleted { get { return ((IReportCustomer)times).IsCustomerDeleted; } }
        public string CustomerCode { get { return ((IReportCustomer)times).CustomerCode; } }
        public string ManualProjectImage { get { return ((IReportProject)times).ManualProjectImage; } }
        public string AutomaticProjectImage { get { return ((IReportProject)times).AutomaticProjectImage; } }
        public bool IsProjectTimeSet { get { return ((IReportProject)times).IsProjectTimeSet; } }
        public double SharedPool { get { return ((IReportProject)times).SharedPool; } }
        public double? ProjectChargingJourneyTime { get { return ((IReportProject)times).ProjectChargingJourneyTime; } }
        /// <summary>
        /// ProjectState and ManualProjectState are read from two separate members and are not
        /// reconciled here. Whatever precedence rule applies between them lives in the wrapped
        /// object or in the caller.
        /// </summary>
        public ProjectState ProjectState { get { return ((IReportProject)times).ProjectState; } }
        public ProjectState ManualProjectState { get { return ((IReportProject)times).ManualProjectState; } }
        public string ProjectStateDescription { get { return ((IReportProject)times).ProjectStateDescription; } }
        public bool DontInheritCommonTasks { get { return ((IReportProject)times).DontInheritCommonTasks; } }
        public bool IsOrderBased { get { return ((IReportProject)times).IsOrderBased; } }
        public string Account { get { return ((IReportProject)times).Account; } }
        public string CostCenter { get { return ((IReportProject)times).CostCenter; } }
        public OrderType OrderType { get { return ((IReportProject)times).OrderType; } }
        public bool IsPrivateSector { get { return ((IReportProject)times).IsPrivateSector; } }
        public bool IsPublicService { get { return ((IReportProject)times).IsPublicService; } }
        public bool IsSupplyOfTemporaryWorkers { get { return ((IReportProject)times).IsSupplyOfTemporaryWorkers; } }
        public bool IsServiceContract { get { return ((IReportProject)times).IsServiceContract; } }
        public bool IsContractToProduceAWork { get { return ((IReportProject)times).IsContractToProduceAWork; } }
        public string ContractId { get { return ((IReportProject)times).ContractId; } }
        public string PlaceOfServiceProvision { get { return ((IReportProject)times).PlaceOfServiceProvision; } }
        public int RoundPrecisionInMinutes { get { return ((IReportProject)times).RoundPrecisionInMinutes; } }
        public Rounding Rounding { get { return ((IReportProject)times).Rounding; } }
        public double YellowTrafficLight { get { return ((IReportProject)times).YellowTrafficLight; } }
        public double RedTrafficLight { get { return ((IReportProject)times).RedTrafficLight; } }
        public Guid? ProjectCustomerId { get { return ((IReportProject)times).ProjectCustomerId; } }
        public DateTime? ReportingDate { get { return ((IReportProject)times).ReportingDate; } }
        /// <summary>
        /// ProjectId is read from IReportProject. The Id override further down reads IReportEntity
        /// instead, so the two come from different interface members.
        /// </summary>
        public Guid ProjectId { get { return ((IReportProject)times).ProjectId; } }

        #endregion

        #region IReportProjectTime
        /// <summary>
        /// Date is the only member of this region that is public on the class. Its nullable value,
        /// including null, is returned unchanged.
        /// </summary>
        public DateTime? Date { get { return times.Date; } }
        #endregion

        #region IReportProjectUser
        /// <summary>
        /// UserId does not read a user-interface id. It returns IReportProjectUser.ProjectUserId,
        /// the same member that the ProjectUserId property reads, so the two properties report one
        /// value. Changing either getter alone would make them disagree.
        /// </summary>
        public Guid UserId { get { return ((IReportProjectUser)times).ProjectUserId; } }
        #endregion

        #region IReportUser
        public string LogonName { get { return ((IReportUser)times).LogonName; } }
        public string UserName { get { return ((IReportUser)times).UserName; } }
        public string Email { get { return ((IReportUser)times).Email; } }
        public bool IsUserInCoverage { get { return ((IReportUser)times).IsUserInCoverage; } }
        public string PersonnelNumber { get { return ((IReportUser)times).PersonnelNumber; } }
        public double DefaultOvertimeStartsAt { get { return ((IReportUser)times).DefaultOvertimeStartsAt; } }
        public bool DefaultExceptionForMinusWorkingTimeAccount { get { return ((IReportUser)times).DefaultExceptionForMinusWorkingTimeAccount; } }
        public LeaveCarryForward DefaultLeaveCarryForward { get { return ((IReportUser)times).DefaultLeaveCarryForward; } }
        public LeaveExpiration DefaultLeaveExpiration { get { return ((IReportUser)times).DefaultLeaveExpiration; } }
        public string TimeZone { get { return ((IReportUser)times).TimeZone; } }
        /// <summary>
        /// Marked [Obsolete] without a message, so any caller using it gets a compiler warning but
        /// still compiles.
        /// </summary>
        [Obsolete]
        public TimeZoneInfo TimeZoneInfo
        {
            get
            {
                // Recomputed on every read by passing the current TimeZone string to
                // UserStub.GetTimeZoneInfo; nothing is cached. How a null or unrecognised zone
                // name is handled depends entirely on that method.
                return TellaLin.Dao.Users.UserStub.GetTimeZoneInfo(this.TimeZone);
            }
        }
        public string BirthName { get { return ((IReportUser)times).BirthName; } }
        public string PrivatePostalAddress { get { return ((IReportUser)times).PrivatePostalAddress; } }
        public DateTime? Birthday { get { return ((IReportUser)times).Birthday; } }
        public string Birthplace { get { return ((IReportUser)times).Birthplace; } }
        public string Nationality { get { return ((IReportUser)times).Nationality; } }
        public DateTime? DateOfJoining { get { return ((IReportUser)times).DateOfJoining; } }
        public DateTime? DateOfLeaving { get { return ((IReportUser)times).DateOfLeaving; } }
        public string InsurancePolicyNumber { get { return ((IReportUser)times).InsurancePolicyNumber; } }
        public bool IsMainJob { get { return ((IReportUser)times).IsMainJob; } }
        public bool HasOtherJobs { get { return ((IReportUser)times).HasOtherJobs; } }
        public string JobDescription { get { return ((IReportUser)times).JobDescription; } }
        public string BankingInstitut { get { return ((IReportUser)times).BankingInstitut; } }
        public string InternationalBankAccountNumber { get { return ((IReportUser)times).InternationalBankAccountNumber; } }
        public string BankIdentifierCode { get { return ((IReportUser)times).BankIdentifierCode; } }
        public double HourlyWage { get { return ((IReportUser)times).HourlyWage; } }
        public double Salary { get { return ((IReportUser)times).Salary; } }
        public WorkContract DefaultWorkContract { get { return ((IReportUser)times).DefaultWorkContract; } }
        public bool IsEmployeeByDefault { get { return ((IReportUser)times).IsEmployeeByDefault; } }
        public bool IsFreelancerByDefault { get { return ((IReportUser)times).IsFreelancerByDefault; } }
        public bool IsWageworkerByDefault { get { return ((IReportUser)times).IsWageworkerByDefault; } }
        public bool IsShiftworkerByDefault { get { return ((IReportUser)times).IsShiftworkerByDefault; } }
        /// <summary>
        /// Rights is passed through as the wrapped object's UserRights value. No permission check
        /// happens in this getter.
        /// </summary>
        public UserRights Rights { get { return ((IReportUser)times).Rights; } }
        public OvertimeCutMode DefaultOvertimeCutMode { get { return ((IReportUser)times).DefaultOvertimeCutMode; } }
        public bool DefaultIsPaidOvertimeCalculated { get { return ((IReportUser)times).DefaultIsPaidOvertimeCalculated; } }
        public DateTime DefaultBeginOfWork { get { return ((IReportUser)times).DefaultBeginOfWork; } }
        public double? DefaultPaidTime { get { return ((IReportUser)times).DefaultPaidTime; } }
        public double DefaultLowerOvertimeLimit { get { return ((IReportUser)times).DefaultLowerOvertimeLimit; } }
        public bool IsDefaultWagePaymentBasedOnWorkingTimeModel { get { return ((IReportUser)times).IsDefaultWagePaymentBasedOnWorkingTimeModel; } }
        public bool IsDefaultWagePaymentBasedOnFixedQuotaOfHours { get { return ((IReportUser)times).IsDefaultWagePaymentBasedOnFixedQuotaOfHours; } }
        public bool IsDefaultWagePaymentBasedOnMaxQuotaOfHours { get { return ((IReportUser)times).IsDefaultWagePaymentBasedOnMaxQuotaOfHours; } }
        public bool IsDefaultWagePaymentBasedOnFixedQuotaOfHoursUntilLimit { get { return ((IReportUser)times).IsDefaultWagePaymentBasedOnFixedQuotaOfHoursUntilLimit; } }
        public WagePayment DefaultWagePayment { get { return ((IReportUser)times).DefaultWagePayment; } }
        public double PreviousOvertime { get { return ((IReportUser)times).PreviousOvertime; } }
        public double PreviousSickdays { get { return ((IReportUser)times).PreviousSickdays; } }
        public string SaveAsName { get { return ((IReportUser)times).SaveAsName; } }
        public double DefaultChargingJourneyTime { get { return ((IReportUser)times).DefaultChargingJourneyTime; } }
        public Guid DefaultRegionId { get { return ((IReportUser)times).DefaultRegionId; } }
        public string DefaultRegion { get { return ((IReportUser)times).DefaultRegion; } }
        public Guid DefaultCountryId { get { return ((IReportUser)times).DefaultCountryId; } }
        public string DefaultCountry { get { return ((IReportUser)times).DefaultCountry; } }
        /// <summary>
        /// Obsolete alias: DefaultDistrictId returns DefaultRegionId, so both properties always
        /// report the same id from the same member.
        /// </summary>
        [Obsolete]
        public Guid DefaultDistrictId { get { return ((IReportUser)times).DefaultRegionId; } }
        public double DefaultAnnualLeaveAsDays { get { return ((IReportUser)times).DefaultAnnualLeaveAsDays; } }
        /// <summary>
        /// Obsolete alias: DefaultAnnualVacation returns DefaultAnnualLeaveAsDays, not the nullable
        /// DefaultAnnualLeave. A caller switching away from this name should move to
        /// DefaultAnnualLeaveAsDays to keep the same value.
        /// </summary>
        [Obsolete]
        public double DefaultAnnualVacation { get { return ((IReportUser)times).DefaultAnnualLeaveAsDays; } }
        /// <summary>
        /// DefaultAnnualLeave (nullable) and DefaultAnnualLeaveAsDays (non-nullable) are separate
        /// members. The same split exists for the remaining and additional leave pairs below, and
        /// each getter reads only its own member.
        /// </summary>
        public double? DefaultAnnualLeave { get { return ((IReportUser)times).DefaultAnnualLeave; } }
        public LeaveCalculation DefaultLeaveCalculation { get { return ((IReportUser)times).DefaultLeaveCalculation; } }
        public double DefaultLeavePerDay { get { return ((IReportUser)times).DefaultLeavePerDay; } }
        public double DefaultMaximumOvertime { get { return ((IReportUser)times).DefaultMaximumOvertime; } }
        public LeaveSettting LeaveSettting { get { return ((IReportUser)times).LeaveSettting; } }
        public LeaveCalculation DefaultPreviousLeaveCalculation { get { return ((IReportUser)times).DefaultPreviousLeaveCalculation; } }
        public double DefaultPreviousLeavePerDay { get { return ((IReportUser)times).DefaultPreviousLeavePerDay; } }
        public double DefaultRemainingLeaveAsDays { get { return ((IReportUser)times).DefaultRemainingLeaveAsDays; } }
        public double? DefaultRemainingLeave { get { return ((IReportUser)times).DefaultRemainingLeave; } }
        public double DefaultAdditionalLeaveAsDays { get { return ((IReportUser)times).DefaultAdditionalLeaveAsDays; } }
        public double? DefaultAdditionalLeave { get { return ((IReportUser)times).DefaultAdditionalLeave; } }
        public string Team { get { return ((IReportUser)times).Team; } }
        public string Department { get { return ((IReportUser)times).Department; } }
        public string Branch { get { return ((IReportUser)times).Branch; } }
        public DateTime? LastSyncTime { get { return ((IReportUser)times).LastSyncTime; } }
        public UserAccountType UserAccountType { get { return ((IReportUser)times).UserAccountType; } }
        #endregion

        #region IReportEntity
        /// <summary>
        /// Overrides the base ReportEntity Id, so the wrapper reports the wrapped object's
        /// IReportEntity Id in place of the base implementation. Code that keys or compares report
        /// rows by Id therefore sees the wrapped entity's identity.
        /// </summary>
        public override Guid Id { get { return ((IReportEntity)times).Id; } }
        #endregion

        #region IReportProjectUser
        /// <summary>
        /// UserProjectId and ProjectUserId are two distinct IReportProjectUser members.
        /// ProjectUserId is also what UserId returns.
        /// </summary>
        public Guid UserProjectId { get { return ((IReportProjectUser)times).UserProjectId; } }
        public Guid ProjectUserId { get { return ((IReportProjectUser)times).ProjectUserId; } }
        /// <summary>
        /// The project-user overrides are nullable, and null is passed through unchanged. Combining
        /// them with the project-level defaults (for example, UserPricePerHour with
        /// ProjectPricePerHour) is left to callers.
        /// </summary>
        public bool? IsAllowedToUseProject { get { return ((IReportProjectUser)times).IsAllowedToUseProject; } }
        public double? UserPricePerHour { get { return ((IReportProjectUser)times).UserPricePerHour; } }
        public double? UserMaxWorkingTime { get { return ((IReportProjectUser)times).UserMaxWorkingTime; } }
        public Guid? UserCustomerId { get { return ((IReportProjectUser)times).UserCustomerId; } }
        public double? UserChargingJourneyTime { get { return ((IReportProjectUser)times).UserChargingJourneyTime; } }
        #endregion

        #region Compressed Props from AccountingTargets
        /// <summary>
        /// Unlike every other getter, these two dereference times.Project rather than casting the
        /// wrapped object. They throw NullReferenceException when the wrapped object's Project is
        /// null, even if all interface-based getters still work.
        /// </summary>
        public string FurtherAccountingDetails { get { return times.Project.FurtherAccountingDetails; } }
        public string ProjectCode { get { return times.Project.ProjectCode; } }
        #endregion

        #region IReportUser

        /// <summary>
        /// These ids sit beside the Team, Department and Branch name strings. Both the ids and the
        /// names come from IReportUser, read separately.
        /// </summary>
        public string UserCode { get { return ((IReportUser)times).UserCode; } }
        public System.Guid TeamId { get { return ((IReportUser)times).TeamId; } }
        public System.Guid DepartmentId { get { return ((IReportUser)times).DepartmentId; } }
        public System.Guid BranchId { get { return ((IReportUser)times).BranchId; } }

        #endregion

        #region IReportSalaryExport
        /// <summary>
        /// Salary-export values require the wrapped object to implement IReportSalaryExport. The
        /// nullable night-shift and Saturday split times return null unchanged when unset in the
        /// wrapped object.
        /// </summary>
        public double? NightShiftStartTime { get { return ((IReportSalaryExport)times).NightShiftStartTime; } }
        public double? NightShiftEndTime1 { get { return ((IReportSalaryExport)times).NightShiftEndTime1; } }
        public double? NightShiftEndTime2 { get { return ((IReportSalaryExport)times).NightShiftEndTime2; } }
        public double? SaturdaySplitTime { get { return ((IReportSalaryExport)times).SaturdaySplitTime; } }
        public string FixedSalaryTypeNo { get { return ((IReportSalaryExport)times).FixedSalaryTypeNo; } }
        public string TemporaryHourlyWageTypeNo { get { return ((IReportSalaryExport)times).TemporaryHourlyWageTypeNo; } }
        public string HourlyWageTypeNo { get { return ((IReportSalaryExport)times).HourlyWageTypeNo; } }
        public string SicknessTypeNo { get { return ((IReportSalaryExport)times).SicknessTypeNo; } }
        public string SicknessNotPaidTypeNo { get { return ((IReportSalaryExport)times).SicknessNotPaidTypeNo; } }
        public string LeaveTypeNo { get { return ((IReportSalaryExport)times).LeaveTypeNo; } }
        public string SpecialLeaveTypeNo { get { return ((IReportSalaryExport)times).SpecialLeaveTypeNo; } }
        public string PaidOvertimeTypeNo { get { return ((IReportSalaryExport)times).PaidOvertimeTypeNo; } }
        public string PaidOfficialBankHolidayTypeNo { get { return ((IReportSalaryExport)times).PaidOfficialBankHolidayTypeNo; } }
        public string OfficialBankHolidayTypeNo { get { return ((IReportSalaryExport)times).OfficialBankHolidayTypeNo; } }
        public string SaturdayWorkAmTypeNo { get { return ((IReportSalaryExport)times).SaturdayWorkAmTypeNo; } }
        public string SaturdayWorkPmTypeNo { get { return ((IReportSalaryExport)times).SaturdayWorkPmTypeNo; } }
        public string SundayWorkTypeNo { get { return ((IReportSalaryExport)times).SundayWorkTypeNo; } }
        public string NightShiftTypeNo { get { return ((IReportSalaryExport)times).NightShiftTypeNo; } }
        public string NightShiftCoreTypeNo { get { return ((IReportSalaryExport)times).NightShiftCoreTypeNo; } }
        public string OvertimeTypeNo { get { return ((IReportSalaryExport)times).OvertimeTypeNo; } }
        public string OnCallServiceTypeNo { get { return ((IReportSalaryExport)times).OnCallServiceTypeNo; } }
        public string ShortTimeWorkTypeNo { get { return ((IReportSalaryExport)times).ShortTimeWorkTypeNo; } }
        /// <summary>
        /// FurtherUserInformation sits among the salary-export members but casts to IReportUser. It
        /// therefore needs only the user interface, not IReportSalaryExport.
        /// </summary>
        public string FurtherUserInformation { get { return ((IReportUser)times).FurtherUserInformation; } }
        public string StatisticLeaveAsDaysTypeNo { get { return ((IReportSalaryExport)times).StatisticLeaveAsDaysTypeNo; } }
        public string StatisticSickAsDaysTypeNo { get { return ((IReportSalaryExport)times).StatisticSickAsDaysTypeNo; } }
        public string StatisticRemainingLeaveAsDaysTypeNo { get { return ((IReportSalaryExport)times).StatisticRemainingLeaveAsDaysTypeNo; } }
        public string StatisticWorkAccountTypeNo { get { return ((IReportSalaryExport)times).StatisticWorkAccountTypeNo; } }
        #endregion

        #region IReportUser
        /// <summary>
        /// FirstEntry, LastEntry and LockedUpTo are nullable and passed through without any
        /// conversion, so time-zone handling is whatever the wrapped object applied.
        /// </summary>
        public DateTime? FirstEntry { get { return ((IReportUser)times).FirstEntry; } }
        public DateTime? LastEntry { get { return ((IReportUser)times).LastEntry; } }
        public DateTime? LockedUpTo { get { return ((IReportUser)times).LockedUpTo; } }
        /// <summary>
        /// Obsolete alias: WorkContract returns DefaultWorkContract from IReportUser, so both
        /// properties report the same value.
        /// </summary>
        [Obsolete]
        public WorkContract WorkContract { get { return ((IReportUser)times).DefaultWorkContract; } }
        #endregion
    }
}
