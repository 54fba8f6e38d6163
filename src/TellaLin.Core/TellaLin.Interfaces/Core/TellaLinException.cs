using TellaLin.Interfaces.Core;
using System;
using System.Runtime.Serialization;
using System.Web;
using TellaLin.Interfaces.WebServiceProvider;

namespace TellaLin.Interfaces.Core
{
	/// <summary>
	/// Base class for TellaLin exceptions
	/// </summary>
	[Serializable]
    public class TellaLinException : Exception
	{
		/// <summary>
		/// The default constructor, creates a TellaLinException object
		/// </summary>
		public TellaLinException()
			: base()
		{
		}

		/// <summary>
		/// Creates a TellaLinException object with a message
		/// </summary>
		/// <param name="message">The message to pass back to the caller</param>
        public TellaLinException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Creates a TellaLinException object with a message and the original exception
		/// </summary>
		/// <param name="message">The message to pass back to the caller</param>
		/// <param name="baseException">The original exception which is the cause of this one</param>
        public TellaLinException(string message, Exception baseException)
			: base(message, baseException)
		{
		}

        #region Serialization
		/// <summary>
		/// Used to deserialize a TellaLinException object
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		/// <remarks>
		/// Required for remoting
		/// </remarks>
        public TellaLinException(SerializationInfo info, StreamingContext context) : base(info.GetString("Message")) { }

		/// <summary>
		/// Serializes this object.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		/// <remarks>
		/// Required for remoting
		/// </remarks>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
            // Only the message is written here, and the deserializing constructor reads back only
            // this "Message" key, so the two names must stay the same. The inner exception and
            // other base fields are not carried across a serialization round trip; a deserialized
            // instance holds just the message text.
            info.AddValue("Message", this.Message);
		}
    #endregion
	}
}
