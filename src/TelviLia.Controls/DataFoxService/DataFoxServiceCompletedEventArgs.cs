// Event arguments of DataFoxServiceClient's *Async operations (the generated client names them; its file holds none).
namespace TellaLin.TelviLia.Controls.DataFoxService {
    using System;

    /// <summary>
    /// Results of the initial load come back in eight positional slots. Slots 0 to 4 are the lists
    /// of transponders, infotexts, device logs, archive table sets and devices. Slot 5 is the
    /// settings object, slot 6 archiveLogFault and slot 7 the Result fault. Every property reads
    /// its own fixed index.
    /// </summary>
    public class GetInitialDataCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// Holds the array reference passed to the constructor. Only the property getters read it,
        /// and nothing writes it afterwards.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Error, cancellation flag and user state go to AsyncCompletedEventArgs, and the array is
        /// stored as given. Nothing checks its length or element types here. A short array fails
        /// only when a property at a missing index is read (IndexOutOfRangeException), and a null
        /// array fails on any read with NullReferenceException.
        /// </summary>
        public GetInitialDataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public System.Collections.Generic.List<TellaLin.Datafox.Entities.TransponderDto> transponderDtos {
            get {
                // RaiseExceptionIfNecessary throws InvalidOperationException when the operation
                // was cancelled, and TargetInvocationException wrapping Error when it failed. So
                // no slot is ever read from a failed or cancelled call, and handlers check Error
                // and Cancelled before touching these properties.
                base.RaiseExceptionIfNecessary();
                // This is a direct cast: a null slot gives null, and a slot holding another type
                // throws InvalidCastException.
                return ((System.Collections.Generic.List<TellaLin.Datafox.Entities.TransponderDto>)(this.results[0]));
            }
        }
        
        public System.Collections.Generic.List<TellaLin.Datafox.Entities.InfotextDto> infotextDtos {
            get {
                base.RaiseExceptionIfNecessary();
                // Slot 1 holds the infotext list. The same error check runs again on every
                // property read, not once per object.
                return ((System.Collections.Generic.List<TellaLin.Datafox.Entities.InfotextDto>)(this.results[1]));
            }
        }
        
        public System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceLogDto> deviceLogDtos {
            get {
                base.RaiseExceptionIfNecessary();
                // Slot 2 holds the device-log list.
                return ((System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceLogDto>)(this.results[2]));
            }
        }
        
        public System.Collections.Generic.List<TellaLin.Datafox.Entities.ArchiveTableSetDto> archiveLogDtos {
            get {
                base.RaiseExceptionIfNecessary();
                // Slot 3 holds the archive table sets, exposed under the name archiveLogDtos.
                return ((System.Collections.Generic.List<TellaLin.Datafox.Entities.ArchiveTableSetDto>)(this.results[3]));
            }
        }
        
        public System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceDto> deviceDtos {
            get {
                base.RaiseExceptionIfNecessary();
                // Slot 4 holds the device list.
                return ((System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceDto>)(this.results[4]));
            }
        }
        
        public TellaLin.Datafox.Entities.DatafoxSettingsDto settingsDto {
            get {
                base.RaiseExceptionIfNecessary();
                // Slot 5 holds a single settings object rather than a list.
                return ((TellaLin.Datafox.Entities.DatafoxSettingsDto)(this.results[5]));
            }
        }
        
