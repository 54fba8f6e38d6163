using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.AuthenticationService.Dto
{
    /// <summary>
    /// Subclasses must be listed as KnownType, or data contract serialization rejects them when
    /// they are sent as TpFault.
    /// </summary>
    [Serializable, DataContract]
    [KnownType(typeof(TpAuthenticationFault))]
    [KnownType(typeof(TpLicenseFault))]
    public class TpFault
    {
        public TpFault()
        {
        }

        /// <summary>The fault as the text the audit trail stores: its message.</summary>
        public static implicit operator string(TpFault fault) => fault?.Message;

        /// <summary>
        /// Initializes a new instance of the <see cref="TpFault"/> class.
        /// </summary>
        /// <param name="reason">The reason.</param>
        public TpFault(string reason)
        {
            this.Message = reason;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TpFault"/> class.
        /// </summary>
        /// <param name="errorCode">The error code.</param>
        /// <param name="reason">The reason.</param>
        public TpFault(int errorCode, string reason)
        {
            this.ErrorCode = errorCode;
            this.Message = reason;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TpFault"/> class.
        /// </summary>
        /// <param name="errorCode">The error code.</param>
        /// <param name="reason">The reason.</param>
        /// <param name="faultType">Type of the fault.</param>
        public TpFault(int errorCode, string reason, string faultType)
        {
            this.ErrorCode = errorCode;
            this.Message = reason;
            this.FaultType = faultType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TpFault"/> class.
        /// </summary>
        /// <param name="ex">The ex.</param>
        public TpFault(Exception ex)
          : this(-1, ex.Message, ex.GetType().FullName)
        {
            if (ex.InnerException != null)
                this.InnerFault = new TpFault(ex.InnerException);
        }

        /// <summary>
        /// IsRequired means a deserialized fault missing ErrorCode or Message fails instead of
        /// defaulting.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int ErrorCode { get; set; }

        [DataMember(IsRequired = true)]
        public string Message { get; set; }

        [DataMember]
        public string FaultType { get; set; }

        [DataMember]
        public TpFault InnerFault { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return string.Format("'{0}' ({1},{2})",
              this.Message,
              this.ErrorCode,
              this.FaultType
              );
        }
    }
}
