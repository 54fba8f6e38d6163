/*
 * Wraps one reporting row for display. A ReportTimeEntry holds a reference to a source
 * IReportTimeEntry and answers almost every time-entry, user, project, task, workday, customer and
 * salary-export property by reading that source when asked. Only the text and background colours
 * and the viewing system are stored on the wrapper itself. The constructor starts the colours from
 * the source and may then replace them with a colour pair from the client settings, taking the
 * first matching case among break-only virtual rows, changed rows, incomplete rows and virtual
 * data-preview rows. A few members derive values instead of passing them through: the project
 * life-cycle flags, the end of work, the duration-entry test, and the obsolete TimeSpan and
 * DateTime views built from decimal-hour fields.
 */
namespace TellaLin.UIDataModel.Reports
{
    using PrilaVia.Utils;
    using PrilaVia.Utils.IoC;
    using System;
    using System.Collections.Generic;
    using TellaLin.Core.Services.AuthenticationService.Dto;
    using TellaLin.Core.Services.ReportingService.Dto;
    using TellaLin.Enums.Projects;
    using TellaLin.Enums.TimeEntries;
    using TellaLin.Enums.Users;
    using TellaLin.Enums.Settings;
    using TellaLin.UIDataModel.Settings;

    /// <summary>
    /// Marked serializable; the serialized state is the entry reference plus the backing fields of
    /// ViewingSystem, TextColor and BackgroundColor, since every other member is a getter without
    /// storage of its own.
    /// </summary>
    [Serializable]
    public class ReportTimeEntry : ReportEntity, IReportTimeEntry
    {
        /// <summary>
        /// Source row behind every delegating getter; it is readonly and assigned only by the
        /// three-argument constructor. After the parameterless constructor it stays null, so any
        /// getter that reads it needs an instance built from a source entry.
        /// </summary>
        private readonly IReportTimeEntry entry;

        /// <summary>
        /// Creates an instance with no source: entry is null, both colours are zero and
        /// ViewingSystem has its default value, so only TextColor, BackgroundColor and
        /// ViewingSystem can be used without reading entry.
        /// </summary>
        public ReportTimeEntry() { }

        /// <summary>
        /// Removes the millisecond component by subtracting it, so 10:15:30.250 becomes
        /// 10:15:30.000; ticks finer than one millisecond are left in place. Used by the obsolete
        /// BreakTime and WorktimeAsDateTime views.
        /// </summary>
        private DateTime Strip(DateTime value)
        {
            return value.AddMilliseconds(-value.Millisecond);
        }

        /// <summary>
        /// Builds the display row from a source entry, the viewing system and client settings that
        /// supply replacement colour pairs. The checks run as one else-if chain, so at most one
        /// settings pair is applied and an earlier case wins over a later one; for example, a
        /// changed row whose Usage is IgnoreIncomplete gets the updated colours, not the missing
        /// ones.
        /// </summary>
        public ReportTimeEntry(IReportTimeEntry sourceEntry, ViewingSystem viewingSystemParameter, IRegTpClientSettings clientSettings)
        {
            // Must come first, because IsVirtual, BreakTime100, Worktime100, LastUpdate, Created
            // and Usage in the checks below all read through entry.
            this.entry = sourceEntry;
            this.ViewingSystem = viewingSystemParameter;
            // Start from the source colours; these remain in effect when none of the cases below
            // matches.
            this.BackgroundColor = this.entry.BackgroundColor;
            this.TextColor = this.entry.TextColor;
            // Resolves the authentication object from the IoC kernel on every construction; its
            // permission list decides whether change highlighting can apply at all.
            var taskService = IoC.Kernel.Get<TpAuthentication>();
            // Only this exact permission string is matched; without it the changed-row case is
            // skipped regardless of the ShowChanges setting.
            var hasTimeStemplSearchAccess = taskService.Permissions.Contains("lastUpdate@access");
            // Break-only virtual row: virtual, some break time and a work time of exactly zero.
            // For example, IsVirtual true with BreakTime100 0.5 and Worktime100 0 picks the break
            // colours; the same row with Worktime100 0.25 falls through to the later checks.
            if (this.IsVirtual && this.BreakTime100 > 0 && this.Worktime100 == 0)
            {
                this.TextColor = clientSettings.BreakTextColor;
                this.BackgroundColor = clientSettings.BreakBackgroundColor;
            }
            else if (hasTimeStemplSearchAccess && clientSettings.ShowChanges && !TimeHelper.EqualsCreated(this.LastUpdate, this.Created, 5))
            {
                // Reached only when the user holds the permission, ShowChanges is on and
                // TimeHelper.EqualsCreated(LastUpdate, Created, 5) is false. The && chain
                // short-circuits, so EqualsCreated runs only when the first two conditions hold,
                // and a break-only virtual row never gets this far.
                this.TextColor = clientSettings.UpdatedTextColor;
                this.BackgroundColor = clientSettings.UpdatedBackgroundColor;
            }
            else if (Usage == TimeEntryType.IgnoreIncomplete)
            {
                // Incomplete rows get the missing colours whether or not they are virtual, unless
                // an earlier case has already matched.
                this.TextColor = clientSettings.MissingTextColor;
                this.BackgroundColor = clientSettings.MissingBackgroundColor;
            }
            else if (Usage == TimeEntryType.DataPreview && IsVirtual)
            {
                // Data-preview rows are recoloured only when they are virtual; a non-virtual
                // data-preview row keeps the source colours.
                this.TextColor = clientSettings.DataPreviewTextColor; ;
                this.BackgroundColor = clientSettings.DataPreviewBackgroundColor;
            }
        }

