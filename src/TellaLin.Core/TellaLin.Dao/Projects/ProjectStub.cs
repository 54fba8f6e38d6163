/*
 * Serializable, audited project record holding billing values, display colours, time limits,
 * accounting details, owner and parent links, life cycle and state. It also carries rounding and
 * booking rules and the project's tasks and user relations.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.Core;
using TellaLin.Enums.Projects;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Projects
{
    [Serializable]
    public class ProjectStub : AuditEntityStub, IProject
    {
        /// <summary>
        /// ProjectId has no storage of its own; it reads and writes the inherited Id, so setting
        /// ProjectId to some value g makes Id equal g, and the reverse.
        /// </summary>
        public Guid ProjectId { get => Id; set => Id = value; }
        public string Currency { get; set; }
        public Double PricePerHour { get; set; }
        public Double Vat { get; set; }
        public long TextColor { get; set; }
        public long BackgroundColor { get; set; }
        public string ProjectName { get; set; }
        public string ProjectDescription { get; set; }
        public bool IsProjectDeleted { get; set; }
        /// <summary>
        /// UserRelations and TaskList start as null; nothing in the stub creates them.
        /// </summary>
        public System.Collections.Generic.List<IProjectUserRelation> UserRelations { get; set; }
        public bool IsProjectTimeLimited { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Account { get; set; }
        public double? ChargingJourneyTime { get; set; }
        public string ContractId { get; set; }
        public string CostCenter { get; set; }
        public Guid CustomerId { get; set; }
        public Guid? DefaultTaskId { get; set; }
        public bool DontInheritCommonTasks { get; set; }
        public string FurtherAccountingDetails { get; set; }
        /// <summary>
        /// HasProjectTimesApproval, IsDescriptionMandatory and ShowAccountingDetails are nullable,
        /// so null is a third state kept apart from false.
        /// </summary>
        public bool? HasProjectTimesApproval { get; set; }
        public bool? IsDescriptionMandatory { get; set; }
        public bool IsMaxWorkingTimeExceedable { get; set; }
        public bool IsOrderBased { get; set; }
        public bool IsTaskMandatory { get; set; }
        public ProjectState ManualProjectState { get; set; }
        public double? MaxWorkingTime { get; set; }
        public OrderType OrderType { get; set; }
        /// <summary>
        /// ParentProjectId is a non-nullable Guid here, unlike the nullable ParentProjectId on
        /// IProjectSearch.
        /// </summary>
        public Guid ParentProjectId { get; set; }
        public string PlaceOfServiceProvision { get; set; }
        public ProjectAvailability ProjectAvailability { get; set; }
        public string ProjectCode { get; set; }
        public ProjectLifeCycle ProjectLifeCycle { get; set; }
        /// <summary>
        /// ProjectOwner and ProjectOwnerId are separate properties; the stub does not keep them in
        /// step.
        /// </summary>
        public ICoreUser ProjectOwner { get; set; }
        public Guid ProjectOwnerId { get; set; }
        public string ProjectStateDescription { get; set; }
        public double RedTrafficLight { get; set; }
        public int RoundPrecisionInMinutes { get; set; }
        public Rounding Rounding { get; set; }
        public BookingType BookingType { get; set; }
        public bool? ShowAccountingDetails { get; set; }
        public string SortContent { get; set; }
        public List<ITask> TaskList { get; set; }
        public double YellowTrafficLight { get; set; }
    }
}
