/*
 * Exception that appends channel id, communication type, string, value and timeout to its message
 * as key=value pairs.
 */
namespace TellaLin.Datafox.DataAccessLayer.Device
{
    using System;

    public class CommunicationException : Exception
    {
        /// <summary>
        /// A null commString shows up as nothing after "commString=".
        /// </summary>
        public CommunicationException(string message, int channelId, int commType, string commString,
                                      int commValue, int timeout)
            : base(
                $"{message}, channelId={channelId}, commType={commType}, commString={commString}, commValue={commValue}, timeout={timeout}")
        {
        }
    }
}