        /// <summary>
        /// Stored from the constructor argument and settable afterwards; unlike most members it is
        /// not read from entry.
        /// </summary>
        public ViewingSystem ViewingSystem { get; set; }
        #region Interface
        #region IReportTimeEntry interface
        /// <summary>
        /// These explicit implementations are reachable only through an IReportTimeEntry reference
        /// and return the nested DTOs of the source.
        /// </summary>
        ReportProjectDto IReportTimeEntry.Project { get { return this.entry.Project; } }
        ReportProjectUserDto IReportTimeEntry.ProjectUser { get { return this.entry.ProjectUser; } }
        ReportUserDto IReportTimeEntry.User { get { return this.entry.User; } }
        ReportTaskDto IReportTimeEntry.Task { get { return this.entry.Task; } }
        ReportWorkdayDto IReportTimeEntry.Workday { get { return this.entry.Workday; } }
        /// <summary>
        /// The two Customer implementations differ. IReportTimeEntry.Customer returns the source
        /// entry's customer, while IReportProject.Customer returns the customer of the source's
        /// project, so the result depends on which interface the caller uses.
        /// </summary>
        ReportCustomerDto IReportTimeEntry.Customer { get { return this.entry.Customer; } }
        ReportCustomerDto IReportProject.Customer { get { return this.entry.Project.Customer; } }
        /// <summary>
        /// These are plain pass-throughs: each read goes to the source at call time, and nothing is
        /// kept on the wrapper.
        /// </summary>
        public double PaidWorkTime100 { get { return this.entry.PaidWorkTime100; } }
        public double NetAmount { get { return this.entry.NetAmount; } }
        public double GrossAmount { get { return this.entry.GrossAmount; } }
        public Guid CreatedBy { get { return this.entry.CreatedBy; } }
        /// <summary>
        /// The constructor compares Created and LastUpdate to decide whether the row is highlighted
        /// as changed.
        /// </summary>
        public DateTime Created { get { return this.entry.Created; } }
        public Guid LastUpdateBy { get { return this.entry.LastUpdateBy; } }
        public DateTime LastUpdate { get { return this.entry.LastUpdate; } }
        #endregion
        #region IReportUser interface
        /// <summary>
        /// User fields of the source row, passed through unchanged; nullable ones such as
        /// DefaultPaidTime and DefaultAnnualLeave hand null on to the caller as is.
        /// </summary>
        public string LogonName { get { return this.entry.LogonName; } }
        public UserRights Rights { get { return this.entry.Rights; } }
        public OvertimeCutMode DefaultOvertimeCutMode { get { return this.entry.DefaultOvertimeCutMode; } }
        public bool DefaultIsPaidOvertimeCalculated { get { return this.entry.DefaultIsPaidOvertimeCalculated; } }
        public DateTime DefaultBeginOfWork { get { return this.entry.DefaultBeginOfWork; } }
        public double? DefaultPaidTime { get { return this.entry.DefaultPaidTime; } }
        public WagePayment DefaultWagePayment { get { return this.entry.DefaultWagePayment; } }
        public double DefaultLowerOvertimeLimit { get { return this.entry.DefaultLowerOvertimeLimit; } }
        public bool IsDefaultWagePaymentBasedOnWorkingTimeModel { get { return this.entry.IsDefaultWagePaymentBasedOnWorkingTimeModel; } }
        public bool IsDefaultWagePaymentBasedOnFixedQuotaOfHours { get { return this.entry.IsDefaultWagePaymentBasedOnFixedQuotaOfHours; } }
        public bool IsDefaultWagePaymentBasedOnMaxQuotaOfHours { get { return this.entry.IsDefaultWagePaymentBasedOnMaxQuotaOfHours; } }
        public bool IsDefaultWagePaymentBasedOnFixedQuotaOfHoursUntilLimit { get { return this.entry.IsDefaultWagePaymentBasedOnFixedQuotaOfHoursUntilLimit; } }
        public double PreviousOvertime { get { return this.entry.PreviousOvertime; } }
        public double PreviousSickdays { get { return this.entry.PreviousSickdays; } }
        public string UserName { get { return this.entry.UserName; } }
        public string SaveAsName { get { return this.entry.SaveAsName; } }
        public double DefaultChargingJourneyTime { get { return this.entry.DefaultChargingJourneyTime; } }
        public Guid DefaultRegionId { get { return this.entry.DefaultRegionId; } }
        public string DefaultRegion { get { return this.entry.DefaultRegion; } }
        public Guid DefaultCountryId { get { return this.entry.DefaultCountryId; } }
        public string DefaultCountry { get { return this.entry.DefaultCountry; } }
        public double DefaultAnnualLeaveAsDays { get { return this.entry.DefaultAnnualLeaveAsDays; } }
        public double? DefaultAnnualLeave { get { return this.entry.DefaultAnnualLeave; } }
        public LeaveCalculation DefaultLeaveCalculation { get { return this.entry.DefaultLeaveCalculation; } }
        public double DefaultLeavePerDay { get { return this.entry.DefaultLeavePerDay; } }
        public double DefaultMaximumOvertime { get { return this.entry.DefaultMaximumOvertime; } }
        public LeaveSettting LeaveSettting { get { return this.entry.LeaveSettting; } }
        public LeaveCalculation DefaultPreviousLeaveCalculation { get { return this.entry.DefaultPreviousLeaveCalculation; } }
        public double DefaultPreviousLeavePerDay { get { return this.entry.DefaultPreviousLeavePerDay; } }
        public double DefaultRemainingLeaveAsDays { get { return this.entry.DefaultRemainingLeaveAsDays; } }
        public double? DefaultRemainingLeave { get { return this.entry.DefaultRemainingLeave; } }
        public double DefaultAdditionalLeaveAsDays { get { return this.entry.DefaultAdditionalLeaveAsDays; } }
        public bool IsWageworkerByDefault { get { return this.entry.IsWageworkerByDefault; } }
        public bool IsShiftworkerByDefault { get { return this.entry.IsShiftworkerByDefault; } }
        public double? DefaultAdditionalLeave { get { return this.entry.DefaultAdditionalLeave; } }
        public string Team { get { return this.entry.Team; } }
        public string Department { get { return this.entry.Department; } }
        public string Branch { get { return this.entry.Branch; } }
        public DateTime? LastSyncTime { get { return this.entry.LastSyncTime; } }
        public UserAccountType UserAccountType { get { return this.entry.UserAccountType; } }
        public string Email { get { return this.entry.Email; } }
        public bool IsUserInCoverage { get { return this.entry.IsUserInCoverage; } }
        public string PersonnelNumber { get { return this.entry.PersonnelNumber; } }
        public double DefaultOvertimeStartsAt { get { return this.entry.DefaultOvertimeStartsAt; } }
        public bool DefaultExceptionForMinusWorkingTimeAccount { get { return this.entry.DefaultExceptionForMinusWorkingTimeAccount; } }
        public LeaveCarryForward DefaultLeaveCarryForward { get { return this.entry.DefaultLeaveCarryForward; } }
        public LeaveExpiration DefaultLeaveExpiration { get { return this.entry.DefaultLeaveExpiration; } }
        public string TimeZone { get { return this.entry.TimeZone; } }
        public string BirthName { get { return this.entry.BirthName; } }
        public string PrivatePostalAddress { get { return this.entry.PrivatePostalAddress; } }
        public DateTime? Birthday { get { return this.entry.Birthday; } }
        public string Birthplace { get { return this.entry.Birthplace; } }
        public string Nationality { get { return this.entry.Nationality; } }
        public DateTime? DateOfJoining { get { return this.entry.DateOfJoining; } }
        public DateTime? DateOfLeaving { get { return this.entry.DateOfLeaving; } }
        public string InsurancePolicyNumber { get { return this.entry.InsurancePolicyNumber; } }
        public bool IsMainJob { get { return this.entry.IsMainJob; } }
        public bool HasOtherJobs { get { return this.entry.HasOtherJobs; } }
        public string JobDescription { get { return this.entry.JobDescription; } }
        public string BankingInstitut { get { return this.entry.BankingInstitut; } }
        public string InternationalBankAccountNumber { get { return this.entry.InternationalBankAccountNumber; } }
        public string BankIdentifierCode { get { return this.entry.BankIdentifierCode; } }
        public double HourlyWage { get { return this.entry.HourlyWage; } }
        public double Salary { get { return this.entry.Salary; } }
        public WorkContract DefaultWorkContract { get { return this.entry.DefaultWorkContract; } }
        public bool IsEmployeeByDefault { get { return this.entry.IsEmployeeByDefault; } }
        public bool IsFreelancerByDefault { get { return this.entry.IsFreelancerByDefault; } }
        #endregion

