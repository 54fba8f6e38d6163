/*
 * Carries one project over the service boundary: names and code, accounting fields, colours, time
 * limits and rates, the optional customer and owner, and its task list. Every property marked
 * DataMember travels in the data contract. The two computed members at the end are not marked, so
 * they are evaluated only where the object is held. IsValidForReferenceDate compares date parts
 * only and treats a missing start or end as open. With a start on the 1st and an end on the 10th,
 * a reference on the 10th at 18:00 passes, one on the 11th fails, and a null reference always
 * passes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Enums.Projects;

namespace TellaLin.Core.Services.ProjectService.Dto
{
    [Serializable]
    [DataContract]
    public class ProjectDto : EntityDto
    {
        [DataMember]
        public string Account { get; set; }

        [DataMember]
        public long BackgroundColor { get; set; }

        [DataMember]
        public BookingType BookingType { get; set; }

        [DataMember]
        public double? ChargingJourneyTime { get; set; }

        [DataMember]
        public string ContractId { get; set; }

        [DataMember]
        public string CostCenter { get; set; }

        [DataMember]
        public string Currency { get; set; }

        /// <summary>
        /// The project search hands a loaded customer to the mapping only when
        /// EnrichWithUserDefinedCustomer is set and the project's non-empty customer id was found.
        /// </summary>
        [DataMember]
        public CustomerDto Customer { get; set; }

        [DataMember]
        public bool DontInheritCommonTasks { get; set; }

        [DataMember]
        public DateTime? EndDate { get; set; }

        [DataMember]
        public string FurtherAccountingDetails { get; set; }

        [DataMember]
        public bool IsMaxWorkingTimeExceedable { get; set; }

        [DataMember]
        public bool IsOrderBased { get; set; }

        [DataMember]
        public bool IsPaid { get; set; }

        [DataMember]
        public bool IsProjectTimeLimited { get; set; }

        [DataMember]
        public bool IsWorkingTimeRestricted { get; set; }

        [DataMember]
        public ProjectState ManualProjectState { get; set; }

        [DataMember]
        public double MaxWorkingTime { get; set; }

        [DataMember]
        public OrderType OrderType { get; set; }

        [DataMember]
        public string ParentProjectDescription { get; set; }

        [DataMember]
        public string ParentProjectName { get; set; }

        /// <summary>
        /// Guid.Empty stands for no parent; CreateProject in the service stores a null parent id as
        /// this value because the property is not nullable.
        /// </summary>
        [DataMember]
        public Guid ParentProjectId { get; set; }

        [DataMember]
        public string PlaceOfServiceProvision { get; set; }

        [DataMember]
        public double PricePerHour { get; set; }

        [DataMember]
        public ProjectAvailability ProjectAvailability { get; set; }

        [DataMember]
        public string ProjectCode { get; set; }

        [DataMember]
        public string ProjectDescription { get; set; }

        [DataMember]
        public ProjectLifeCycle ProjectLifeCycle { get; set; }

        [DataMember]
        public string ProjectName { get; set; }

        [DataMember]
        public UserProfileDto ProjectOwner { get; set; }

        [DataMember]
        public string ProjectStateDescription { get; set; }

        [DataMember]
        public double RedTrafficLight { get; set; }

        [DataMember]
        public int RoundPrecisionInMinutes { get; set; }

        [DataMember]
        public Rounding Rounding { get; set; }

        [DataMember]
        public string SaveAsName { get; set; }

        [DataMember]
        public DateTime? StartDate { get; set; }

        [DataMember]
        public List<TaskDto> TaskList { get; set; }

        [DataMember]
        public long TextColor { get; set; }

        [DataMember]
        public double Vat { get; set; }

        [DataMember]
        public double YellowTrafficLight { get; set; }

        /// <summary>Done or deleted: the watcher shows such a project as removed from its list.</summary>
        public bool IsProjectDeleted => (ProjectLifeCycle & (ProjectLifeCycle.Done | ProjectLifeCycle.Deleted)) != 0;

        /// <summary>
        /// True when no date is given or the date lies within StartDate..EndDate (open ends allowed).
        /// </summary>
        public bool IsValidForReferenceDate(DateTime? referenceDate) =>
            referenceDate == null || (StartDate == null || StartDate.Value.Date <= referenceDate.Value.Date) &&
            (EndDate == null || EndDate.Value.Date >= referenceDate.Value.Date);
    }
}
