/*
 * Application exception with custom serialization that writes and reads only the Message entry. A
 * deserialized instance therefore keeps the message but not the inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Interfaces.Core
{
    [Serializable]
    public class TellaLinException : Exception
    {
        public TellaLinException() {}
        public TellaLinException(string message) : base(message) {}
        public TellaLinException(string message, Exception baseException) : base(message, baseException) {}

        protected TellaLinException(SerializationInfo info, StreamingContext context) : base(info.GetString("Message")) {}

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Message", Message);
        }
    }
}
