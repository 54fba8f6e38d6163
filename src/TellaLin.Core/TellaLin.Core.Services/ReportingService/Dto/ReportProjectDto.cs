/*
 * Describes one project for reports: its settings, state flags, pools, pricing, dates and colours
 * as serialized members, plus its customer, task list and user relations as nested DTOs. The
 * customer is stored as a single ReportCustomerDto, and the read-only properties at the end
 * flatten its fields onto the project, so callers read customer data without touching the nested
 * object. ReportProjectTimeDto wraps an instance of this class and forwards most of these values,
 * so a change here reaches that class too.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using TellaLin.Enums.Projects;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    [Serializable]
    [DataContract]
    public class ReportProjectDto : ReportAuditEntityDto, IReportProject
    {
        [DataMember]
        public string Account { get; set; }

        [DataMember]
        public string AutomaticProjectImage { get; set; }

        [DataMember]
        public double AvailableWork { get; set; }

        [DataMember]
        public long BackgroundColor { get; set; }

        [DataMember]
        public string ContractId { get; set; }

        [DataMember]
        public string CostCenter { get; set; }

        [DataMember]
        public string Currency { get; set; }

        /// <summary>
        /// This object is the only serialized customer data. The flattened properties below read
        /// through it, so a null Customer makes them null, Guid.Empty or false instead of throwing.
        /// </summary>
        [DataMember]
        public ReportCustomerDto Customer { get; set; }

        [DataMember]
        public IReportTask DefaultTask { get; set; }

        [DataMember]
        public bool DontInheritCommonTasks { get; set; }

        [DataMember]
        public DateTime? EndDate { get; set; }

        [DataMember]
        public string FurtherAccountingDetails { get; set; }

        /// <summary>
        /// This flag is nullable, so null stays apart from false. The other bool flags here have no
        /// unset state and default to false.
        /// </summary>
        [DataMember]
        public bool? HasProjectTimesApproval { get; set; }

        [DataMember]
        public double HoursWorked { get; set; }

        /// <summary>
        /// These three flags and ProjectAvailability are stored separately. Nothing in this class
        /// keeps them consistent with each other.
        /// </summary>
        [DataMember]
        public bool IsAvailableForAll { get; set; }

        [DataMember]
        public bool IsAvailableForNone { get; set; }

        [DataMember]
        public bool IsAvailableForSelected { get; set; }

        [DataMember]
        public bool IsContractToProduceAWork { get; set; }

        [DataMember]
        public bool IsDescriptionMandatory { get; set; }

        [DataMember]
        public bool IsOrderBased { get; set; }

        [DataMember]
        public bool IsPrivateSector { get; set; }

        /// <summary>
        /// These state flags sit beside ProjectState and ManualProjectState, and no code here
        /// derives one from the other.
        /// </summary>
        [DataMember]
        public bool IsProjectActive { get; set; }

        [DataMember]
        public bool IsProjectDeleted { get; set; }

        [DataMember]
        public bool IsProjectDone { get; set; }

        [DataMember]
        public bool IsProjectInCoverage { get; set; }

        [DataMember]
        public bool IsProjectInPlanning { get; set; }

        [DataMember]
        public bool IsProjectMaxWorkingTimeExceedable { get; set; }

        [DataMember]
        public bool IsProjectTimeLimited { get; set; }

        [DataMember]
        public bool IsProjectTimeSet { get; set; }

        [DataMember]
        public bool IsPublicService { get; set; }

        [DataMember]
        public bool IsServiceContract { get; set; }

        [DataMember]
        public bool IsSupplyOfTemporaryWorkers { get; set; }

        [DataMember]
        public string ManualProjectImage { get; set; }

        [DataMember]
        public ProjectState ManualProjectState { get; set; }

        [DataMember]
        public OrderType OrderType { get; set; }

        /// <summary>
        /// Unlike ProjectCustomerId, this is not nullable, so its unset value is Guid.Empty rather
        /// than null.
        /// </summary>
        [DataMember]
        public Guid ParentProjectId { get; set; }

        [DataMember]
        public string PlaceOfServiceProvision { get; set; }

        [DataMember]
        public double PrivatePool { get; set; }

        [DataMember]
        public ProjectAvailability ProjectAvailability { get; set; }

        [DataMember]
        public double? ProjectChargingJourneyTime { get; set; }

        [DataMember]
        public string ProjectCode { get; set; }

        /// <summary>
        /// This is stored independently of Customer. CustomerId below comes from the nested object,
        /// so the two can differ when only one of them is filled.
        /// </summary>
        [DataMember]
        public Guid? ProjectCustomerId { get; set; }

        [DataMember]
        public string ProjectDescription { get; set; }

        [DataMember]
        public string ProjectDisplayName { get; set; }

        [DataMember]
        public Guid ProjectId { get; set; }

        [DataMember]
        public ProjectLifeCycle ProjectLifeCycle { get; set; }

        [DataMember]
        public double? ProjectMaxWorkingTime { get; set; }

        [DataMember]
        public int? ProjectMembersCount { get; set; }

        [DataMember]
        public string ProjectName { get; set; }

        [DataMember]
        public string ProjectOwner { get; set; }

        [DataMember]
        public Guid ProjectOwnerId { get; set; }

        [DataMember]
        public double ProjectPricePerHour { get; set; }

        [DataMember]
        public ProjectState ProjectState { get; set; }

        [DataMember]
        public string ProjectStateDescription { get; set; }

        [DataMember]
        public double RedTrafficLight { get; set; }

        [DataMember]
        public DateTime? ReportingDate { get; set; }

        [DataMember]
        public int RoundPrecisionInMinutes { get; set; }

        [DataMember]
        public Rounding Rounding { get; set; }

        [DataMember]
        public double ScheduledWork { get; set; }

        [DataMember]
        public double SharedPool { get; set; }

        [DataMember]
        public bool ShowAccountingDetails { get; set; }

        [DataMember]
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// TaskList holds task DTOs while Tasks is a separate string. Neither is built from the
        /// other here, and the list may be null.
        /// </summary>
        [DataMember]
        public List<ReportTaskDto> TaskList { get; set; }

        [DataMember]
        public string Tasks { get; set; }

        [DataMember]
        public long TextColor { get; set; }

        /// <summary>
        /// This may be null. ReportProjectTimeDto hands this same list reference on through
        /// IReportProject.UserRelations.
        /// </summary>
        [DataMember]
        public List<ReportProjectUserDto> UserRelations { get; set; }

        [DataMember]
        public double Vat { get; set; }

        [DataMember]
        public double YellowTrafficLight { get; set; }

        /// <summary>
        /// These are not marked DataMember, so they are never serialized themselves; they are
        /// recomputed from Customer after deserialization. The string members fall back to null
        /// when Customer is null.
        /// </summary>
        public string ContactPerson => Customer?.ContactPerson;
        public string ContactPersonJobPosition => Customer?.ContactPersonJobPosition;
        public string CustomerCode => Customer?.CustomerCode;
        /// <summary>
        /// Guid has no null, so a missing Customer yields Guid.Empty. That is the same value a
        /// customer with an unset id gives, and callers cannot tell the two apart.
        /// </summary>
        public Guid CustomerId => Customer?.CustomerId ?? Guid.Empty;
        public string CustomerName => Customer?.CustomerName;
        public string CustomerRefNr => Customer?.CustomerRefNr;
        public string EMailAddress => Customer?.EMailAddress;
        public string FaxNumber => Customer?.FaxNumber;
        /// <summary>
        /// A missing Customer reads as false, the same as a customer that is not deleted.
        /// </summary>
        public bool IsCustomerDeleted => Customer?.IsCustomerDeleted ?? false;
        public string MobileNumber => Customer?.MobileNumber;
        public string Notes => Customer?.Notes;
        public string PhoneNumber => Customer?.PhoneNumber;
        public string PostalAddress => Customer?.PostalAddress;
        public string VatRegNo => Customer?.VatRegNo;
        public string Website => Customer?.Website;
    }
}