        #region IReportProject interface
        /// <summary>
        /// ProjectDisplayName and ProjectName both return the source's display name; the source's
        /// own ProjectName value is exposed only by the obsolete ProjectNameId.
        /// </summary>
        public string ProjectDisplayName { get { return this.entry.ProjectDisplayName; } }
        public string ProjectName { get { return this.entry.ProjectDisplayName; } }
        /// <summary>
        /// Each of the four life-cycle flags compares ProjectLifeCycle with one member. For a Done
        /// project only IsProjectDone is true, and a life-cycle value other than these four leaves
        /// all four flags false.
        /// </summary>
        public bool IsProjectDeleted { get { return this.entry.ProjectLifeCycle == ProjectLifeCycle.Deleted; } }
        public bool IsProjectDone { get { return this.entry.ProjectLifeCycle == ProjectLifeCycle.Done; } }
        public bool IsProjectActive { get { return this.entry.ProjectLifeCycle == ProjectLifeCycle.Active; } }
        public bool IsProjectInPlanning { get { return this.entry.ProjectLifeCycle == ProjectLifeCycle.Planning; } }
        public ProjectLifeCycle ProjectLifeCycle { get { return this.entry.ProjectLifeCycle; } }
        public bool IsProjectTimeLimited { get { return this.entry.IsProjectTimeLimited; } }
        public DateTime? StartDate { get { return this.entry.StartDate; } }
        public DateTime? EndDate { get { return this.entry.EndDate; } }
        public List<ReportTaskDto> TaskList { get { return this.entry.TaskList; } }
        public string Tasks { get { return this.entry.Tasks; } }
        public bool IsAvailableForNone { get { return this.entry.IsAvailableForNone; } }
        public List<ReportProjectUserDto> UserRelations { get { return this.entry.UserRelations; } }
        public int? ProjectMembersCount { get { return this.entry.ProjectMembersCount; } }
        public double? ProjectMaxWorkingTime { get { return this.entry.ProjectMaxWorkingTime; } }
        public bool IsProjectMaxWorkingTimeExceedable { get { return this.entry.IsProjectMaxWorkingTimeExceedable; } }
        public double? MaxWorkingTime { get { return this.entry.MaxWorkingTime; } }
        public string ProjectOwner { get { return this.entry.ProjectOwner; } }
        public string Currency { get { return this.entry.Currency; } }
        public double ProjectPricePerHour { get { return this.entry.ProjectPricePerHour; } }
        public double PricePerHour { get { return this.entry.PricePerHour; } }
        public double CalculatedPricePerHour { get { return this.entry.CalculatedPricePerHour; } }
        public double Vat { get { return this.entry.Vat; } }
        /// <summary>
        /// The two colour properties are the only display state kept on the wrapper; they hold the
        /// values chosen in the constructor, and setting them later leaves the source entry's
        /// colours untouched.
        /// </summary>
        public long TextColor { get; set; }
        public long BackgroundColor { get; set; }
        public string CreatedByUser { get { return this.entry.CreatedByUser; } }
        public string LastUpdateByUser { get { return this.entry.LastUpdateByUser; } }
        public string ProjectDescription { get { return this.entry.ProjectDescription; } }
        /// <summary>
        /// Rounding settings are passed through; this class applies no rounding to any of the hour
        /// values it returns.
        /// </summary>
        public int RoundPrecisionInMinutes { get { return this.entry.RoundPrecisionInMinutes; } }
        public Rounding Rounding { get { return this.entry.Rounding; } }
        public double YellowTrafficLight { get { return this.entry.YellowTrafficLight; } }
        public double RedTrafficLight { get { return this.entry.RedTrafficLight; } }
        public double? ProjectChargingJourneyTime { get { return this.entry.ProjectChargingJourneyTime; } }
        #endregion

