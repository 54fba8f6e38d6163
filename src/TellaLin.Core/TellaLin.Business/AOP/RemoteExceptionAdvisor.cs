/*
 * Intercepts calls on a TellaLin service target and, when a SQLite connection is among the
 * arguments, lets only one call per connection string run at a time through a shared
 * AutoResetEvent. A WebException from the call goes to the target's OnConnectionFailed callback
 * with the connection's display name and the event. A true result retries the call; otherwise the
 * exception is rethrown wrapped in TellaLinWebException.
 */
using System.Collections.Generic;
using System.Net;
using System.Threading;
using AopAlliance.Intercept;
using TellaLin.Interfaces.WebServiceProvider;
using TellaLin.Interfaces.Core;
using TellaLin.Dao.Core;
using TellaLin.Dao;

namespace TellaLin.Business.AOP
{
    public class RemoteExceptionAdvisor : IMethodInterceptor
    {
        /// <summary>
        /// Holds one event per distinct connection string, shared by all instances and never
        /// removed. Access is guarded by locking the dictionary itself.
        /// </summary>
        static readonly Dictionary<string, AutoResetEvent> connectionStates = new Dictionary<string, AutoResetEvent>();

        private AutoResetEvent WaitToConnect(string connectionString)
        {
            string key = connectionString;
            AutoResetEvent autoResetEvent;
            lock (connectionStates)
            {
                if(!connectionStates.TryGetValue(key, out autoResetEvent))
                {
                    // Starts signaled so the first caller passes WaitOne at once, and later
                    // callers block until Set.
                    autoResetEvent = new AutoResetEvent(true);
                    connectionStates.Add(key, autoResetEvent);
                }
            }
            autoResetEvent.WaitOne();
            return autoResetEvent;
        }

        public object Invoke(IMethodInvocation invocation)
        {
            var tellalinWsBO = invocation.Target as ITellaLinService;
            if (tellalinWsBO != null && tellalinWsBO.OnConnectionFailed != null && invocation.Arguments != null)
            {
                AutoResetEvent autoResetEvent = null;
                ITellaLinConnection con = null;
                while (true)
                {
                    try
                    {

                        foreach (object arg in invocation.Arguments)
                        {
                            con = arg as ITellaLinConnection;
                            if (con != null && con.TpDatabaseType == TpDatabaseType.SQLite)
                            {
                                // The ?? keeps the event from an earlier pass of the retry loop,
                                // so a retry does not wait again.
                                autoResetEvent = autoResetEvent ?? WaitToConnect(con.ConnectionString);
                                break;
                            }
                        }
                        var ret = invocation.Proceed();
                        return ret;

                    }
                    catch (WebException e)
                    {
                        // A retry needs a SQLite connection, since without one autoResetEvent
                        // stays null, and it needs the callback to return true.
                        if (tellalinWsBO == null || autoResetEvent == null || !tellalinWsBO.OnConnectionFailed(con.DisplayName, e, autoResetEvent))
                            throw new TellaLinWebException(e);
                    }
                    finally
                    {
                        // Runs after both the return and a caught exception, releasing one waiter
                        // for this connection string.
                        autoResetEvent?.Set();
                    }
                }
            }
            // Targets without a callback, or calls without arguments, run once with no locking or
            // retry.
            return invocation.Proceed();
        }

    }
}
