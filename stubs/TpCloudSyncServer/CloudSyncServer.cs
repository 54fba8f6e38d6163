// Stand-in for the cloud sync server (TpSyncService.svc): a loopback WCF host that keeps what is
// pushed with PushTimeEntries2 per connection uid and returns (and forgets) it on PullTimeEntries2.
// The address comes from the setting TPCLOUDSYNC_URL (environment), else a free loopback port.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using TpCloudSync;

namespace TpCloudSyncServer
{
    [ServiceContract(Name = "ITpSyncService", Namespace = "http://tempuri.org/")]
    public interface ICloudSyncServer
    {
        [OperationContract(Action = "http://tempuri.org/ITpSyncService/PushTimeEntries2", ReplyAction = "http://tempuri.org/ITpSyncService/PushTimeEntries2Response")]
        PushTimeEntries2Response PushTimeEntries2(PushTimeEntries2Request request);

        [OperationContract(Action = "http://tempuri.org/ITpSyncService/PullTimeEntries2", ReplyAction = "http://tempuri.org/ITpSyncService/PullTimeEntries2Response")]
        PullTimeEntries2Response PullTimeEntries2(PullTimeEntries2Request request);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class CloudSyncServer : ICloudSyncServer, IDisposable
    {
        private readonly Dictionary<Guid, PushTimeEntries2Request> store = new Dictionary<Guid, PushTimeEntries2Request>();
        private readonly ServiceHost host;

        public CloudSyncServer()
        {
            Url = Environment.GetEnvironmentVariable("TPCLOUDSYNC_URL") ?? $"http://127.0.0.1:{FreePort()}/TpSyncService.svc";
            host = new ServiceHost(this);
            host.AddServiceEndpoint(typeof(ICloudSyncServer), new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, Url);
            host.Open();
        }

        public string Url { get; }

        public PushTimeEntries2Response PushTimeEntries2(PushTimeEntries2Request request)
        {
            lock (store)
            {
                foreach (var uid in request.deviceConnectionUids ?? new List<Guid>())
                {
                    store[uid] = request;
                }
            }
            return new PushTimeEntries2Response(new List<SyncTicketDto>(), null);
        }

        public PullTimeEntries2Response PullTimeEntries2(PullTimeEntries2Request request)
        {
            PushTimeEntries2Request pushed;
            lock (store)
            {
                if (!store.TryGetValue(request.clientUid, out pushed) && !store.TryGetValue(request.deviceConnectionUid, out pushed))
                {
                    return new PullTimeEntries2Response { timeEntries = new List<TimeEntryDto>() };
                }
                store.Remove(request.clientUid);
                store.Remove(request.deviceConnectionUid);
            }
            return new PullTimeEntries2Response
            {
                activeTimeEntry = pushed.activeTimeEntry,
                timeEntries = pushed.timeEntries,
                referencedProjects = pushed.referencedProjects,
                referencedCommonTasks = pushed.referencedCommonTasks,
                referencedCustomers = pushed.referencedCustomers
            };
        }

        public void Dispose() => host.Close();

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