        /// <summary>
        /// archiveLogFault in slot 6 is separate from Result in slot 7, although both are TpFault.
        /// Reading one says nothing about the other.
        /// </summary>
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault archiveLogFault {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Core.Services.AuthenticationService.Dto.TpFault)(this.results[6]));
            }
        }
        
        /// <summary>
        /// Here Result is the last slot. In the two-slot classes below, Result sits at index 1
        /// after the fault at index 0.
        /// </summary>
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Core.Services.AuthenticationService.Dto.TpFault)(this.results[7]));
            }
        }
    }
    
    /// <summary>
    /// This is the two-slot layout most classes below use: slot 0 is the fault and slot 1 the
    /// payload, here a list of TransponderDto. After a failed or cancelled call, neither property
    /// can be read.
    /// </summary>
    public class LoadTransponderOverviewCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public LoadTransponderOverviewCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <summary>
        /// The fault can be read without touching the list, and each read repeats the error check.
        /// </summary>
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Core.Services.AuthenticationService.Dto.TpFault)(this.results[0]));
            }
        }
        
        /// <summary>
        /// The payload in slot 1 is cast to a TransponderDto list. A null slot gives null rather
        /// than an empty list.
        /// </summary>
        public System.Collections.Generic.List<TellaLin.Datafox.Entities.TransponderDto> Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((System.Collections.Generic.List<TellaLin.Datafox.Entities.TransponderDto>)(this.results[1]));
            }
        }
    }
    
    /// <summary>
    /// Same two-slot layout as the transponder overview, with a list of InfotextDto as the payload
    /// in slot 1.
    /// </summary>
    public class LoadInfotextOverviewCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public LoadInfotextOverviewCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <summary>
        /// Slot 0 is the fault of the infotext overview load.
        /// </summary>
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Core.Services.AuthenticationService.Dto.TpFault)(this.results[0]));
            }
        }
        
        public System.Collections.Generic.List<TellaLin.Datafox.Entities.InfotextDto> Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((System.Collections.Generic.List<TellaLin.Datafox.Entities.InfotextDto>)(this.results[1]));
            }
        }
    }
    
    /// <summary>
    /// Same two-slot layout, with a list of DeviceLogDto in slot 1 after the fault in slot 0.
    /// </summary>
    public class LoadDeviceLogsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public LoadDeviceLogsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Core.Services.AuthenticationService.Dto.TpFault)(this.results[0]));
            }
        }
        
        /// <summary>
        /// Slot 1 is cast to a DeviceLogDto list; a slot of another type throws
        /// InvalidCastException.
        /// </summary>
        public System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceLogDto> Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceLogDto>)(this.results[1]));
            }
        }
    }
    
    /// <summary>
    /// Same two-slot layout, with a list of DeviceDto in slot 1. LoadDeviceOverview and
    /// UpdateAllPzeMaster below carry the same payload type.
    /// </summary>
    public class LoadDevicesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public LoadDevicesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <summary>
        /// Slot 0 is the fault of the device load.
        /// </summary>
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Core.Services.AuthenticationService.Dto.TpFault)(this.results[0]));
            }
        }
        
        public System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceDto> Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceDto>)(this.results[1]));
            }
        }
    }
    
    /// <summary>
    /// Same two-slot layout, with a list of ArchiveTableSetDto in slot 1. SearchArchivedTableSets
    /// below has the same shape.
    /// </summary>
    public class LoadArchivedTableSetsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public LoadArchivedTableSetsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <summary>
        /// Slot 0 is the fault of loading the archived table sets.
        /// </summary>
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Core.Services.AuthenticationService.Dto.TpFault)(this.results[0]));
            }
        }
        
        public System.Collections.Generic.List<TellaLin.Datafox.Entities.ArchiveTableSetDto> Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((System.Collections.Generic.List<TellaLin.Datafox.Entities.ArchiveTableSetDto>)(this.results[1]));
            }
        }
    }
    
    /// <summary>
    /// Same slots as LoadArchivedTableSets: the fault at 0 and an ArchiveTableSetDto list at 1.
    /// </summary>
    public class SearchArchivedTableSetsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public SearchArchivedTableSetsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Core.Services.AuthenticationService.Dto.TpFault)(this.results[0]));
            }
        }
        
        /// <summary>
        /// A search with no matches shows up here as whatever list or null slot 1 holds; nothing
        /// here turns null into an empty list.
        /// </summary>
        public System.Collections.Generic.List<TellaLin.Datafox.Entities.ArchiveTableSetDto> Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((System.Collections.Generic.List<TellaLin.Datafox.Entities.ArchiveTableSetDto>)(this.results[1]));
            }
        }
    }
    
    /// <summary>
    /// Same shape as LoadDevices: the fault in slot 0 and a DeviceDto list in slot 1.
    /// </summary>
    public class LoadDeviceOverviewCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public LoadDeviceOverviewCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Core.Services.AuthenticationService.Dto.TpFault)(this.results[0]));
            }
        }
        
        public System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceDto> Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceDto>)(this.results[1]));
            }
        }
    }
    
    /// <summary>
    /// The fault is in slot 0, and slot 1 holds one DeviceDto rather than a list.
    /// </summary>
    public class AddDeviceManuallyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public AddDeviceManuallyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Core.Services.AuthenticationService.Dto.TpFault)(this.results[0]));
            }
        }
        
        /// <summary>
        /// Slot 1 is cast to a single DeviceDto. A null slot gives null.
        /// </summary>
        public TellaLin.Datafox.Entities.DeviceDto Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Datafox.Entities.DeviceDto)(this.results[1]));
            }
        }
    }
    
    /// <summary>
    /// Same shape as AddDeviceManually: the fault in slot 0 and one DeviceDto in slot 1.
    /// </summary>
    public class AddDeviceAutomaticallyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public AddDeviceAutomaticallyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Core.Services.AuthenticationService.Dto.TpFault)(this.results[0]));
            }
        }
        
        public TellaLin.Datafox.Entities.DeviceDto Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Datafox.Entities.DeviceDto)(this.results[1]));
            }
        }
    }
    
    /// <summary>
    /// This operation has a single slot: Result is the TpFault at index 0, and no payload comes
    /// back.
    /// </summary>
    public class DeleteDevicesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public DeleteDevicesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <summary>
        /// Only slot 0 is read, so an array of length one is enough for this class.
        /// </summary>
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Core.Services.AuthenticationService.Dto.TpFault)(this.results[0]));
            }
        }
    }
    
    /// <summary>
    /// The fault is in slot 0 and one settings object in slot 1, the same type that GetInitialData
    /// carries in its slot 5.
    /// </summary>
    public class LoadDatafoxSettingsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public LoadDatafoxSettingsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <summary>
        /// Slot 0 is the fault of loading the settings.
        /// </summary>
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Core.Services.AuthenticationService.Dto.TpFault)(this.results[0]));
            }
        }
        
        public TellaLin.Datafox.Entities.DatafoxSettingsDto Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Datafox.Entities.DatafoxSettingsDto)(this.results[1]));
            }
        }
    }
    
    /// <summary>
    /// Single slot: Result is the TpFault at index 0 of the settings save, and nothing else comes
    /// back.
    /// </summary>
    public class SaveDatafoxSettingsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public SaveDatafoxSettingsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Core.Services.AuthenticationService.Dto.TpFault)(this.results[0]));
            }
        }
    }
    
    /// <summary>
    /// The fault is in slot 0 and the new TransponderDto in slot 1. LoadTransponderForUser and
    /// LoadTransponder below share this shape.
    /// </summary>
    public class CreateTransponderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public CreateTransponderCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <summary>
        /// Slot 0 is the fault of creating the transponder.
        /// </summary>
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Core.Services.AuthenticationService.Dto.TpFault)(this.results[0]));
            }
        }
        
        public TellaLin.Datafox.Entities.TransponderDto Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Datafox.Entities.TransponderDto)(this.results[1]));
            }
        }
    }
    
    /// <summary>
    /// Same two slots as CreateTransponder: the fault at 0 and one TransponderDto at 1.
    /// </summary>
    public class LoadTransponderForUserCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public LoadTransponderForUserCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Core.Services.AuthenticationService.Dto.TpFault)(this.results[0]));
            }
        }
        
        /// <summary>
        /// Slot 1 is cast to one TransponderDto. A null slot gives null.
        /// </summary>
        public TellaLin.Datafox.Entities.TransponderDto Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Datafox.Entities.TransponderDto)(this.results[1]));
            }
        }
    }
    
    /// <summary>
    /// Same two slots as CreateTransponder: the fault at 0 and one TransponderDto at 1.
    /// </summary>
    public class LoadTransponderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public LoadTransponderCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Core.Services.AuthenticationService.Dto.TpFault)(this.results[0]));
            }
        }
        
        public TellaLin.Datafox.Entities.TransponderDto Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Datafox.Entities.TransponderDto)(this.results[1]));
            }
        }
    }
    
    /// <summary>
    /// Single slot: Result is the TpFault at index 0. SaveTransponderList, DeleteTransponder and
    /// ImportTransponder below have the same layout.
    /// </summary>
    public class SaveTransponderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public SaveTransponderCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Core.Services.AuthenticationService.Dto.TpFault)(this.results[0]));
            }
        }
    }
    
    /// <summary>
    /// Same single slot as SaveTransponder: Result is the TpFault at index 0.
    /// </summary>
    public class SaveTransponderListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public SaveTransponderListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Core.Services.AuthenticationService.Dto.TpFault)(this.results[0]));
            }
        }
    }
    
    /// <summary>
    /// Single slot: Result is the TpFault at index 0 of the delete.
    /// </summary>
    public class DeleteTransponderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public DeleteTransponderCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Core.Services.AuthenticationService.Dto.TpFault)(this.results[0]));
            }
        }
    }
    
    /// <summary>
    /// Single slot: Result is the TpFault at index 0 of the import, and no imported items come
    /// back.
    /// </summary>
    public class ImportTransponderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public ImportTransponderCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Core.Services.AuthenticationService.Dto.TpFault)(this.results[0]));
            }
        }
    }
    
    /// <summary>
    /// The fault is in slot 0 and the created InfotextDto in slot 1. LoadInfotext below has the
    /// same shape.
    /// </summary>
    public class CreateInfotextCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public CreateInfotextCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Core.Services.AuthenticationService.Dto.TpFault)(this.results[0]));
            }
        }
        
        /// <summary>
        /// Slot 1 is cast to one InfotextDto. A null slot gives null.
        /// </summary>
        public TellaLin.Datafox.Entities.InfotextDto Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Datafox.Entities.InfotextDto)(this.results[1]));
            }
        }
    }
    
    /// <summary>
    /// Same two slots as CreateInfotext: the fault at 0 and one InfotextDto at 1.
    /// </summary>
    public class LoadInfotextCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public LoadInfotextCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Core.Services.AuthenticationService.Dto.TpFault)(this.results[0]));
            }
        }
        
        public TellaLin.Datafox.Entities.InfotextDto Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Datafox.Entities.InfotextDto)(this.results[1]));
            }
        }
    }
    
    /// <summary>
    /// Single slot: Result is the TpFault at index 0 of the save.
    /// </summary>
    public class SaveInfotextCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public SaveInfotextCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Core.Services.AuthenticationService.Dto.TpFault)(this.results[0]));
            }
        }
    }
    
    /// <summary>
    /// Single slot: Result is the TpFault at index 0. The plural name does not change the layout.
    /// </summary>
    public class DeleteInfotextsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public DeleteInfotextsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Core.Services.AuthenticationService.Dto.TpFault)(this.results[0]));
            }
        }
    }
    
    /// <summary>
    /// The fault is in slot 0 and a DeviceDto list in slot 1, the same payload type as LoadDevices.
    /// </summary>
    public class UpdateAllPzeMasterCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public UpdateAllPzeMasterCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Core.Services.AuthenticationService.Dto.TpFault)(this.results[0]));
            }
        }
        
        /// <summary>
        /// Slot 1 is cast to a DeviceDto list. A null slot gives null rather than an empty list.
        /// </summary>
        public System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceDto> Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceDto>)(this.results[1]));
            }
        }
    }
    
    /// <summary>
    /// The single-device form of UpdateAllPzeMaster: the fault in slot 0 and one DeviceDto in slot
    /// 1.
    /// </summary>
    public class UpdatePzeMasterCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public UpdatePzeMasterCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Core.Services.AuthenticationService.Dto.TpFault)(this.results[0]));
            }
        }
        
        /// <summary>
        /// Slot 1 is cast to one DeviceDto.
        /// </summary>
        public TellaLin.Datafox.Entities.DeviceDto Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Datafox.Entities.DeviceDto)(this.results[1]));
            }
        }
    }
    
    /// <summary>
    /// Single slot: Result is the TpFault at index 0, and no device data comes back through these
    /// arguments.
    /// </summary>
    public class PollAndIntegrateDeviceDataCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public PollAndIntegrateDeviceDataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <summary>
        /// Like every getter here, this first checks Error and Cancelled through
        /// RaiseExceptionIfNecessary, then casts slot 0.
        /// </summary>
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TellaLin.Core.Services.AuthenticationService.Dto.TpFault)(this.results[0]));
            }
        }
    }
}