        #region Time entry, task, workday and customer details
        /// <summary>
        /// Time-entry fields. The *100 values are hours as decimal numbers, which is how the
        /// obsolete views convert them with TimeSpan.FromHours; for example, Worktime100 7.75 is 7
        /// hours 45 minutes.
        /// </summary>
        public Guid TimeEntryId { get { return this.entry.TimeEntryId; } }
        public double Worktime100 { get { return this.entry.Worktime100; } }
        public Guid UserId { get { return this.entry.UserId; } }
        public DateTime LogonTime { get { return this.entry.LogonTime; } }
        public bool IsImportant { get { return this.entry.IsImportant; } }
        public bool IsOnSite { get { return this.entry.IsOnSite; } }
        /// <summary>
        /// GetValueOrDefault turns a missing logoff into DateTime.MinValue, so null and an explicit
        /// MinValue look the same here; code that must tell them apart has to use the
        /// IReportTimeEntry view below.
        /// </summary>
        public DateTime LogoffTime { get { return this.entry.LogoffTime.GetValueOrDefault(); } }
        /// <summary>
        /// This explicit implementation keeps the nullable value for callers holding an
        /// IReportTimeEntry reference.
        /// </summary>
        DateTime? IReportTimeEntry.LogoffTime => this.entry.LogoffTime;
        public string Description { get { return this.entry.Description; } }
        public bool IsTaskDeleted { get { return this.entry.IsTaskDeleted; } }
        /// <summary>
        /// Usage selects the incomplete and data-preview colour cases in the constructor.
        /// </summary>
        public TimeEntryType Usage { get { return this.entry.Usage; } }
        public double CostFactor { get { return this.entry.CostFactor; } }
        public bool IsWorkTime { get { return this.entry.IsWorkTime; } }
        public bool IsTakeOvertime { get { return this.entry.IsTakeOvertime; } }
        public bool IsSpecialLeave { get { return this.entry.IsSpecialLeave; } }
        public bool IsAbsence { get { return this.entry.IsAbsence; } }
        public bool IsCutTime { get { return this.entry.IsCutTime; } }
        public bool IsPublicHoliday { get { return this.entry.IsPublicHoliday; } }
        public bool IsSickness { get { return this.entry.IsSickness; } }
        public bool IsSicknessNotPaid { get { return this.entry.IsSicknessNotPaid; } }
        public bool IsLeave { get { return this.entry.IsLeave; } }
        public bool IsDrivingTime { get { return this.entry.IsDrivingTime; } }
        public bool IsDataPreview { get { return this.entry.IsDataPreview; } }
        public bool IsOnCallService { get { return this.entry.IsOnCallService; } }
        /// <summary>
        /// Compares the nullable source value with MinValue, so only an explicit MinValue counts as
        /// a duration entry. A null logoff yields false even though the public LogoffTime reports
        /// MinValue for it.
        /// </summary>
        public bool IsDurationEntry { get { return this.entry.LogoffTime == DateTime.MinValue; } }
        public bool IsNotInvoiced { get { return this.entry.IsNotInvoiced; } }
        /// <summary>
        /// BreakTime100, Worktime100 and IsVirtual together decide the break colour case in the
        /// constructor.
        /// </summary>
        public double BreakTime100 { get { return this.entry.BreakTime100; } }
        public double Duration100 { get { return this.entry.Duration100; } }
        /// <summary>
        /// The AsDay and AsDays values come from the source as it computed them; this class does no
        /// conversion between the hour and day forms.
        /// </summary>
        public double DurationAsDay { get { return this.entry.DurationAsDay; } }
        public double LeaveAsDays { get { return this.entry.LeaveAsDays; } }
        public double Leave100 { get { return this.entry.Leave100; } }
        public double SickAsDays { get { return this.entry.SickAsDays; } }
        public double Sick100 { get { return this.entry.Sick100; } }
        public double SickNotPaidAsDays { get { return this.entry.SickNotPaidAsDays; } }
        public double SickNotPaid100 { get { return this.entry.SickNotPaid100; } }
        public double DrivingTimeAsDays { get { return this.entry.DrivingTimeAsDays; } }
        public double DrivingTime100 { get { return this.entry.DrivingTime100; } }
        public double TakenOvertimeAsDays { get { return this.entry.TakenOvertimeAsDays; } }
        public double TakenOvertime100 { get { return this.entry.TakenOvertime100; } }
        public double OnCallServiceAsDays { get { return this.entry.OnCallServiceAsDays; } }
        public double OnCallService100 { get { return this.entry.OnCallService100; } }
        public bool IsPaid { get { return this.entry.IsPaid; } }
        public int Days { get { return this.entry.Days; } }
        public bool IsVirtual { get { return this.entry.IsVirtual; } }
        public Guid? ProjectCustomerId { get { return this.entry.ProjectCustomerId; } }
        public DateTime? ReportingDate { get { return this.entry.ReportingDate; } }
        public Guid ProjectId { get { return this.entry.ProjectId; } }
        public Guid ParentProjectId { get { return this.entry.ParentProjectId; } }
        public ProjectAvailability ProjectAvailability { get { return this.entry.ProjectAvailability; } }
        public bool IsAvailableForAll { get { return this.entry.IsAvailableForAll; } }
        public bool IsAvailableForSelected { get { return this.entry.IsAvailableForSelected; } }
        public Guid ProjectOwnerId { get { return this.entry.ProjectOwnerId; } }
        public Guid TaskId { get { return this.entry.TaskId; } }
        public string TaskName { get { return this.entry.TaskName; } }
        public string TaskCode { get { return this.entry.TaskCode; } }
        public double WorktimeFactor { get { return this.entry.WorktimeFactor; } }
        public string WorkTypeNo { get { return this.entry.WorkTypeNo; } }
        public string OtherTypeNo { get { return this.entry.OtherTypeNo; } }
        public TimeRestriction WorkTimeRestriction { get { return this.entry.WorkTimeRestriction; } }
        public double? MaxTaskWorkingTimePerDay { get { return this.entry.MaxTaskWorkingTimePerDay; } }
        public string TaskNameId { get { return this.entry.TaskNameId; } }
        public string TaskDescription { get { return this.entry.TaskDescription; } }
        public bool HasToWork { get { return this.entry.HasToWork; } }
        public double WorkmodelDefinedWorkTime { get { return this.entry.WorkmodelDefinedWorkTime; } }
        public double WorkmodelDefinedPaidTime { get { return this.entry.WorkmodelDefinedPaidTime; } }
        public double WorkmodelDefinedBreakTime { get { return this.entry.WorkmodelDefinedBreakTime; } }
        public DateTime BeginOfWork { get { return this.entry.BeginOfWork; } }
        /// <summary>
        /// Computed rather than passed through: BeginOfWork plus EstimatedWorkTime hours, so 08:00
        /// plus 7.5 gives 15:30. A sum that passes midnight lands on the next day.
        /// </summary>
        public DateTime EndOfWork { get { return this.BeginOfWork.AddHours(this.EstimatedWorkTime); } }
        public bool IsBreakDefined { get { return this.entry.IsBreakDefined; } }
        public double ForceBreakAbove { get { return this.entry.ForceBreakAbove; } }
        public double EstimatedDuration { get { return this.entry.EstimatedDuration; } }
        public double EstimatedWorkTime { get { return this.entry.EstimatedWorkTime; } }
        public double EstimatedPaidTime { get { return this.entry.EstimatedPaidTime; } }
        public double EstimatedBreakTime { get { return this.entry.EstimatedBreakTime; } }
        public double FractionOfDay { get { return this.entry.FractionOfDay; } }
        public double EstimatedFractionOfDay { get { return this.entry.EstimatedFractionOfDay; } }
        public bool IsShortTimeWorkToday { get { return this.entry.IsShortTimeWorkToday; } }
        public bool HasToWorkRegular { get { return this.entry.HasToWorkRegular; } }
        public double WorkmodelDefinedWorkTimeRegular { get { return this.entry.WorkmodelDefinedWorkTimeRegular; } }
        public double WorkmodelDefinedPaidTimeRegular { get { return this.entry.WorkmodelDefinedPaidTimeRegular; } }
        public double WorkmodelDefinedBreakTimeRegular { get { return this.entry.WorkmodelDefinedBreakTimeRegular; } }
        public DateTime BeginOfWorkRegular { get { return this.entry.BeginOfWorkRegular; } }
        /// <summary>
        /// Taken straight from the source, unlike EndOfWork, which is derived from BeginOfWork and
        /// EstimatedWorkTime.
        /// </summary>
        public DateTime EndOfWorkRegular { get { return this.entry.EndOfWorkRegular; } }
        public bool IsBreakDefinedRegular { get { return this.entry.IsBreakDefinedRegular; } }
        public double ForceBreakAboveRegular { get { return this.entry.ForceBreakAboveRegular; } }
        public double EstimatedDurationRegular { get { return this.entry.EstimatedDurationRegular; } }
        public double EstimatedWorkTimeRegular { get { return this.entry.EstimatedWorkTimeRegular; } }
        public double EstimatedPaidTimeRegular { get { return this.entry.EstimatedPaidTimeRegular; } }
        public double EstimatedBreakTimeRegular { get { return this.entry.EstimatedBreakTimeRegular; } }
        public double FractionOfDayRegular { get { return this.entry.FractionOfDayRegular; } }
        public double EstimatedFractionOfDayRegular { get { return this.entry.EstimatedFractionOfDayRegular; } }
        public double WorktimeOffset { get { return this.entry.WorktimeOffset; } }
        public bool DynamicWorktime { get { return this.entry.DynamicWorktime; } }
        public DateTime? BeginOfCoreTime { get { return this.entry.BeginOfCoreTime; } }
        public DateTime? EndOfCoreTime { get { return this.entry.EndOfCoreTime; } }
        public Guid CustomerId { get { return this.entry.CustomerId; } }
        public double? ChargingJourneyTime { get { return this.entry.ChargingJourneyTime; } }
        public ProjectState ProjectState { get { return this.entry.ProjectState; } }
        public ProjectState ManualProjectState { get { return this.entry.ManualProjectState; } }
        public string ProjectStateDescription { get { return this.entry.ProjectStateDescription; } }
        public bool DontInheritCommonTasks { get { return this.entry.DontInheritCommonTasks; } }
        public bool IsOrderBased { get { return this.entry.IsOrderBased; } }
        public string Account { get { return this.entry.Account; } }
        public string CostCenter { get { return this.entry.CostCenter; } }
        public OrderType OrderType { get { return this.entry.OrderType; } }
        public bool IsPrivateSector { get { return this.entry.IsPrivateSector; } }
        public bool IsPublicService { get { return this.entry.IsPublicService; } }
        public bool IsSupplyOfTemporaryWorkers { get { return this.entry.IsSupplyOfTemporaryWorkers; } }
        public bool IsServiceContract { get { return this.entry.IsServiceContract; } }
        public bool IsContractToProduceAWork { get { return this.entry.IsContractToProduceAWork; } }
        public string ContractId { get { return this.entry.ContractId; } }
        public string PlaceOfServiceProvision { get { return this.entry.PlaceOfServiceProvision; } }
        public string ManualProjectImage { get { return this.entry.ManualProjectImage; } }
        public string AutomaticProjectImage { get { return this.entry.AutomaticProjectImage; } }
        public bool IsProjectTimeSet { get { return this.entry.IsProjectTimeSet; } }
        public double SharedPool { get { return this.entry.SharedPool; } }
        public double PrivatePool { get { return this.entry.PrivatePool; } }
        public double ScheduledWork { get { return this.entry.ScheduledWork; } }
        public double HoursWorked { get { return this.entry.HoursWorked; } }
        public double AvailableWork { get { return this.entry.AvailableWork; } }
        public string CustomerName { get { return this.entry.CustomerName; } }
        public string CustomerRefNr { get { return this.entry.CustomerRefNr; } }
        public string Website { get { return this.entry.Website; } }
        public string ContactPerson { get { return this.entry.ContactPerson; } }
        public string ContactPersonJobPosition { get { return this.entry.ContactPersonJobPosition; } }
        public string EMailAddress { get { return this.entry.EMailAddress; } }
        public string PostalAddress { get { return this.entry.PostalAddress; } }
        public string PhoneNumber { get { return this.entry.PhoneNumber; } }
        public string FaxNumber { get { return this.entry.FaxNumber; } }
        public string MobileNumber { get { return this.entry.MobileNumber; } }
        public string Notes { get { return this.entry.Notes; } }
        public string VatRegNo { get { return this.entry.VatRegNo; } }
        public bool IsCustomerDeleted { get { return this.entry.IsCustomerDeleted; } }
        public string CustomerCode { get { return this.entry.CustomerCode; } }
        public bool IsNonRegularWorkday { get { return this.entry.IsNonRegularWorkday; } }
        public string BankHoliday { get { return this.entry.BankHoliday; } }
        /// <summary>
        /// Surcharge, weekend, holiday and cut-time amounts are decimal-hour values passed through
        /// without conversion.
        /// </summary>
        public double NightSurchargeCoretime100 { get { return this.entry.NightSurchargeCoretime100; } }
        public double NightSurchargeTime100 { get { return this.entry.NightSurchargeTime100; } }
        public double NightSurchargeTimeComplete100 { get { return this.entry.NightSurchargeTimeComplete100; } }
        public double SaturdayWorktimeAm100 { get { return this.entry.SaturdayWorktimeAm100; } }
        public double SaturdayWorktimePm100 { get { return this.entry.SaturdayWorktimePm100; } }
        public double SaturdayWorktime100 { get { return this.entry.SaturdayWorktime100; } }
        public double SundayWorktime100 { get { return this.entry.SundayWorktime100; } }
        public double PublicHolidayWorktime100 { get { return this.entry.PublicHolidayWorktime100; } }
        public double CutTime100 { get { return this.entry.CutTime100; } }
        public double SurchargedOvertime100 { get { return this.entry.SurchargedOvertime100; } }
        /// <summary>
        /// Geo fields are nullable and passed through as is, so a missing position reaches the
        /// caller as null.
        /// </summary>
        public double? LogonLatitude { get { return this.entry.LogonLatitude; } }
        public double? LogonLongitude { get { return this.entry.LogonLongitude; } }
        public double? LogonGeoAccuracy { get { return this.entry.LogonGeoAccuracy; } }
        public string LogonGeoAddress { get { return this.entry.LogonGeoAddress; } }
        public double? LogoffLatitude { get { return this.entry.LogoffLatitude; } }
        public double? LogoffLongitude { get { return this.entry.LogoffLongitude; } }
        public double? LogoffGeoAccuracy { get { return this.entry.LogoffGeoAccuracy; } }
        public string LogoffGeoAddress { get { return this.entry.LogoffGeoAddress; } }
        public string LogonOrigin { get { return this.entry.LogonOrigin; } }
        public string LogoffOrigin { get { return this.entry.LogoffOrigin; } }
        public string TechnicalTags { get { return this.entry.TechnicalTags; } }
        public bool IsBankHolidayInherited { get { return this.entry.IsBankHolidayInherited; } }
        #endregion

