/*
 * Declares the data contracts exchanged with the sync service and the argument types that the
 * proxy's asynchronous completion events carry. The contract names and namespace must match the
 * service's own, so that DataContractSerializer maps sent and received messages onto these
 * classes; each DataMember is serialized under its property name. CustomerDto adds customer fields
 * on top of EntityDto. Each completion-args class keeps the raw result array the proxy hands over
 * and passes the error, the cancellation flag and the user state to AsyncCompletedEventArgs.
 */
namespace TellaLin.Synchronize.TorroNor {
    using System.Runtime.Serialization;

    // Data contracts and completion arguments of the sync proxy that Reference*.cs and TpSyncServiceClient.cs name;
    // the contracts as TpCloudSync.CustomerDto/SyncTicketDto (same wire names).

    [DataContract(Name = "CustomerDto", Namespace = "http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Role.Dto")]
    public partial class CustomerDto : TellaLin.Synchronize.TorroNor.EntityDto {

        /// <summary>
        /// No DataMember here gives an explicit Name, so renaming a property changes its wire name
        /// and breaks the match with the service contract.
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

        /// <summary>
        /// When this member is absent from a received message, the serializer leaves it at false,
        /// the bool default.
        /// </summary>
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
    public partial class SyncTicketDto {
    }

    public partial class MarkAsProcessedCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        /// <summary>
        /// Holds the array by reference, exactly as passed; the constructor neither copies nor
        /// checks it, so it may be null.
        /// </summary>
        private readonly object[] results;

        /// <summary>
        /// The exception, cancellation flag and user state go to AsyncCompletedEventArgs, which
        /// exposes them to event handlers as Error, Cancelled and UserState.
        /// </summary>
        public MarkAsProcessedCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }
    }

    public partial class PushTimeEntriesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private readonly object[] results;

        public PushTimeEntriesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }
    }

    public partial class PullTimeEntriesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private readonly object[] results;

        public PullTimeEntriesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }
    }

    public partial class PushProjectsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private readonly object[] results;

        public PushProjectsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }
    }

    public partial class PullProjectsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private readonly object[] results;

        public PullProjectsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }
    }

    public partial class PushStaticDataCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private readonly object[] results;

        public PushStaticDataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }
    }

    public partial class PullStaticDataCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private readonly object[] results;

        public PullStaticDataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }
    }
}
