/*
 * Gives each service a settable callback that gets a connection string, its exception and an
 * AutoResetEvent.
 */
using System;
using System.Threading;

namespace TellaLin.Interfaces.Core
{
    public delegate bool ConnectionFailed(string connection, Exception exception, AutoResetEvent autoResetEvent);

    public interface ITellaLinService
    { 
        ConnectionFailed OnConnectionFailed { get; set; }
    }
}
