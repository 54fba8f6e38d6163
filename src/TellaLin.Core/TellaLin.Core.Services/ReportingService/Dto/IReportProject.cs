/*
 * Read-only contract for a project as reports see it. It inherits every customer member from
 * IReportCustomer and also exposes a nested Customer object. It covers identity and parent
 * project, dates, lifecycle and state, availability to users, order and contract classification,
 * pricing and VAT, time budgets and pools, rounding, display colours and images, and the project's
 * tasks and user relations.
 */
using System;
using System.Collections.Generic;
using TellaLin.Enums.Projects;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    public interface IReportProject : IReportCustomer
    {
        string Account { get; }
        string AutomaticProjectImage { get; }
        double AvailableWork { get; }
        /// <summary>
        /// Colours are carried as long values, not as a colour type.
        /// </summary>
        long BackgroundColor { get; }
        string ContractId { get; }
        string CostCenter { get; }
        string Currency { get; }
        /// <summary>
        /// Customer data is reachable three ways: the inherited flat members, this nested object,
        /// and ProjectCustomerId. Nothing in the contract forces them to agree.
        /// </summary>
        ReportCustomerDto Customer { get; }
        bool DontInheritCommonTasks { get; }
        DateTime? EndDate { get; }
        string FurtherAccountingDetails { get; }
        double HoursWorked { get; }
        Guid Id { get; }
        /// <summary>
        /// The three availability flags sit beside the ProjectAvailability enum, so implementers
        /// have to keep the flags and the enum in step.
        /// </summary>
        bool IsAvailableForAll { get; }
        bool IsAvailableForNone { get; }
        bool IsAvailableForSelected { get; }
        bool IsContractToProduceAWork { get; }
        bool IsOrderBased { get; }
        bool IsPrivateSector { get; }
        bool IsProjectActive { get; }
        bool IsProjectDeleted { get; }
        bool IsProjectDone { get; }
        bool IsProjectInPlanning { get; }
        bool IsProjectMaxWorkingTimeExceedable { get; }
        bool IsProjectTimeLimited { get; }
        bool IsProjectTimeSet { get; }
        bool IsPublicService { get; }
        bool IsServiceContract { get; }
        bool IsSupplyOfTemporaryWorkers { get; }
        string ManualProjectImage { get; }
        /// <summary>
        /// ManualProjectState sits next to ProjectState, and ManualProjectImage next to
        /// AutomaticProjectImage, so a manual and a separate value of state and image can both be
        /// carried.
        /// </summary>
        ProjectState ManualProjectState { get; }
        OrderType OrderType { get; }
        Guid ParentProjectId { get; }
        string PlaceOfServiceProvision { get; }
        double PrivatePool { get; }
        ProjectAvailability ProjectAvailability { get; }
        /// <summary>
        /// Nullable, so a project without a set journey time or maximum working time can report
        /// null rather than zero.
        /// </summary>
        double? ProjectChargingJourneyTime { get; }
        string ProjectCode { get; }
        Guid? ProjectCustomerId { get; }
        string ProjectDescription { get; }
        string ProjectDisplayName { get; }
        Guid ProjectId { get; }
        ProjectLifeCycle ProjectLifeCycle { get; }
        double? ProjectMaxWorkingTime { get; }
        int? ProjectMembersCount { get; }
        string ProjectName { get; }
        string ProjectOwner { get; }
        Guid ProjectOwnerId { get; }
        double ProjectPricePerHour { get; }
        ProjectState ProjectState { get; }
        string ProjectStateDescription { get; }
        double RedTrafficLight { get; }
        DateTime? ReportingDate { get; }
        /// <summary>
        /// Precision is a whole number of minutes and is read together with the Rounding enum
        /// value.
        /// </summary>
        int RoundPrecisionInMinutes { get; }
        Rounding Rounding { get; }
        double ScheduledWork { get; }
        double SharedPool { get; }
        DateTime? StartDate { get; }
        /// <summary>
        /// TaskList holds task objects while Tasks is a single string, and both are exposed.
        /// </summary>
        List<ReportTaskDto> TaskList { get; }
        string Tasks { get; }
        long TextColor { get; }
        /// <summary>
        /// Per-user settings for the project arrive as a list of ReportProjectUserDto.
        /// </summary>
        List<ReportProjectUserDto> UserRelations { get; }
        double Vat { get; }
        double YellowTrafficLight { get; }
    }
}
