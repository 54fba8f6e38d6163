/*
 * Exception that folds a port, timeout, alive ping, connection limit and error id into its message
 * text.
 */
namespace TellaLin.Datafox.DataAccessLayer.Device
{
    using System;

    public class ActiveModeException : Exception
    {
        /// <summary>
        /// Example: message "Open failed" with port 8000 gives "Open failed, port=8000, timeout=…".
        /// </summary>
        public ActiveModeException(string message, int port, int timeOut, int alivePing, int maxConnections, int errorId)
            : base($"{message}, port={port}, timeout={timeOut}, alivePing={alivePing}, maxConnections={maxConnections}, errorId={errorId}")
        {
        }
    }
}
