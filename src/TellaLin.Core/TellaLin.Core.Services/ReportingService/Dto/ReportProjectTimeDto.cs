/*
 * Represents one user's time on one project as a report row. It serializes its own figures (hours,
 * scheduled and available work, price, journey and maximum time, date, pool type) and nests the
 * full project, user and project-user DTOs. Almost every interface member is implemented
 * explicitly and forwarded to those nested objects with null-conditional access, so a row with a
 * missing part still answers every member with null or a default instead of throwing. The
 * forwarding members carry no DataMember, so only the nested objects and the row's own figures are
 * serialized; everything else is read live from them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using TellaLin.Enums.Projects;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    /// <summary>
    /// The report interfaces hand on to Project, User and ProjectUser, as ReportTimeEntryDto does;
    /// the hours are the row's own (the user's on the project).
    /// </summary>
    [Serializable]
    [DataContract]
    public class ReportProjectTimeDto : ReportAuditEntityDto, IReportProjectTime, IReportProject, IReportUser, IReportProjectUser, IReportSalaryExport
    {
        /// <summary>
        /// This is the row's own journey time, separate from Project.ProjectChargingJourneyTime and
        /// ProjectUser.UserChargingJourneyTime. No code here chooses between the three.
        /// </summary>
        [DataMember]
        public double? ChargingJourneyTime { get; set; }

        /// <summary>
        /// This is the only date stored on the row itself. Project start, end and reporting dates
        /// come from Project through IReportProject.
        /// </summary>
        [DataMember]
        public DateTime? Date { get; set; }

        /// <summary>
        /// This is not serialized and returns the row's stored figure. For example, with
        /// UserHoursWorked 7.5 and Project.HoursWorked 120, it returns 7.5, never the project
        /// total.
        /// </summary>
        public double HoursWorked => UserHoursWorked;

        /// <summary>
        /// This is the row-level counterpart to ProjectUser.UserMaxWorkingTime and
        /// Project.ProjectMaxWorkingTime. When it is null, nothing here falls back to those values.
        /// </summary>
        [DataMember]
        public double? MaxWorkingTime { get; set; }

        /// <summary>
        /// This is a free string, not an enum. The class neither checks it nor relates it to the
        /// PrivatePool or SharedPool figures of Project.
        /// </summary>
        [DataMember]
        public string PoolType { get; set; }

        /// <summary>
        /// This is not nullable, so an unset price is 0. ProjectUser.UserPricePerHour and
        /// Project.ProjectPricePerHour remain separate values, reached through the explicit
        /// interface members.
        /// </summary>
        [DataMember]
        public double PricePerHour { get; set; }

        /// <summary>
        /// This is the source for every IReportProject member and, through the flattened customer
        /// properties of ReportProjectDto, every IReportCustomer member. When it is null, those
        /// members return null, false, 0 or Guid.Empty.
        /// </summary>
        [DataMember]
        public ReportProjectDto Project { get; set; }

        /// <summary>
        /// This is the source for the IReportProjectUser members only. It is a separate object from
        /// the entries in Project.UserRelations, and nothing here checks that they match.
        /// </summary>
        [DataMember]
        public ReportProjectUserDto ProjectUser { get; set; }

        /// <summary>
        /// This is not serialized. Like HoursWorked, it returns the row's UserScheduledWork rather
        /// than the project's ScheduledWork.
        /// </summary>
        public double ScheduledWork => UserScheduledWork;

        /// <summary>
        /// This is the source for both IReportUser and IReportSalaryExport. Both interfaces read
        /// the same properties, so their shared members always agree for one row.
        /// </summary>
        [DataMember]
        public ReportUserDto User { get; set; }

        /// <summary>
        /// This is read back through IReportProject.AvailableWork, so code that treats this row as
        /// a project gets the user's available work, not Project.AvailableWork.
        /// </summary>
        [DataMember]
        public double UserAvailableWork { get; set; }

        /// <summary>
        /// This is the stored figure behind HoursWorked. Set this one, because HoursWorked has no
        /// setter.
        /// </summary>
        [DataMember]
        public double UserHoursWorked { get; set; }

        /// <summary>
        /// This is the stored figure behind ScheduledWork, which is getter-only and cannot be set
        /// through the class.
        /// </summary>
        [DataMember]
        public double UserScheduledWork { get; set; }

        /// <summary>
        /// This is public rather than explicit, so it serves the class surface and implicitly any
        /// interface member with this name. A null Project gives Guid.Empty.
        /// </summary>
        public Guid ProjectId => Project?.ProjectId ?? Guid.Empty;

        /// <summary>
        /// This follows the same pattern as ProjectId but reads from User; a null User gives
        /// Guid.Empty.
        /// </summary>
        public Guid UserId => User?.UserId ?? Guid.Empty;

        /// <summary>
        /// This returns Project's own list reference, so adding to it also changes the nested
        /// project's TaskList. It is null when Project or its list is null.
        /// </summary>
        public System.Collections.Generic.List<ReportTaskDto> TaskList => Project?.TaskList;

        #region IReportProject

        /// <summary>
        /// Each member below reads the same-named member of Project. For value types it falls back
        /// to default when Project is null: 0 for numbers, false for flags, Guid.Empty for ids and
        /// the zero value for enums.
        /// </summary>
        string IReportProject.Account => Project?.Account;
        string IReportProject.AutomaticProjectImage => Project?.AutomaticProjectImage;
        /// <summary>
        /// This is the one exception in this region: it reads the row's UserAvailableWork, not
        /// Project.AvailableWork, even when Project is set.
        /// </summary>
        double IReportProject.AvailableWork => UserAvailableWork;
        long IReportProject.BackgroundColor => Project?.BackgroundColor ?? default;
        string IReportProject.ContractId => Project?.ContractId;
        string IReportProject.CostCenter => Project?.CostCenter;
        string IReportProject.Currency => Project?.Currency;
        /// <summary>
        /// This hands back the nested customer object itself, and is null when either Project or
        /// Project.Customer is null.
        /// </summary>
        ReportCustomerDto IReportProject.Customer => Project?.Customer;
        bool IReportProject.DontInheritCommonTasks => Project?.DontInheritCommonTasks ?? default;
        /// <summary>
        /// For nullable members the null-conditional result is already nullable. Null then means
        /// either no Project or a project with no value, and the two cases cannot be told apart
        /// here.
        /// </summary>
        DateTime? IReportProject.EndDate => Project?.EndDate;
        string IReportProject.FurtherAccountingDetails => Project?.FurtherAccountingDetails;
        /// <summary>
        /// This is explicit, so a caller holding the row as IReportProject gets the project's id
        /// rather than any Id the row itself exposes.
        /// </summary>
        Guid IReportProject.Id => Project?.Id ?? Guid.Empty;
        bool IReportProject.IsAvailableForAll => Project?.IsAvailableForAll ?? default;
        bool IReportProject.IsAvailableForNone => Project?.IsAvailableForNone ?? default;
        bool IReportProject.IsAvailableForSelected => Project?.IsAvailableForSelected ?? default;
        bool IReportProject.IsContractToProduceAWork => Project?.IsContractToProduceAWork ?? default;
        bool IReportProject.IsOrderBased => Project?.IsOrderBased ?? default;
        bool IReportProject.IsPrivateSector => Project?.IsPrivateSector ?? default;
        bool IReportProject.IsProjectActive => Project?.IsProjectActive ?? default;
        bool IReportProject.IsProjectDeleted => Project?.IsProjectDeleted ?? default;
        bool IReportProject.IsProjectDone => Project?.IsProjectDone ?? default;
        bool IReportProject.IsProjectInPlanning => Project?.IsProjectInPlanning ?? default;
        bool IReportProject.IsProjectMaxWorkingTimeExceedable => Project?.IsProjectMaxWorkingTimeExceedable ?? default;
        bool IReportProject.IsProjectTimeLimited => Project?.IsProjectTimeLimited ?? default;
        bool IReportProject.IsProjectTimeSet => Project?.IsProjectTimeSet ?? default;
        bool IReportProject.IsPublicService => Project?.IsPublicService ?? default;
        bool IReportProject.IsServiceContract => Project?.IsServiceContract ?? default;
        bool IReportProject.IsSupplyOfTemporaryWorkers => Project?.IsSupplyOfTemporaryWorkers ?? default;
        string IReportProject.ManualProjectImage => Project?.ManualProjectImage;
        /// <summary>
        /// Enums fall back to their zero value when Project is null, as OrderType,
        /// ProjectAvailability, ProjectLifeCycle and Rounding do below.
        /// </summary>
        ProjectState IReportProject.ManualProjectState => Project?.ManualProjectState ?? default;
        OrderType IReportProject.OrderType => Project?.OrderType ?? default;
        /// <summary>
        /// ParentProjectId and ProjectOwnerId fall back to Guid.Empty when Project is null. This is
        /// the same value a project with those ids unset carries.
        /// </summary>
        Guid IReportProject.ParentProjectId => Project?.ParentProjectId ?? default;
        string IReportProject.PlaceOfServiceProvision => Project?.PlaceOfServiceProvision;
        double IReportProject.PrivatePool => Project?.PrivatePool ?? default;
        ProjectAvailability IReportProject.ProjectAvailability => Project?.ProjectAvailability ?? default;
        double? IReportProject.ProjectChargingJourneyTime => Project?.ProjectChargingJourneyTime;
        string IReportProject.ProjectCode => Project?.ProjectCode;
        Guid? IReportProject.ProjectCustomerId => Project?.ProjectCustomerId;
        string IReportProject.ProjectDescription => Project?.ProjectDescription;
        string IReportProject.ProjectDisplayName => Project?.ProjectDisplayName;
        ProjectLifeCycle IReportProject.ProjectLifeCycle => Project?.ProjectLifeCycle ?? default;
        double? IReportProject.ProjectMaxWorkingTime => Project?.ProjectMaxWorkingTime;
        int? IReportProject.ProjectMembersCount => Project?.ProjectMembersCount;
        string IReportProject.ProjectName => Project?.ProjectName;
        string IReportProject.ProjectOwner => Project?.ProjectOwner;
        Guid IReportProject.ProjectOwnerId => Project?.ProjectOwnerId ?? default;
        double IReportProject.ProjectPricePerHour => Project?.ProjectPricePerHour ?? default;
        ProjectState IReportProject.ProjectState => Project?.ProjectState ?? default;
        string IReportProject.ProjectStateDescription => Project?.ProjectStateDescription;
        double IReportProject.RedTrafficLight => Project?.RedTrafficLight ?? default;
        DateTime? IReportProject.ReportingDate => Project?.ReportingDate;
        int IReportProject.RoundPrecisionInMinutes => Project?.RoundPrecisionInMinutes ?? default;
        Rounding IReportProject.Rounding => Project?.Rounding ?? default;
        double IReportProject.SharedPool => Project?.SharedPool ?? default;
        DateTime? IReportProject.StartDate => Project?.StartDate;
        string IReportProject.Tasks => Project?.Tasks;
        long IReportProject.TextColor => Project?.TextColor ?? default;
        /// <summary>
        /// This returns Project's list reference unchanged, so edits made through this member
        /// change the nested project.
        /// </summary>
        List<ReportProjectUserDto> IReportProject.UserRelations => Project?.UserRelations;
        double IReportProject.Vat => Project?.Vat ?? default;
        double IReportProject.YellowTrafficLight => Project?.YellowTrafficLight ?? default;

        #endregion

        #region IReportCustomer

        /// <summary>
        /// These read the flattened customer properties of ReportProjectDto, so they need both
        /// Project and Project.Customer. If either is null, the result is null, Guid.Empty or
        /// false.
        /// </summary>
        string IReportCustomer.ContactPerson => Project?.ContactPerson;
        string IReportCustomer.ContactPersonJobPosition => Project?.ContactPersonJobPosition;
        string IReportCustomer.CustomerCode => Project?.CustomerCode;
        Guid IReportCustomer.CustomerId => Project?.CustomerId ?? default;
        string IReportCustomer.CustomerName => Project?.CustomerName;
        string IReportCustomer.CustomerRefNr => Project?.CustomerRefNr;
        string IReportCustomer.EMailAddress => Project?.EMailAddress;
        string IReportCustomer.FaxNumber => Project?.FaxNumber;
        /// <summary>
        /// Two null checks stack here: Project?. in this class, then Customer?. inside
        /// ReportProjectDto. If either object is missing, the result is false.
        /// </summary>
        bool IReportCustomer.IsCustomerDeleted => Project?.IsCustomerDeleted ?? default;
        string IReportCustomer.MobileNumber => Project?.MobileNumber;
        string IReportCustomer.Notes => Project?.Notes;
        string IReportCustomer.PhoneNumber => Project?.PhoneNumber;
        string IReportCustomer.PostalAddress => Project?.PostalAddress;
        string IReportCustomer.VatRegNo => Project?.VatRegNo;
        string IReportCustomer.Website => Project?.Website;

        #endregion

        #region IReportUser

        /// <summary>
        /// Each member below reads the same-named property of User. Value types fall back to
        /// default when User is null.
        /// </summary>
        string IReportUser.BankIdentifierCode => User?.BankIdentifierCode;
        string IReportUser.BankingInstitut => User?.BankingInstitut;
        string IReportUser.BirthName => User?.BirthName;
        DateTime? IReportUser.Birthday => User?.Birthday;
        string IReportUser.Birthplace => User?.Birthplace;
        string IReportUser.Branch => User?.Branch;
        /// <summary>
        /// Ids such as BranchId, DefaultCountryId, DefaultRegionId, DepartmentId and TeamId become
        /// Guid.Empty when User is null, while their name strings become null.
        /// </summary>
        Guid IReportUser.BranchId => User?.BranchId ?? default;
        DateTime? IReportUser.DateOfJoining => User?.DateOfJoining;
        DateTime? IReportUser.DateOfLeaving => User?.DateOfLeaving;
        double? IReportUser.DefaultAdditionalLeave => User?.DefaultAdditionalLeave;
        double IReportUser.DefaultAdditionalLeaveAsDays => User?.DefaultAdditionalLeaveAsDays ?? default;
        double? IReportUser.DefaultAnnualLeave => User?.DefaultAnnualLeave;
        double IReportUser.DefaultAnnualLeaveAsDays => User?.DefaultAnnualLeaveAsDays ?? default;
        /// <summary>
        /// DateTime has no null, so a missing User gives DateTime.MinValue here, which callers may
        /// need to treat as unset.
        /// </summary>
        DateTime IReportUser.DefaultBeginOfWork => User?.DefaultBeginOfWork ?? default;
        double IReportUser.DefaultChargingJourneyTime => User?.DefaultChargingJourneyTime ?? default;
        string IReportUser.DefaultCountry => User?.DefaultCountry;
        Guid IReportUser.DefaultCountryId => User?.DefaultCountryId ?? default;
        bool IReportUser.DefaultExceptionForMinusWorkingTimeAccount => User?.DefaultExceptionForMinusWorkingTimeAccount ?? default;
        bool IReportUser.DefaultIsPaidOvertimeCalculated => User?.DefaultIsPaidOvertimeCalculated ?? default;
        /// <summary>
        /// When User is null, leave and overtime settings fall back to the zero value of their
        /// enums, and their numeric companions fall back to 0.
        /// </summary>
        LeaveCalculation IReportUser.DefaultLeaveCalculation => User?.DefaultLeaveCalculation ?? default;
        LeaveCarryForward IReportUser.DefaultLeaveCarryForward => User?.DefaultLeaveCarryForward ?? default;
        LeaveExpiration IReportUser.DefaultLeaveExpiration => User?.DefaultLeaveExpiration ?? default;
        double IReportUser.DefaultLeavePerDay => User?.DefaultLeavePerDay ?? default;
        double IReportUser.DefaultLowerOvertimeLimit => User?.DefaultLowerOvertimeLimit ?? default;
        double IReportUser.DefaultMaximumOvertime => User?.DefaultMaximumOvertime ?? default;
        OvertimeCutMode IReportUser.DefaultOvertimeCutMode => User?.DefaultOvertimeCutMode ?? default;
        double IReportUser.DefaultOvertimeStartsAt => User?.DefaultOvertimeStartsAt ?? default;
        double? IReportUser.DefaultPaidTime => User?.DefaultPaidTime;
        LeaveCalculation IReportUser.DefaultPreviousLeaveCalculation => User?.DefaultPreviousLeaveCalculation ?? default;
        double IReportUser.DefaultPreviousLeavePerDay => User?.DefaultPreviousLeavePerDay ?? default;
        string IReportUser.DefaultRegion => User?.DefaultRegion;
        Guid IReportUser.DefaultRegionId => User?.DefaultRegionId ?? default;
        double? IReportUser.DefaultRemainingLeave => User?.DefaultRemainingLeave;
        double IReportUser.DefaultRemainingLeaveAsDays => User?.DefaultRemainingLeaveAsDays ?? default;
        WagePayment IReportUser.DefaultWagePayment => User?.DefaultWagePayment ?? default;
        WorkContract IReportUser.DefaultWorkContract => User?.DefaultWorkContract ?? default;
        string IReportUser.Department => User?.Department;
        Guid IReportUser.DepartmentId => User?.DepartmentId ?? default;
        string IReportUser.Email => User?.Email;
        DateTime? IReportUser.FirstEntry => User?.FirstEntry;
        string IReportUser.FixedSalaryTypeNo => User?.FixedSalaryTypeNo;
        string IReportUser.FurtherUserInformation => User?.FurtherUserInformation;
        bool IReportUser.HasOtherJobs => User?.HasOtherJobs ?? default;
        string IReportUser.HealthInsuranceId => User?.HealthInsuranceId;
        string IReportUser.HealthInsuranceName => User?.HealthInsuranceName;
        string IReportUser.HealthInsurancePolicyNumber => User?.HealthInsurancePolicyNumber;
        HealthInsuranceType IReportUser.HealthInsuranceType => User?.HealthInsuranceType ?? default;
        double IReportUser.HourlyWage => User?.HourlyWage ?? default;
        string IReportUser.HourlyWageTypeNo => User?.HourlyWageTypeNo;
        /// <summary>
        /// This is explicit, so a caller holding the row as IReportUser gets the user's id, not the
        /// project's id that IReportProject.Id returns.
        /// </summary>
        Guid IReportUser.Id => User?.Id ?? default;
        string IReportUser.InsurancePolicyNumber => User?.InsurancePolicyNumber;
        string IReportUser.InternationalBankAccountNumber => User?.InternationalBankAccountNumber;
        bool IReportUser.IsDefaultWagePaymentBasedOnFixedQuotaOfHours => User?.IsDefaultWagePaymentBasedOnFixedQuotaOfHours ?? default;
        bool IReportUser.IsDefaultWagePaymentBasedOnFixedQuotaOfHoursUntilLimit => User?.IsDefaultWagePaymentBasedOnFixedQuotaOfHoursUntilLimit ?? default;
        bool IReportUser.IsDefaultWagePaymentBasedOnMaxQuotaOfHours => User?.IsDefaultWagePaymentBasedOnMaxQuotaOfHours ?? default;
        bool IReportUser.IsDefaultWagePaymentBasedOnWorkingTimeModel => User?.IsDefaultWagePaymentBasedOnWorkingTimeModel ?? default;
        bool IReportUser.IsEmployeeByDefault => User?.IsEmployeeByDefault ?? default;
        bool IReportUser.IsFreelancerByDefault => User?.IsFreelancerByDefault ?? default;
        bool IReportUser.IsMainJob => User?.IsMainJob ?? default;
        bool IReportUser.IsShiftworkerByDefault => User?.IsShiftworkerByDefault ?? default;
        bool IReportUser.IsUserInCoverage => User?.IsUserInCoverage ?? default;
        bool IReportUser.IsWageworkerByDefault => User?.IsWageworkerByDefault ?? default;
        string IReportUser.JobDescription => User?.JobDescription;
        DateTime? IReportUser.LastEntry => User?.LastEntry;
        DateTime? IReportUser.LastSyncTime => User?.LastSyncTime;
        LeaveSettting IReportUser.LeaveSettting => User?.LeaveSettting ?? default;
        string IReportUser.LeaveTypeNo => User?.LeaveTypeNo;
        DateTime? IReportUser.LockedUpTo => User?.LockedUpTo;
        string IReportUser.LogonName => User?.LogonName;
        string IReportUser.Nationality => User?.Nationality;
        string IReportUser.NightShiftCoreTypeNo => User?.NightShiftCoreTypeNo;
        double? IReportUser.NightShiftEndTime1 => User?.NightShiftEndTime1;
        double? IReportUser.NightShiftEndTime2 => User?.NightShiftEndTime2;
        double? IReportUser.NightShiftStartTime => User?.NightShiftStartTime;
        string IReportUser.NightShiftTypeNo => User?.NightShiftTypeNo;
        string IReportUser.OfficialBankHolidayTypeNo => User?.OfficialBankHolidayTypeNo;
        string IReportUser.OnCallServiceTypeNo => User?.OnCallServiceTypeNo;
        string IReportUser.OvertimeTypeNo => User?.OvertimeTypeNo;
        string IReportUser.PaidOfficialBankHolidayTypeNo => User?.PaidOfficialBankHolidayTypeNo;
        string IReportUser.PaidOvertimeTypeNo => User?.PaidOvertimeTypeNo;
        string IReportUser.PersonnelNumber => User?.PersonnelNumber;
        double IReportUser.PreviousOvertime => User?.PreviousOvertime ?? default;
        double IReportUser.PreviousSickdays => User?.PreviousSickdays ?? default;
        string IReportUser.PrivatePostalAddress => User?.PrivatePostalAddress;
        string IReportUser.RegisteredInCountry => User?.RegisteredInCountry;
        /// <summary>
        /// With User null, the rights become the zero value of UserRights, not null.
        /// </summary>
        UserRights IReportUser.Rights => User?.Rights ?? default;
        double IReportUser.Salary => User?.Salary ?? default;
        double? IReportUser.SaturdaySplitTime => User?.SaturdaySplitTime;
        string IReportUser.SaturdayWorkAmTypeNo => User?.SaturdayWorkAmTypeNo;
        string IReportUser.SaturdayWorkPmTypeNo => User?.SaturdayWorkPmTypeNo;
        string IReportUser.SaveAsName => User?.SaveAsName;
        string IReportUser.ShortTimeWorkTypeNo => User?.ShortTimeWorkTypeNo;
        string IReportUser.SicknessNotPaidTypeNo => User?.SicknessNotPaidTypeNo;
        string IReportUser.SicknessTypeNo => User?.SicknessTypeNo;
        string IReportUser.SpecialLeaveTypeNo => User?.SpecialLeaveTypeNo;
        string IReportUser.StatisticLeaveAsDaysTypeNo => User?.StatisticLeaveAsDaysTypeNo;
        string IReportUser.StatisticRemainingLeaveAsDaysTypeNo => User?.StatisticRemainingLeaveAsDaysTypeNo;
        string IReportUser.StatisticSickAsDaysTypeNo => User?.StatisticSickAsDaysTypeNo;
        string IReportUser.StatisticWorkAccountTypeNo => User?.StatisticWorkAccountTypeNo;
        string IReportUser.SundayWorkTypeNo => User?.SundayWorkTypeNo;
        string IReportUser.Team => User?.Team;
        Guid IReportUser.TeamId => User?.TeamId ?? default;
        string IReportUser.TemporaryHourlyWageTypeNo => User?.TemporaryHourlyWageTypeNo;
        string IReportUser.TimeZone => User?.TimeZone;
        UserAccountType IReportUser.UserAccountType => User?.UserAccountType ?? default;
        string IReportUser.UserAddressAddition => User?.UserAddressAddition;
        string IReportUser.UserCity => User?.UserCity;
        string IReportUser.UserCode => User?.UserCode;
        string IReportUser.UserCountry => User?.UserCountry;
        string IReportUser.UserFaxNumber => User?.UserFaxNumber;
        string IReportUser.UserFirstName => User?.UserFirstName;
        /// <summary>
        /// UserGender and UserAccountType likewise give their enums' zero value when there is no
        /// User.
        /// </summary>
        Gender IReportUser.UserGender => User?.UserGender ?? default;
        string IReportUser.UserLastName => User?.UserLastName;
        string IReportUser.UserMobileNumber => User?.UserMobileNumber;
        string IReportUser.UserName => User?.UserName;
        string IReportUser.UserPhoneNumber => User?.UserPhoneNumber;
        string IReportUser.UserPostcode => User?.UserPostcode;
        string IReportUser.UserPrefix => User?.UserPrefix;
        string IReportUser.UserRoomNumber => User?.UserRoomNumber;
        string IReportUser.UserStreet => User?.UserStreet;
        string IReportUser.UserStreetNumber => User?.UserStreetNumber;
        string IReportUser.UserSuffix => User?.UserSuffix;
        string IReportUser.UserTitle => User?.UserTitle;

        #endregion

        #region IReportSalaryExport

        /// <summary>
        /// These repeat the type numbers and the night-shift and Saturday times of IReportUser,
        /// reading the same User properties. A salary export and a user report of one row therefore
        /// always see equal values.
        /// </summary>
        string IReportSalaryExport.FixedSalaryTypeNo => User?.FixedSalaryTypeNo;
        string IReportSalaryExport.HourlyWageTypeNo => User?.HourlyWageTypeNo;
        string IReportSalaryExport.LeaveTypeNo => User?.LeaveTypeNo;
        string IReportSalaryExport.NightShiftCoreTypeNo => User?.NightShiftCoreTypeNo;
        /// <summary>
        /// The night-shift and Saturday times stay nullable, so null covers both a missing User and
        /// a user with no time set.
        /// </summary>
        double? IReportSalaryExport.NightShiftEndTime1 => User?.NightShiftEndTime1;
        double? IReportSalaryExport.NightShiftEndTime2 => User?.NightShiftEndTime2;
        double? IReportSalaryExport.NightShiftStartTime => User?.NightShiftStartTime;
        string IReportSalaryExport.NightShiftTypeNo => User?.NightShiftTypeNo;
        string IReportSalaryExport.OfficialBankHolidayTypeNo => User?.OfficialBankHolidayTypeNo;
        string IReportSalaryExport.OnCallServiceTypeNo => User?.OnCallServiceTypeNo;
        string IReportSalaryExport.OvertimeTypeNo => User?.OvertimeTypeNo;
        string IReportSalaryExport.PaidOfficialBankHolidayTypeNo => User?.PaidOfficialBankHolidayTypeNo;
        string IReportSalaryExport.PaidOvertimeTypeNo => User?.PaidOvertimeTypeNo;
        double? IReportSalaryExport.SaturdaySplitTime => User?.SaturdaySplitTime;
        string IReportSalaryExport.SaturdayWorkAmTypeNo => User?.SaturdayWorkAmTypeNo;
        string IReportSalaryExport.SaturdayWorkPmTypeNo => User?.SaturdayWorkPmTypeNo;
        string IReportSalaryExport.ShortTimeWorkTypeNo => User?.ShortTimeWorkTypeNo;
        string IReportSalaryExport.SicknessNotPaidTypeNo => User?.SicknessNotPaidTypeNo;
        string IReportSalaryExport.SicknessTypeNo => User?.SicknessTypeNo;
        string IReportSalaryExport.SpecialLeaveTypeNo => User?.SpecialLeaveTypeNo;
        string IReportSalaryExport.StatisticLeaveAsDaysTypeNo => User?.StatisticLeaveAsDaysTypeNo;
        string IReportSalaryExport.StatisticRemainingLeaveAsDaysTypeNo => User?.StatisticRemainingLeaveAsDaysTypeNo;
        string IReportSalaryExport.StatisticSickAsDaysTypeNo => User?.StatisticSickAsDaysTypeNo;
        string IReportSalaryExport.StatisticWorkAccountTypeNo => User?.StatisticWorkAccountTypeNo;
        string IReportSalaryExport.SundayWorkTypeNo => User?.SundayWorkTypeNo;
        string IReportSalaryExport.TemporaryHourlyWageTypeNo => User?.TemporaryHourlyWageTypeNo;

        #endregion

        #region IReportProjectUser

        /// <summary>
        /// These read only ProjectUser. A row whose ProjectUser is null answers null for the
        /// nullable members and Guid.Empty for the two ids, even if Project.UserRelations holds a
        /// matching relation.
        /// </summary>
        bool? IReportProjectUser.IsAllowedToUseProject => ProjectUser?.IsAllowedToUseProject;
        Guid IReportProjectUser.ProjectUserId => ProjectUser?.ProjectUserId ?? default;
        /// <summary>
        /// These are not combined with the row's own ChargingJourneyTime, MaxWorkingTime or
        /// PricePerHour; each interface reads its own source.
        /// </summary>
        double? IReportProjectUser.UserChargingJourneyTime => ProjectUser?.UserChargingJourneyTime;
        Guid? IReportProjectUser.UserCustomerId => ProjectUser?.UserCustomerId;
        double? IReportProjectUser.UserMaxWorkingTime => ProjectUser?.UserMaxWorkingTime;
        double? IReportProjectUser.UserPricePerHour => ProjectUser?.UserPricePerHour;
        /// <summary>
        /// UserProjectId is a separate value from the row's ProjectId and from Project.ProjectId,
        /// and nothing here checks that they agree.
        /// </summary>
        Guid IReportProjectUser.UserProjectId => ProjectUser?.UserProjectId ?? default;

        #endregion
    }
}
