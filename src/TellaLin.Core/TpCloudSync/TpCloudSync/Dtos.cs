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
        /// <summary>
        /// Base of the four entity contracts; the KnownType list on the class lets any of them
        /// arrive where an EntityDto is declared. Members without an Order come first, in
        /// alphabetical order, then the ordered ones follow. A base class's members come before a
        /// derived class's, so Id and ApiVersion lead every entity on the wire.
        /// </summary>
        [DataMember]
        public System.Guid Id { get; set; }

        /// <summary>
        /// Order 1 places ApiVersion after the unordered Id. Changing an Order or a member name
        /// changes the wire layout the service expects.
        /// </summary>
        [DataMember(Order = 1)]
        public int ApiVersion { get; set; }
    }

    [DataContract(Name = "TimeEntryDto", Namespace = "http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Role.Dto")]
    [KnownType(typeof(ActiveTimeEntryDto))]
    public partial class TimeEntryDto : EntityDto
    {
        /// <summary>
        /// ActiveTimeEntryDto is registered on this class, so a list of time entries may hold it.
        /// The unordered members here already stand in alphabetical order, which is the order
        /// DataContractSerializer writes and expects them in. An element that arrives out of that
        /// order is not read, and its member keeps its default.
        /// </summary>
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

        /// <summary>
        /// Orders 9 to 13, and then 22, only rank these members after the unordered ones; the gaps
        /// mean nothing to the serializer.
        /// </summary>
        [DataMember(Order = 9)]
        public double CutTime { get; set; }

        [DataMember(Order = 10)]
        public double Duration { get; set; }

        [DataMember(Order = 11)]
        public bool IsImportant { get; set; }

        [DataMember(Order = 12)]
        public bool IsNotInvoiced { get; set; }

        [DataMember(Order = 13)]
        public bool IsOnSite { get; set; }

        /// <summary>
        /// CustomerId is written last; as a plain Guid it reads Guid.Empty when the element is
        /// absent.
        /// </summary>
        [DataMember(Order = 22)]
        public System.Guid CustomerId { get; set; }
    }

    [DataContract(Name = "ActiveTimeEntryDto", Namespace = "http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Role.Dto")]
    public partial class ActiveTimeEntryDto : TimeEntryDto
    {
    }

    [DataContract(Name = "ProjectDto", Namespace = "http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Role.Dto")]
    public partial class ProjectDto : EntityDto
    {
        /// <summary>
        /// The unordered project members, alphabetical from BackgroundColor to
        /// WorkingTimeRestriction, are written before those with Order 15 to 34.
        /// </summary>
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

        /// <summary>
        /// Holds cloud TaskDto items; CloudSyncMappings maps each element rather than copying the
        /// list, because the core task type differs.
        /// </summary>
        [DataMember]
        public System.Collections.Generic.List<TaskDto> TaskList { get; set; }

        [DataMember]
        public long TextColor { get; set; }

        [DataMember]
        public double Vat { get; set; }

        [DataMember]
        public bool WorkingTimeRestriction { get; set; }

        [DataMember(Order = 15)]
        public string Account { get; set; }

        [DataMember(Order = 16)]
        public BookingType BookingType { get; set; }

        /// <summary>
        /// Nullable, so an absent value stays null rather than becoming 0.
        /// </summary>
        [DataMember(Order = 17)]
        public System.Nullable<double> ChargingJourneyTime { get; set; }

        [DataMember(Order = 18)]
        public string ContractId { get; set; }

        [DataMember(Order = 19)]
        public string CostCenter { get; set; }

        [DataMember(Order = 20)]
        public bool DontInheritCommonTasks { get; set; }

        [DataMember(Order = 21)]
        public string FurtherAccountingDetails { get; set; }

        [DataMember(Order = 22)]
        public bool IsMaxWorkingTimeExceedable { get; set; }

        [DataMember(Order = 23)]
        public bool IsOrderBased { get; set; }

        [DataMember(Order = 24)]
        public ProjectState ManualProjectState { get; set; }

        [DataMember(Order = 25)]
        public OrderType OrderType { get; set; }

        [DataMember(Order = 26)]
        public string PlaceOfServiceProvision { get; set; }

        [DataMember(Order = 27)]
        public string ProjectCode { get; set; }

        [DataMember(Order = 28)]
        public ProjectLifeCycle ProjectLifeCycle { get; set; }

        [DataMember(Order = 29)]
        public string ProjectStateDescription { get; set; }

        [DataMember(Order = 30)]
        public double RedTrafficLight { get; set; }

        [DataMember(Order = 31)]
        public int RoundPrecisionInMinutes { get; set; }

        [DataMember(Order = 32)]
        public Rounding Rounding { get; set; }

        [DataMember(Order = 33)]
        public double YellowTrafficLight { get; set; }

        /// <summary>
        /// CloudSyncMappings sets this from the core project's Customer, with Guid.Empty standing
        /// for no customer.
        /// </summary>
        [DataMember(Order = 34)]
        public System.Guid CustomerId { get; set; }
    }

    [DataContract(Name = "TaskDto", Namespace = "http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Role.Dto")]
    public partial class TaskDto : EntityDto
    {
        /// <summary>
        /// TaskName is filled by CloudSyncMappings from the core TaskDescription, and in the other
        /// direction TaskName fills TaskDescription.
        /// </summary>
        [DataMember]
        public bool IsDeleted { get; set; }

        [DataMember]
        public string TaskName { get; set; }

        /// <summary>
        /// Order values rank members only within the class that declares them, so starting at 2
        /// here doesn't clash with EntityDto's Order 1.
        /// </summary>
        [DataMember(Order = 2)]
        public double CostFactor { get; set; }

        [DataMember(Order = 3)]
        public System.Nullable<double> MaxTaskWorkingTimePerDay { get; set; }

        [DataMember(Order = 4)]
        public string OtherTypeNo { get; set; }

        [DataMember(Order = 5)]
        public string TaskCode { get; set; }

        [DataMember(Order = 6)]
        public string TaskNameId { get; set; }

        [DataMember(Order = 7)]
        public TimeEntryType Usage { get; set; }

        [DataMember(Order = 8)]
        public TimeRestriction WorkTimeRestriction { get; set; }

        [DataMember(Order = 9)]
        public string WorkTypeNo { get; set; }

        [DataMember(Order = 10)]
        public double WorktimeFactor { get; set; }
    }

    [DataContract(Name = "CustomerDto", Namespace = "http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Role.Dto")]
    public partial class CustomerDto : EntityDto
    {
        /// <summary>
        /// None of the customer members has an Order, so all fourteen are written alphabetically,
        /// not in the declared sequence. CustomerName, for instance, comes after ContactPerson,
        /// ContactPersonJobPosition and CustomerCode.
        /// </summary>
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

        [DataMember]
        public string ContactPerson { get; set; }

        [DataMember]
        public string ContactPersonJobPosition { get; set; }

        [DataMember]
        public string FaxNumber { get; set; }

        [DataMember]
        public string MobileNumber { get; set; }

        [DataMember]
        public string VatRegNo { get; set; }

        [DataMember]
        public string Website { get; set; }
    }

    [DataContract(Name = "SyncTicketDto", Namespace = "http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Role.Dto")]
    public partial class SyncTicketDto
    {
    }

    [DataContract(Name = "BindingRequestDto", Namespace = "http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Role.Dto")]
    [KnownType(typeof(BindingResponseDto))]
    public partial class BindingRequestDto
    {
        /// <summary>
        /// Both ids are nullable Guids, so a request may name a device connection, a client
        /// connection, or neither. The KnownType on the class registers BindingResponseDto for
        /// members declared as this type.
        /// </summary>
        [DataMember]
        public System.Nullable<System.Guid> DeviceConnectionUid { get; set; }

        [DataMember]
        public System.Nullable<System.Guid> ClientConnectionUid { get; set; }
    }

    [DataContract(Name = "TpSyncFault", Namespace = "http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Role.Core")]
    public partial class TpSyncFault
    {
        /// <summary>
        /// ErrorCode is a plain int and Reason is free text; TpSyncFault uses its own contract
        /// namespace, separate from the one the DTOs use.
        /// </summary>
        [DataMember]
        public int ErrorCode { get; set; }

        [DataMember]
        public string Reason { get; set; }
    }

    /// <summary>
    /// DataContract on an enum makes the serializer send member names, not numbers: Timed goes out
    /// as its name, and a value with no EnumMember, such as a cast 3, can't be serialized.
    /// CloudSyncMappings, by contrast, converts enums by number.
    /// </summary>
    [DataContract(Name = "BookingType", Namespace = "http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Interfaces.Projects")]
    public enum BookingType : int
    {
        /// <summary>
        /// Undefined is 0, so a BookingType that was never set reads as Undefined.
        /// </summary>
        [EnumMember]
        Undefined = 0,

        [EnumMember]
        Timed = 1,

        [EnumMember]
        Duration = 2,
    }
}
