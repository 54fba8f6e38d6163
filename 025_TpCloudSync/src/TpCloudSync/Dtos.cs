// Data contracts of the cloud sync service that the generated proxy (Reference.cs, TpSyncServiceClient*.cs)
// names but does not contain; members as 043's TorroNor copies and 025's callers use them.
namespace TpCloudSync
{
    using System.Runtime.Serialization;

    [DataContract(Name = "EntityDto", Namespace = "http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Role.Dto")]
    [KnownType(typeof(TimeEntryDto))]
    [KnownType(typeof(ProjectDto))]
    [KnownType(typeof(TaskDto))]
    [KnownType(typeof(CustomerDto))]
    public partial class EntityDto
    {
        [DataMember]
        public System.Guid Id { get; set; }

        [DataMember]
        public int ApiVersion { get; set; }
    }

    [DataContract(Name = "TimeEntryDto", Namespace = "http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Role.Dto")]
    [KnownType(typeof(ActiveTimeEntryDto))]
    public partial class TimeEntryDto : EntityDto
    {
        [DataMember]
        public double BreakTime { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool HasBeenPaid { get; set; }

        [DataMember]
        public System.DateTime LogoffTime { get; set; }

        [DataMember]
        public string LogonName { get; set; }

        [DataMember]
        public System.DateTime LogonTime { get; set; }

        [DataMember]
        public System.Guid ProjectId { get; set; }

        [DataMember]
        public System.Guid TaskId { get; set; }

        [DataMember]
        public TimeEntryType Usage { get; set; }

        [DataMember]
        public double CutTime { get; set; }

        [DataMember]
        public double Duration { get; set; }

        [DataMember]
        public bool IsImportant { get; set; }

        [DataMember]
        public bool IsNotInvoiced { get; set; }

        [DataMember]
        public bool IsOnSite { get; set; }

        [DataMember]
        public System.Guid CustomerId { get; set; }
    }

    [DataContract(Name = "ActiveTimeEntryDto", Namespace = "http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Role.Dto")]
    public partial class ActiveTimeEntryDto : TimeEntryDto
    {
    }

    [DataContract(Name = "ProjectDto", Namespace = "http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Role.Dto")]
    public partial class ProjectDto : EntityDto
    {
        [DataMember]
        public long BackgroundColor { get; set; }

        [DataMember]
        public string Currency { get; set; }

        [DataMember]
        public System.DateTime EndDate { get; set; }

        [DataMember]
        public bool IsPaid { get; set; }

        [DataMember]
        public bool IsProjectDeleted { get; set; }

        [DataMember]
        public bool IsProjectTimeLimited { get; set; }

        [DataMember]
        public double MaxWorkingTime { get; set; }

        [DataMember]
        public double PricePerHour { get; set; }

        [DataMember]
        public string ProjectDescription { get; set; }

        [DataMember]
        public string ProjectName { get; set; }

        [DataMember]
        public System.DateTime StartDate { get; set; }

        [DataMember]
        public long TextColor { get; set; }

        [DataMember]
        public double Vat { get; set; }

        [DataMember]
        public string Account { get; set; }

        [DataMember]
        public BookingType BookingType { get; set; }

        [DataMember]
        public System.Nullable<double> ChargingJourneyTime { get; set; }

        [DataMember]
        public string ContractId { get; set; }

        [DataMember]
        public string CostCenter { get; set; }

        [DataMember]
        public bool DontInheritCommonTasks { get; set; }

        [DataMember]
        public string FurtherAccountingDetails { get; set; }

        [DataMember]
        public bool IsMaxWorkingTimeExceedable { get; set; }

        [DataMember]
        public bool IsOrderBased { get; set; }

        [DataMember]
        public ProjectState ManualProjectState { get; set; }

        [DataMember]
        public OrderType OrderType { get; set; }

        [DataMember]
        public string PlaceOfServiceProvision { get; set; }

        [DataMember]
        public string ProjectCode { get; set; }

        [DataMember]
        public ProjectLifeCycle ProjectLifeCycle { get; set; }

        [DataMember]
        public string ProjectStateDescription { get; set; }

        [DataMember]
        public double RedTrafficLight { get; set; }

        [DataMember]
        public int RoundPrecisionInMinutes { get; set; }

        [DataMember]
        public Rounding Rounding { get; set; }

        [DataMember]
        public double YellowTrafficLight { get; set; }

        [DataMember]
        public System.Guid CustomerId { get; set; }
    }

    [DataContract(Name = "TaskDto", Namespace = "http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Role.Dto")]
    public partial class TaskDto : EntityDto
    {
        [DataMember]
        public bool IsDeleted { get; set; }

        [DataMember]
        public string TaskName { get; set; }

        [DataMember]
        public double CostFactor { get; set; }

        [DataMember]
        public System.Nullable<double> MaxTaskWorkingTimePerDay { get; set; }

        [DataMember]
        public string OtherTypeNo { get; set; }

        [DataMember]
        public string TaskCode { get; set; }

        [DataMember]
        public string TaskNameId { get; set; }

        [DataMember]
        public TimeEntryType Usage { get; set; }

        [DataMember]
        public TimeRestriction WorkTimeRestriction { get; set; }

        [DataMember]
        public string WorkTypeNo { get; set; }

        [DataMember]
        public double WorktimeFactor { get; set; }
    }

    [DataContract(Name = "CustomerDto", Namespace = "http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Role.Dto")]
    public partial class CustomerDto : EntityDto
    {
        [DataMember]
        public string CustomerName { get; set; }

        [DataMember]
        public string CustomerCode { get; set; }

        [DataMember]
        public string CustomerRefNr { get; set; }

        [DataMember]
        public string EMailAddress { get; set; }

        [DataMember]
        public string PostalAddress { get; set; }

        [DataMember]
        public string PhoneNumber { get; set; }

        [DataMember]
        public string Notes { get; set; }

        [DataMember]
        public bool IsCustomerDeleted { get; set; }
    }

    [DataContract(Name = "SyncTicketDto", Namespace = "http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Role.Dto")]
    public partial class SyncTicketDto
    {
    }

    [DataContract(Name = "BindingRequestDto", Namespace = "http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Role.Dto")]
    [KnownType(typeof(BindingResponseDto))]
    public partial class BindingRequestDto
    {
        [DataMember]
        public System.Nullable<System.Guid> DeviceConnectionUid { get; set; }

        [DataMember]
        public System.Nullable<System.Guid> ClientConnectionUid { get; set; }
    }

    [DataContract(Name = "TpSyncFault", Namespace = "http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Role.Dto")]
    public partial class TpSyncFault
    {
        [DataMember]
        public int ErrorCode { get; set; }

        [DataMember]
        public string Reason { get; set; }
    }

    [DataContract(Name = "BookingType", Namespace = "http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Interfaces.Projects")]
    public enum BookingType : int
    {
        [EnumMember]
        Undefined = 0,

        [EnumMember]
        Timed = 1,

        [EnumMember]
        Duration = 2,
    }
}