        #region IReportProjectUser interface
        /// <summary>
        /// Per-user overrides of project settings. The nullable ones pass null on unchanged, and
        /// this wrapper does not fall back to the project-level values when they are null.
        /// </summary>
        public Guid UserProjectId { get { return this.entry.UserProjectId; } }
        public Guid ProjectUserId { get { return this.entry.ProjectUserId; } }
        public bool? IsAllowedToUseProject { get { return this.entry.IsAllowedToUseProject; } }
        public double? UserPricePerHour { get { return this.entry.UserPricePerHour; } }
        public double? UserMaxWorkingTime { get { return this.entry.UserMaxWorkingTime; } }
        public Guid? UserCustomerId { get { return this.entry.UserCustomerId; } }
        public double? UserChargingJourneyTime { get { return this.entry.UserChargingJourneyTime; } }
        #endregion

        #region Further project and user details
        public string FurtherAccountingDetails { get { return this.entry.FurtherAccountingDetails; } }
        public string ProjectCode { get { return this.entry.ProjectCode; } }
        public string UserCode { get { return this.entry.UserCode; } }
        public Guid TeamId { get { return this.entry.TeamId; } }
        public Guid DepartmentId { get { return this.entry.DepartmentId; } }
        public Guid BranchId { get { return this.entry.BranchId; } }
        public string FurtherUserInformation { get { return this.entry.FurtherUserInformation; } }
        public Nullable<DateTime> FirstEntry { get { return this.entry.FirstEntry; } }
        public Nullable<DateTime> LastEntry { get { return this.entry.LastEntry; } }
        public Nullable<DateTime> LockedUpTo { get { return this.entry.LockedUpTo; } }
        #endregion

