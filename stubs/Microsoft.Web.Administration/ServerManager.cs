// Plain stand-in for Microsoft.Web.Administration (IIS configuration): no IIS here, so the server has no application pools.
using System;
using System.Collections.Generic;

namespace Microsoft.Web.Administration
{
    public enum ObjectState
    {
        Starting,
        Started,
        Stopping,
        Stopped,
        Unknown
    }

    public class ApplicationPool
    {
        public string Name { get; set; }

        public ObjectState State { get; set; }

        public ObjectState Recycle() => State;
    }

    public class ServerManager : IDisposable
    {
        public IList<ApplicationPool> ApplicationPools { get; } = new List<ApplicationPool>();

        public void CommitChanges() { }

        public void Dispose() { }
    }
}
