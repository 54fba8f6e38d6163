/*
 * Exception whose message comes from the WrongClientException resource text, optionally formatted
 * with a version; a deserialized copy is rebuilt from the stored "Message" value only.
 */
using System;
using System.Runtime.Serialization;

using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Interfaces.Core
{
    [Serializable]
    public class WrongClientException : TellaLinException
    {
        /// <summary>
        /// Passes the resource text as is, with no string.Format call.
        /// </summary>
        public WrongClientException()
            : base(ExceptionResources.WrongClientException)
        {
        }

        /// <summary>
        /// currentVersion is put into the resource text by string.Format.
        /// </summary>
        public WrongClientException(string currentVersion)
            : base(string.Format(ExceptionResources.WrongClientException, currentVersion))
        {
        }

        /// <summary>
        /// Restores the exception with its message on deserialization.
        /// </summary>
        protected WrongClientException(SerializationInfo info, StreamingContext context)
            : base(info.GetString("Message"))
        {
        }
    }
}