        #region Deprecated

        /// <summary>
        /// The obsolete members either turn decimal-hour fields into TimeSpan or DateTime values or
        /// return existing values under older names; they read the same source and store nothing.
        /// </summary>
        [Obsolete]
        public TimeSpan PaidWorkTime
        {
            get
            {
                // TimeSpan.FromHours turns 8.5 into 8:30:00; it throws OverflowException for
                // values beyond the TimeSpan range and ArgumentException for NaN.
                return TimeSpan.FromHours(this.entry.PaidWorkTime100);
            }
        }

        /// <summary>
        /// Returns the same value as DefaultWorkContract.
        /// </summary>
        [Obsolete]
        public WorkContract WorkContract { get { return this.entry.DefaultWorkContract; } }

        /// <summary>
        /// Returns the same value as DefaultRegionId.
        /// </summary>
        [Obsolete]
        public Guid DefaultDistrictId { get { return this.entry.DefaultRegionId; } }

        /// <summary>
        /// Returns the same value as DefaultAnnualLeaveAsDays.
        /// </summary>
        [Obsolete]
        public double DefaultAnnualVacation { get { return this.entry.DefaultAnnualLeaveAsDays; } }

        /// <summary>
        /// Returns the source's ProjectName, which the current ProjectName property does not expose
        /// because that property returns the display name.
        /// </summary>
        [Obsolete]
        public string ProjectNameId { get { return this.entry.ProjectName; } }

