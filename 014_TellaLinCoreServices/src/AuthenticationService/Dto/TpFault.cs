/*
 * Serializable error record returned through the out parameters of the service contracts, holding
 * a code, message, type name and optional nested fault. The KnownType entries let the data
 * contract serializer carry both subclasses where TpFault is the declared type.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.AuthenticationService.Dto
{
    [Serializable]
    [KnownType(typeof(TpAuthenticationFault))]
    [KnownType(typeof(TpLicenseFault))]
    [DataContract]
    public class TpFault
    {
        public TpFault()
        {
        }

        public TpFault(string reason) { Message = reason; }
        public TpFault(int errorCode, string reason) { ErrorCode = errorCode; Message = reason; }
        public TpFault(int errorCode, string reason, string faultType) { ErrorCode = errorCode; Message = reason; FaultType = faultType; }

        /// <summary>
        /// Convert exception to TpFault
        /// </summary>
        public TpFault(Exception ex)
            : this(-1, ex.Message, ex.GetType().FullName)
        {
            // Recurses down the InnerException chain, so an exception with two nested inner
            // exceptions yields three linked faults, each with ErrorCode -1.
            if (ex.InnerException != null)
                InnerFault = new TpFault(ex.InnerException);
        }

        [DataMember(IsRequired = true)]
        public int ErrorCode { get; set; }

        [DataMember(IsRequired = true)]
        public string Message { get; set; }

        [DataMember]
        public string FaultType { get; set; }

        [DataMember]
        public TpFault InnerFault { get; set; }

        public override string ToString()
        {
            return string.Format("'{0}' ({1},{2})", Message, ErrorCode, FaultType);
        }
    }
}
