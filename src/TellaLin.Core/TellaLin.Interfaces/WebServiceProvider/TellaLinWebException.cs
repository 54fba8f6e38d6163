using TellaLin.Interfaces.Core;
using System;
using System.Net;
using System.Runtime.Serialization;
using System.Web;

namespace TellaLin.Interfaces.WebServiceProvider
{
    /// <summary>
    /// Base class for web service exceptions
    /// </summary>
    [Serializable]
    public class TellaLinWebException : TellaLinException
    {
        /// <summary>
        /// Name of the response header the server uses to report an error. The WebException
        /// constructor HTML-decodes this header's value and uses it as the message. If there is no
        /// response, or the header is missing or empty, it uses the WebException's own message
        /// instead. A null WebException throws NullReferenceException before the base constructor
        /// runs.
        /// </summary>
        public const string ERROR_HEADER = "ErrMessage";

        /// <summary>
        /// The default constructor; creates a TellaLinWebException object
        /// </summary>
        public TellaLinWebException()
            : base()
        {
        }

        /// <summary>
        /// Creates a TellaLinWebException object with a web exception
        /// </summary>
        /// <param name="webException">The original exception which is the cause of this one</param>
        public TellaLinWebException(WebException webException)
            : base(webException.Response == null || String.IsNullOrEmpty(webException.Response.Headers[ERROR_HEADER]) ? webException.Message : HttpUtility.HtmlDecode(webException.Response.Headers[ERROR_HEADER]), webException)
        {
        }

        #region Serialization
        /// <summary>
        /// Used to deserialize a TellaLinWebException object
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        /// <remarks>
        /// Required for remoting
        /// </remarks>
        public TellaLinWebException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion
    }
}