        /// <summary>
        /// Returns the same value as CreatedByUser.
        /// </summary>
        [Obsolete]
        public string CreatedByUserName { get { return this.entry.CreatedByUser; } }

        /// <summary>
        /// Returns the same value as LastUpdateByUser.
        /// </summary>
        [Obsolete]
        public string LastUpdateByUserName { get { return this.entry.LastUpdateByUser; } }

        /// <summary>
        /// Time of day of the logon as decimal hours, with the date dropped: 13:30 gives 13.5.
        /// </summary>
        [Obsolete]
        public double LogonTime100 { get { return this.entry.LogonTime.TimeOfDay.TotalHours; } }

        /// <summary>
        /// Reads the defaulted LogoffTime, so a missing logoff gives 0 rather than an exception.
        /// </summary>
        [Obsolete]
        public double LogoffTime100 { get { return this.LogoffTime.TimeOfDay.TotalHours; } }

        [Obsolete]
        public DateTime BreakTime
        {
            // Adds the break hours to today's local midnight and strips milliseconds, so
            // BreakTime100 0.75 gives today at 00:45:00. Values of 24 or more roll into a later
            // date, and the date part follows the day on which the property is read.
            get { return this.Strip(DateTime.Today.AddHours(this.BreakTime100)); }
        }

        /// <summary>
        /// Date part of the logon, with the time set to midnight.
        /// </summary>
        [Obsolete]
        public DateTime LogonDate { get { return this.entry.LogonTime.Date; } }

        /// <summary>
        /// Uses the defaulted LogoffTime, so a missing logoff yields the date of DateTime.MinValue.
        /// </summary>
        [Obsolete]
        public DateTime LogoffDate { get { return this.LogoffTime.Date; } }

