namespace TellaLin.Synchronize.TorroNor {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TimeEntryDto", Namespace="http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Role.Dto")]
    [System.SerializableAttribute()]
    public class TimeEntryDto : TellaLin.Synchronize.TorroNor.EntityDto {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double BreakTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;
        
        private bool HasBeenPaidField;
        
        private System.DateTime LogoffTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LogonNameField;
        
        private System.DateTime LogonTimeField;
        
        private System.Guid ProjectIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid TaskIdField;
        
        private TimeEntryType UsageField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double CutTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double DurationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsImportantField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsNotInvoicedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsOnSiteField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<double> LogoffGeoAccuracyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LogoffGeoAddressField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<double> LogoffLatitudeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<double> LogoffLongitudeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<double> LogonGeoAccuracyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LogonGeoAddressField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<double> LogonLatitudeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<double> LogonLongitudeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid CustomerIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double BreakTime {
            get {
                return this.BreakTimeField;
            }
            set {
                if ((this.BreakTimeField.Equals(value) != true)) {
                    this.BreakTimeField = value;
                    this.RaisePropertyChanged("BreakTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool HasBeenPaid {
            get {
                return this.HasBeenPaidField;
            }
            set {
                if ((this.HasBeenPaidField.Equals(value) != true)) {
                    this.HasBeenPaidField = value;
                    this.RaisePropertyChanged("HasBeenPaid");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.DateTime LogoffTime {
            get {
                return this.LogoffTimeField;
            }
            set {
                if ((this.LogoffTimeField.Equals(value) != true)) {
                    this.LogoffTimeField = value;
                    this.RaisePropertyChanged("LogoffTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LogonName {
            get {
                return this.LogonNameField;
            }
            set {
                if ((object.ReferenceEquals(this.LogonNameField, value) != true)) {
                    this.LogonNameField = value;
                    this.RaisePropertyChanged("LogonName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.DateTime LogonTime {
            get {
                return this.LogonTimeField;
            }
            set {
                if ((this.LogonTimeField.Equals(value) != true)) {
                    this.LogonTimeField = value;
                    this.RaisePropertyChanged("LogonTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.Guid ProjectId {
            get {
                return this.ProjectIdField;
            }
            set {
                if ((this.ProjectIdField.Equals(value) != true)) {
                    this.ProjectIdField = value;
                    this.RaisePropertyChanged("ProjectId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid TaskId {
            get {
                return this.TaskIdField;
            }
            set {
                if ((this.TaskIdField.Equals(value) != true)) {
                    this.TaskIdField = value;
                    this.RaisePropertyChanged("TaskId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public TimeEntryType Usage {
            get {
                return this.UsageField;
            }
            set {
                if ((this.UsageField.Equals(value) != true)) {
                    this.UsageField = value;
                    this.RaisePropertyChanged("Usage");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=9)]
        public double CutTime {
            get {
                return this.CutTimeField;
            }
            set {
                if ((this.CutTimeField.Equals(value) != true)) {
                    this.CutTimeField = value;
                    this.RaisePropertyChanged("CutTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=10)]
        public double Duration {
            get {
                return this.DurationField;
            }
            set {
                if ((this.DurationField.Equals(value) != true)) {
                    this.DurationField = value;
                    this.RaisePropertyChanged("Duration");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=11)]
        public bool IsImportant {
            get {
                return this.IsImportantField;
            }
            set {
                if ((this.IsImportantField.Equals(value) != true)) {
                    this.IsImportantField = value;
                    this.RaisePropertyChanged("IsImportant");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=12)]
        public bool IsNotInvoiced {
            get {
                return this.IsNotInvoicedField;
            }
            set {
                if ((this.IsNotInvoicedField.Equals(value) != true)) {
                    this.IsNotInvoicedField = value;
                    this.RaisePropertyChanged("IsNotInvoiced");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=13)]
        public bool IsOnSite {
            get {
                return this.IsOnSiteField;
            }
            set {
                if ((this.IsOnSiteField.Equals(value) != true)) {
                    this.IsOnSiteField = value;
                    this.RaisePropertyChanged("IsOnSite");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=14)]
        public System.Nullable<double> LogoffGeoAccuracy {
            get {
                return this.LogoffGeoAccuracyField;
            }
            set {
                if ((this.LogoffGeoAccuracyField.Equals(value) != true)) {
                    this.LogoffGeoAccuracyField = value;
                    this.RaisePropertyChanged("LogoffGeoAccuracy");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=15)]
        public string LogoffGeoAddress {
            get {
                return this.LogoffGeoAddressField;
            }
            set {
                if ((object.ReferenceEquals(this.LogoffGeoAddressField, value) != true)) {
                    this.LogoffGeoAddressField = value;
                    this.RaisePropertyChanged("LogoffGeoAddress");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=16)]
        public System.Nullable<double> LogoffLatitude {
            get {
                return this.LogoffLatitudeField;
            }
            set {
                if ((this.LogoffLatitudeField.Equals(value) != true)) {
                    this.LogoffLatitudeField = value;
                    this.RaisePropertyChanged("LogoffLatitude");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=17)]
        public System.Nullable<double> LogoffLongitude {
            get {
                return this.LogoffLongitudeField;
            }
            set {
                if ((this.LogoffLongitudeField.Equals(value) != true)) {
                    this.LogoffLongitudeField = value;
                    this.RaisePropertyChanged("LogoffLongitude");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=18)]
        public System.Nullable<double> LogonGeoAccuracy {
            get {
                return this.LogonGeoAccuracyField;
            }
            set {
                if ((this.LogonGeoAccuracyField.Equals(value) != true)) {
                    this.LogonGeoAccuracyField = value;
                    this.RaisePropertyChanged("LogonGeoAccuracy");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=19)]
        public string LogonGeoAddress {
            get {
                return this.LogonGeoAddressField;
            }
            set {
                if ((object.ReferenceEquals(this.LogonGeoAddressField, value) != true)) {
                    this.LogonGeoAddressField = value;
                    this.RaisePropertyChanged("LogonGeoAddress");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=20)]
        public System.Nullable<double> LogonLatitude {
            get {
                return this.LogonLatitudeField;
            }
            set {
                if ((this.LogonLatitudeField.Equals(value) != true)) {
                    this.LogonLatitudeField = value;
                    this.RaisePropertyChanged("LogonLatitude");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=21)]
        public System.Nullable<double> LogonLongitude {
            get {
                return this.LogonLongitudeField;
            }
            set {
                if ((this.LogonLongitudeField.Equals(value) != true)) {
                    this.LogonLongitudeField = value;
                    this.RaisePropertyChanged("LogonLongitude");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=22)]
        public System.Guid CustomerId {
            get {
                return this.CustomerIdField;
            }
            set {
                if ((this.CustomerIdField.Equals(value) != true)) {
                    this.CustomerIdField = value;
                    this.RaisePropertyChanged("CustomerId");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EntityDto", Namespace="http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Role.Dto")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TellaLin.Synchronize.TorroNor.ProjectDto))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TellaLin.Synchronize.TorroNor.TaskDto))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TellaLin.Synchronize.TorroNor.CustomerDto))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TellaLin.Synchronize.TorroNor.TimeEntryDto))]
    [System.SerializableAttribute()]
    public class EntityDto : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid IdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ApiVersionField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public int ApiVersion {
            get {
                return this.ApiVersionField;
            }
            set {
                if ((this.ApiVersionField.Equals(value) != true)) {
                    this.ApiVersionField = value;
                    this.RaisePropertyChanged("ApiVersion");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProjectDto", Namespace="http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Role.Dto")]
    [System.SerializableAttribute()]
    public class ProjectDto : TellaLin.Synchronize.TorroNor.EntityDto {
        
        private long BackgroundColorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CurrencyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime EndDateField;
        
        private bool IsPaidField;
        
        private bool IsProjectDeletedField;
        
        private bool IsProjectTimeLimitedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double MaxWorkingTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double PricePerHourField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ProjectDescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ProjectNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime StartDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<TaskDto> TaskListField;
        
        private long TextColorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double VatField;
        
        private bool WorkingTimeRestrictionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AccountField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BookingType BookingTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<double> ChargingJourneyTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ContractIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CostCenterField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool DontInheritCommonTasksField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FurtherAccountingDetailsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsMaxWorkingTimeExceedableField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsOrderBasedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ProjectState ManualProjectStateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private OrderType OrderTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PlaceOfServiceProvisionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ProjectCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ProjectLifeCycle ProjectLifeCycleField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ProjectStateDescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double RedTrafficLightField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int RoundPrecisionInMinutesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Rounding RoundingField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double YellowTrafficLightField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid CustomerIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public long BackgroundColor {
            get {
                return this.BackgroundColorField;
            }
            set {
                if ((this.BackgroundColorField.Equals(value) != true)) {
                    this.BackgroundColorField = value;
                    this.RaisePropertyChanged("BackgroundColor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Currency {
            get {
                return this.CurrencyField;
            }
            set {
                if ((object.ReferenceEquals(this.CurrencyField, value) != true)) {
                    this.CurrencyField = value;
                    this.RaisePropertyChanged("Currency");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime EndDate {
            get {
                return this.EndDateField;
            }
            set {
                if ((this.EndDateField.Equals(value) != true)) {
                    this.EndDateField = value;
                    this.RaisePropertyChanged("EndDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool IsPaid {
            get {
                return this.IsPaidField;
            }
            set {
                if ((this.IsPaidField.Equals(value) != true)) {
                    this.IsPaidField = value;
                    this.RaisePropertyChanged("IsPaid");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool IsProjectDeleted {
            get {
                return this.IsProjectDeletedField;
            }
            set {
                if ((this.IsProjectDeletedField.Equals(value) != true)) {
                    this.IsProjectDeletedField = value;
                    this.RaisePropertyChanged("IsProjectDeleted");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool IsProjectTimeLimited {
            get {
                return this.IsProjectTimeLimitedField;
            }
            set {
                if ((this.IsProjectTimeLimitedField.Equals(value) != true)) {
                    this.IsProjectTimeLimitedField = value;
                    this.RaisePropertyChanged("IsProjectTimeLimited");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double MaxWorkingTime {
            get {
                return this.MaxWorkingTimeField;
            }
            set {
                if ((this.MaxWorkingTimeField.Equals(value) != true)) {
                    this.MaxWorkingTimeField = value;
                    this.RaisePropertyChanged("MaxWorkingTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double PricePerHour {
            get {
                return this.PricePerHourField;
            }
            set {
                if ((this.PricePerHourField.Equals(value) != true)) {
                    this.PricePerHourField = value;
                    this.RaisePropertyChanged("PricePerHour");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProjectDescription {
            get {
                return this.ProjectDescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.ProjectDescriptionField, value) != true)) {
                    this.ProjectDescriptionField = value;
                    this.RaisePropertyChanged("ProjectDescription");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProjectName {
            get {
                return this.ProjectNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ProjectNameField, value) != true)) {
                    this.ProjectNameField = value;
                    this.RaisePropertyChanged("ProjectName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime StartDate {
            get {
                return this.StartDateField;
            }
            set {
                if ((this.StartDateField.Equals(value) != true)) {
                    this.StartDateField = value;
                    this.RaisePropertyChanged("StartDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<TaskDto> TaskList {
            get {
                return this.TaskListField;
            }
            set {
                if ((object.ReferenceEquals(this.TaskListField, value) != true)) {
                    this.TaskListField = value;
                    this.RaisePropertyChanged("TaskList");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public long TextColor {
            get {
                return this.TextColorField;
            }
            set {
                if ((this.TextColorField.Equals(value) != true)) {
                    this.TextColorField = value;
                    this.RaisePropertyChanged("TextColor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double Vat {
            get {
                return this.VatField;
            }
            set {
                if ((this.VatField.Equals(value) != true)) {
                    this.VatField = value;
                    this.RaisePropertyChanged("Vat");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool WorkingTimeRestriction {
            get {
                return this.WorkingTimeRestrictionField;
            }
            set {
                if ((this.WorkingTimeRestrictionField.Equals(value) != true)) {
                    this.WorkingTimeRestrictionField = value;
                    this.RaisePropertyChanged("WorkingTimeRestriction");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=15)]
        public string Account {
            get {
                return this.AccountField;
            }
            set {
                if ((object.ReferenceEquals(this.AccountField, value) != true)) {
                    this.AccountField = value;
                    this.RaisePropertyChanged("Account");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=16)]
        public BookingType BookingType {
            get {
                return this.BookingTypeField;
            }
            set {
                if ((this.BookingTypeField.Equals(value) != true)) {
                    this.BookingTypeField = value;
                    this.RaisePropertyChanged("BookingType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=17)]
        public System.Nullable<double> ChargingJourneyTime {
            get {
                return this.ChargingJourneyTimeField;
            }
            set {
                if ((this.ChargingJourneyTimeField.Equals(value) != true)) {
                    this.ChargingJourneyTimeField = value;
                    this.RaisePropertyChanged("ChargingJourneyTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=18)]
        public string ContractId {
            get {
                return this.ContractIdField;
            }
            set {
                if ((object.ReferenceEquals(this.ContractIdField, value) != true)) {
                    this.ContractIdField = value;
                    this.RaisePropertyChanged("ContractId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=19)]
        public string CostCenter {
            get {
                return this.CostCenterField;
            }
            set {
                if ((object.ReferenceEquals(this.CostCenterField, value) != true)) {
                    this.CostCenterField = value;
                    this.RaisePropertyChanged("CostCenter");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=20)]
        public bool DontInheritCommonTasks {
            get {
                return this.DontInheritCommonTasksField;
            }
            set {
                if ((this.DontInheritCommonTasksField.Equals(value) != true)) {
                    this.DontInheritCommonTasksField = value;
                    this.RaisePropertyChanged("DontInheritCommonTasks");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=21)]
        public string FurtherAccountingDetails {
            get {
                return this.FurtherAccountingDetailsField;
            }
            set {
                if ((object.ReferenceEquals(this.FurtherAccountingDetailsField, value) != true)) {
                    this.FurtherAccountingDetailsField = value;
                    this.RaisePropertyChanged("FurtherAccountingDetails");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=22)]
        public bool IsMaxWorkingTimeExceedable {
            get {
                return this.IsMaxWorkingTimeExceedableField;
            }
            set {
                if ((this.IsMaxWorkingTimeExceedableField.Equals(value) != true)) {
                    this.IsMaxWorkingTimeExceedableField = value;
                    this.RaisePropertyChanged("IsMaxWorkingTimeExceedable");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=23)]
        public bool IsOrderBased {
            get {
                return this.IsOrderBasedField;
            }
            set {
                if ((this.IsOrderBasedField.Equals(value) != true)) {
                    this.IsOrderBasedField = value;
                    this.RaisePropertyChanged("IsOrderBased");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=24)]
        public ProjectState ManualProjectState {
            get {
                return this.ManualProjectStateField;
            }
            set {
                if ((this.ManualProjectStateField.Equals(value) != true)) {
                    this.ManualProjectStateField = value;
                    this.RaisePropertyChanged("ManualProjectState");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=25)]
        public OrderType OrderType {
            get {
                return this.OrderTypeField;
            }
            set {
                if ((this.OrderTypeField.Equals(value) != true)) {
                    this.OrderTypeField = value;
                    this.RaisePropertyChanged("OrderType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=26)]
        public string PlaceOfServiceProvision {
            get {
                return this.PlaceOfServiceProvisionField;
            }
            set {
                if ((object.ReferenceEquals(this.PlaceOfServiceProvisionField, value) != true)) {
                    this.PlaceOfServiceProvisionField = value;
                    this.RaisePropertyChanged("PlaceOfServiceProvision");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=27)]
        public string ProjectCode {
            get {
                return this.ProjectCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.ProjectCodeField, value) != true)) {
                    this.ProjectCodeField = value;
                    this.RaisePropertyChanged("ProjectCode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=28)]
        public ProjectLifeCycle ProjectLifeCycle {
            get {
                return this.ProjectLifeCycleField;
            }
            set {
                if ((this.ProjectLifeCycleField.Equals(value) != true)) {
                    this.ProjectLifeCycleField = value;
                    this.RaisePropertyChanged("ProjectLifeCycle");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=29)]
        public string ProjectStateDescription {
            get {
                return this.ProjectStateDescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.ProjectStateDescriptionField, value) != true)) {
                    this.ProjectStateDescriptionField = value;
                    this.RaisePropertyChanged("ProjectStateDescription");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=30)]
        public double RedTrafficLight {
            get {
                return this.RedTrafficLightField;
            }
            set {
                if ((this.RedTrafficLightField.Equals(value) != true)) {
                    this.RedTrafficLightField = value;
                    this.RaisePropertyChanged("RedTrafficLight");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=31)]
        public int RoundPrecisionInMinutes {
            get {
                return this.RoundPrecisionInMinutesField;
            }
            set {
                if ((this.RoundPrecisionInMinutesField.Equals(value) != true)) {
                    this.RoundPrecisionInMinutesField = value;
                    this.RaisePropertyChanged("RoundPrecisionInMinutes");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=32)]
        public Rounding Rounding {
            get {
                return this.RoundingField;
            }
            set {
                if ((this.RoundingField.Equals(value) != true)) {
                    this.RoundingField = value;
                    this.RaisePropertyChanged("Rounding");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=33)]
        public double YellowTrafficLight {
            get {
                return this.YellowTrafficLightField;
            }
            set {
                if ((this.YellowTrafficLightField.Equals(value) != true)) {
                    this.YellowTrafficLightField = value;
                    this.RaisePropertyChanged("YellowTrafficLight");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=34)]
        public System.Guid CustomerId {
            get {
                return this.CustomerIdField;
            }
            set {
                if ((this.CustomerIdField.Equals(value) != true)) {
                    this.CustomerIdField = value;
                    this.RaisePropertyChanged("CustomerId");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TaskDto", Namespace="http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Role.Dto")]
    [System.SerializableAttribute()]
    public class TaskDto : TellaLin.Synchronize.TorroNor.EntityDto {
        
        private bool IsDeletedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TaskNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double CostFactorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<double> MaxTaskWorkingTimePerDayField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OtherTypeNoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TaskCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TaskNameIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private TellaLin.Synchronize.TorroNor.TimeEntryType UsageField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private TellaLin.Synchronize.TorroNor.TimeRestriction WorkTimeRestrictionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string WorkTypeNoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double WorktimeFactorField;
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool IsDeleted {
            get {
                return this.IsDeletedField;
            }
            set {
                if ((this.IsDeletedField.Equals(value) != true)) {
                    this.IsDeletedField = value;
                    this.RaisePropertyChanged("IsDeleted");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TaskName {
            get {
                return this.TaskNameField;
            }
            set {
                if ((object.ReferenceEquals(this.TaskNameField, value) != true)) {
                    this.TaskNameField = value;
                    this.RaisePropertyChanged("TaskName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public double CostFactor {
            get {
                return this.CostFactorField;
            }
            set {
                if ((this.CostFactorField.Equals(value) != true)) {
                    this.CostFactorField = value;
                    this.RaisePropertyChanged("CostFactor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public System.Nullable<double> MaxTaskWorkingTimePerDay {
            get {
                return this.MaxTaskWorkingTimePerDayField;
            }
            set {
                if ((this.MaxTaskWorkingTimePerDayField.Equals(value) != true)) {
                    this.MaxTaskWorkingTimePerDayField = value;
                    this.RaisePropertyChanged("MaxTaskWorkingTimePerDay");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public string OtherTypeNo {
            get {
                return this.OtherTypeNoField;
            }
            set {
                if ((object.ReferenceEquals(this.OtherTypeNoField, value) != true)) {
                    this.OtherTypeNoField = value;
                    this.RaisePropertyChanged("OtherTypeNo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public string TaskCode {
            get {
                return this.TaskCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.TaskCodeField, value) != true)) {
                    this.TaskCodeField = value;
                    this.RaisePropertyChanged("TaskCode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public string TaskNameId {
            get {
                return this.TaskNameIdField;
            }
            set {
                if ((object.ReferenceEquals(this.TaskNameIdField, value) != true)) {
                    this.TaskNameIdField = value;
                    this.RaisePropertyChanged("TaskNameId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public TellaLin.Synchronize.TorroNor.TimeEntryType Usage {
            get {
                return this.UsageField;
            }
            set {
                if ((this.UsageField.Equals(value) != true)) {
                    this.UsageField = value;
                    this.RaisePropertyChanged("Usage");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
        public TellaLin.Synchronize.TorroNor.TimeRestriction WorkTimeRestriction {
            get {
                return this.WorkTimeRestrictionField;
            }
            set {
                if ((this.WorkTimeRestrictionField.Equals(value) != true)) {
                    this.WorkTimeRestrictionField = value;
                    this.RaisePropertyChanged("WorkTimeRestriction");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=9)]
        public string WorkTypeNo {
            get {
                return this.WorkTypeNoField;
            }
            set {
                if ((object.ReferenceEquals(this.WorkTypeNoField, value) != true)) {
                    this.WorkTypeNoField = value;
                    this.RaisePropertyChanged("WorkTypeNo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=10)]
        public double WorktimeFactor {
            get {
                return this.WorktimeFactorField;
            }
            set {
                if ((this.WorktimeFactorField.Equals(value) != true)) {
                    this.WorktimeFactorField = value;
                    this.RaisePropertyChanged("WorktimeFactor");
                }
            }
        }
    }
}