        /// <summary>
        /// Same hours-to-TimeSpan conversion as PaidWorkTime, applied to Duration100; the Leave,
        /// Sick, DrivingTime, TakenOvertime and Worktime views below follow the same pattern with
        /// their own fields.
        /// </summary>
        [Obsolete]
        public TimeSpan DurationTimeSpan
        {
            get
            {
                return TimeSpan.FromHours(this.entry.Duration100);
            }
        }

        [Obsolete]
        public TimeSpan Leave
        {
            get
            {
                return TimeSpan.FromHours(this.entry.Leave100);
            }
        }

        [Obsolete]
        public TimeSpan Sick
        {
            get
            {
                return TimeSpan.FromHours(this.entry.Sick100);
            }
        }

        [Obsolete]
        public TimeSpan DrivingTime
        {
            get
            {
                return TimeSpan.FromHours(this.entry.DrivingTime100);
            }
        }

        [Obsolete]
        public TimeSpan TakenOvertime
        {
            get
            {
                return TimeSpan.FromHours(this.entry.TakenOvertime100);
            }
        }

        [Obsolete]
        public TimeSpan Worktime
        {
            get
            {
                return TimeSpan.FromHours(this.entry.Worktime100);
            }
        }

        [Obsolete]
        public DateTime WorktimeAsDateTime
        {
            get
            {
                // Adds the Worktime span to TimeHelper.Today and strips milliseconds, so
                // Worktime100 2.25 gives a point 2 hours 15 minutes after that value. Through
                // Worktime it inherits the exceptions of TimeSpan.FromHours.
                return Strip(TimeHelper.Today.Add(this.Worktime));
            }
        }

        /// <summary>
        /// Differs from Worktime100 only in the casing of its name; both return the same source
        /// value.
        /// </summary>
        [Obsolete]
        public double WorkTime100 { get { return this.entry.Worktime100; } }


        #endregion

        #region ReportEntity interface
        /// <summary>
        /// Overrides the base entity Id with the source entry's Id, so the wrapper and its source
        /// report the same Id value.
        /// </summary>
        public override Guid Id { get { return this.entry.Id; } }
        #endregion
        #region IReportSalaryExport interface
        /// <summary>
        /// Salary-export fields are passed through; the night-shift and Saturday split times are
        /// nullable doubles and reach the caller as null when the source has none.
        /// </summary>
        public double? NightShiftStartTime => this.entry.NightShiftStartTime;
        public double? NightShiftEndTime1 => this.entry.NightShiftEndTime1;
        public double? NightShiftEndTime2 => this.entry.NightShiftEndTime2;
        public double? SaturdaySplitTime => this.entry.SaturdaySplitTime;
        public string FixedSalaryTypeNo => this.entry.FixedSalaryTypeNo;
        public string TemporaryHourlyWageTypeNo => this.entry.TemporaryHourlyWageTypeNo;
        public string HourlyWageTypeNo => this.entry.HourlyWageTypeNo;
        public string SicknessTypeNo => this.entry.SicknessTypeNo;
        public string SicknessNotPaidTypeNo => this.entry.SicknessNotPaidTypeNo;
        public string LeaveTypeNo => this.entry.LeaveTypeNo;
        public string SpecialLeaveTypeNo => this.entry.SpecialLeaveTypeNo;
        public string PaidOvertimeTypeNo => this.entry.PaidOvertimeTypeNo;
        public string PaidOfficialBankHolidayTypeNo => this.entry.PaidOfficialBankHolidayTypeNo;
        public string OfficialBankHolidayTypeNo => this.entry.OfficialBankHolidayTypeNo;
        public string SaturdayWorkAmTypeNo => this.entry.SaturdayWorkAmTypeNo;
        public string SaturdayWorkPmTypeNo => this.entry.SaturdayWorkPmTypeNo;
        public string SundayWorkTypeNo => this.entry.SundayWorkTypeNo;
        public string NightShiftTypeNo => this.entry.NightShiftTypeNo;
        public string NightShiftCoreTypeNo => this.entry.NightShiftCoreTypeNo;
        public string OvertimeTypeNo => this.entry.OvertimeTypeNo;
        public string OnCallServiceTypeNo => this.entry.OnCallServiceTypeNo;
        public string ShortTimeWorkTypeNo => this.entry.ShortTimeWorkTypeNo;
        public string StatisticLeaveAsDaysTypeNo => this.entry.StatisticLeaveAsDaysTypeNo;
        public string StatisticSickAsDaysTypeNo => this.entry.StatisticSickAsDaysTypeNo;
        public string StatisticRemainingLeaveAsDaysTypeNo => this.entry.StatisticRemainingLeaveAsDaysTypeNo;
        public string StatisticWorkAccountTypeNo => this.entry.StatisticWorkAccountTypeNo;
        #endregion
        #endregion

        /// <summary>
        /// Further pass-throughs outside the interface regions; BookingDate and Date are separate
        /// source values and are returned as given.
        /// </summary>
        public DateTime BookingDate => this.entry.BookingDate;
        public DateTime Date => this.entry.Date;
        public string EveningShiftTypeNo => this.entry.EveningShiftTypeNo;
        public double EveningSurchargeTime100 => this.entry.EveningSurchargeTime100;
        public string MorningShiftTypeNo => this.entry.MorningShiftTypeNo;
        public double MorningSurchargeTime100 => this.entry.MorningSurchargeTime100;
        public double WorktimeAsDays => this.entry.WorktimeAsDays;
    }
}
