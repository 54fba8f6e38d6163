// Stand-in for the cloud sync server (TpSyncService.svc): a loopback WCF host that keeps what is
// pushed with PushTimeEntries2 per connection uid and returns (and forgets) it on PullTimeEntries2;
// what is pushed with PushTimeEntries/PushStaticData it keeps under a new access code (mailed, here:
// MailedAccessCodes) and returns on a pull with that code and address until MarkAsProcessed.
// Device connections registered with RegisterDeviceConnection and the clients bound to them are
// kept too; GetBindingState answers per request with the bindings of its client and of its device (both
// directions of a pairing), and for a device alone with the device's registration.
// The address comes from the setting CloudSyncUrl of [CoreServices] in TellaLin.ini, the one the
// programs' cloud sync client (025 CloudSyncService) reads, else a free loopback port.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using PrilaVia.Utils.Registry;
using TellaLin.Enums.MobileSync;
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

        [OperationContract(Action = "http://tempuri.org/ITpSyncService/PushTimeEntries", ReplyAction = "http://tempuri.org/ITpSyncService/PushTimeEntriesResponse")]
        PushTimeEntriesResponse PushTimeEntries(PushTimeEntriesRequest request);

        [OperationContract(Action = "http://tempuri.org/ITpSyncService/PullTimeEntries", ReplyAction = "http://tempuri.org/ITpSyncService/PullTimeEntriesResponse")]
        PullTimeEntriesResponse PullTimeEntries(PullTimeEntriesRequest request);

        [OperationContract(Action = "http://tempuri.org/ITpSyncService/PushStaticData", ReplyAction = "http://tempuri.org/ITpSyncService/PushStaticDataResponse")]
        PushStaticDataResponse PushStaticData(PushStaticDataRequest request);

        [OperationContract(Action = "http://tempuri.org/ITpSyncService/PullStaticData", ReplyAction = "http://tempuri.org/ITpSyncService/PullStaticDataResponse")]
        PullStaticDataResponse PullStaticData(PullStaticDataRequest request);

        [OperationContract(Action = "http://tempuri.org/ITpSyncService/MarkAsProcessed", ReplyAction = "http://tempuri.org/ITpSyncService/MarkAsProcessedResponse")]
        TpSyncFault MarkAsProcessed(string accessCode);

        [OperationContract(Action = "http://tempuri.org/ITpSyncService/RegisterDeviceConnection", ReplyAction = "http://tempuri.org/ITpSyncService/RegisterDeviceConnectionResponse")]
        TpSyncFault RegisterDeviceConnection(Guid deviceConnectionUid, string deviceName, string culture, string emailAddress, string userName);

        [OperationContract(Action = "http://tempuri.org/ITpSyncService/BindClientToDevice", ReplyAction = "http://tempuri.org/ITpSyncService/BindClientToDeviceResponse")]
        TpSyncFault BindClientToDevice(Guid clientUid, string clientName, Guid deviceConnectionUid);

        [OperationContract(Action = "http://tempuri.org/ITpSyncService/ReleaseClientFromDevice", ReplyAction = "http://tempuri.org/ITpSyncService/ReleaseClientFromDeviceResponse")]
        TpSyncFault ReleaseClientFromDevice(Guid clientUid, Guid deviceConnectionUid);

        [OperationContract(Action = "http://tempuri.org/ITpSyncService/GetBindingState", ReplyAction = "http://tempuri.org/ITpSyncService/GetBindingStateResponse")]
        GetBindingStateResponse GetBindingState(GetBindingStateRequest request);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class CloudSyncServer : ICloudSyncServer, IDisposable
    {
        private readonly Dictionary<Guid, PushTimeEntries2Request> store = new Dictionary<Guid, PushTimeEntries2Request>();
        private readonly Dictionary<string, PushTimeEntriesRequest> pushedTimeEntries = new Dictionary<string, PushTimeEntriesRequest>();
        private readonly Dictionary<string, PushStaticDataRequest> pushedStaticData = new Dictionary<string, PushStaticDataRequest>();
        private readonly Dictionary<Guid, BindingResponseDto> devices = new Dictionary<Guid, BindingResponseDto>();
        private readonly Dictionary<Guid, Guid> boundClients = new Dictionary<Guid, Guid>();
        private readonly Random random = new Random();
        private readonly ServiceHost host;

        public CloudSyncServer()
        {
            var url = new RegistryBase(Environment.SpecialFolder.CommonApplicationData, @"TellaLin\TellaLin.ini", "CoreServices").GetValue("CloudSyncUrl", string.Empty);
            Url = string.IsNullOrEmpty(url) ? $"http://127.0.0.1:{FreePort()}/TpSyncService.svc" : url;
            host = new ServiceHost(this);
            host.AddServiceEndpoint(typeof(ICloudSyncServer), new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, Url);
            host.Open();
        }

        public string Url { get; }

        /// <summary>The access code of the last push per e-mail address (the real server mails it there).</summary>
        public Dictionary<string, string> MailedAccessCodes { get; } = new Dictionary<string, string>();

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

        public PushTimeEntriesResponse PushTimeEntries(PushTimeEntriesRequest request)
        {
            lock (store)
            {
                pushedTimeEntries[NewAccessCode(request.emailAdress)] = request;
            }
            return new PushTimeEntriesResponse(new SyncTicketDto(), null);
        }

        public PullTimeEntriesResponse PullTimeEntries(PullTimeEntriesRequest request)
        {
            PushTimeEntriesRequest pushed;
            lock (store)
            {
                if (!pushedTimeEntries.TryGetValue(request.accessCode ?? string.Empty, out pushed) || pushed.emailAdress != request.emailAdress)
                {
                    return new PullTimeEntriesResponse { PullTimeEntriesResult = NoValidAccessCode() };
                }
            }
            return new PullTimeEntriesResponse(null, pushed.timeEntries, pushed.referencedProjects, pushed.referencedCommonTasks, pushed.referencedCustomers);
        }

        public PushStaticDataResponse PushStaticData(PushStaticDataRequest request)
        {
            lock (store)
            {
                pushedStaticData[NewAccessCode(request.emailAdress)] = request;
            }
            return new PushStaticDataResponse(new SyncTicketDto(), null);
        }

        public PullStaticDataResponse PullStaticData(PullStaticDataRequest request)
        {
            PushStaticDataRequest pushed;
            lock (store)
            {
                if (!pushedStaticData.TryGetValue(request.accessCode ?? string.Empty, out pushed) || pushed.emailAdress != request.emailAdress)
                {
                    return new PullStaticDataResponse { PullStaticDataResult = NoValidAccessCode() };
                }
            }
            return new PullStaticDataResponse(null, pushed.projects, pushed.commonTasks, pushed.customers);
        }

        public TpSyncFault MarkAsProcessed(string accessCode)
        {
            lock (store)
            {
                return pushedTimeEntries.Remove(accessCode ?? string.Empty) | pushedStaticData.Remove(accessCode ?? string.Empty) ? null : NoValidAccessCode();
            }
        }

        public TpSyncFault RegisterDeviceConnection(Guid deviceConnectionUid, string deviceName, string culture, string emailAddress, string userName)
        {
            lock (store)
            {
                devices[deviceConnectionUid] = new BindingResponseDto { DeviceConnectionUid = deviceConnectionUid, DeviceName = deviceName, Culture = culture, SyncedMail = emailAddress, UserName = userName, Created = DateTime.Now };
            }
            return null;
        }

        public TpSyncFault BindClientToDevice(Guid clientUid, string clientName, Guid deviceConnectionUid)
        {
            lock (store)
            {
                boundClients[clientUid] = deviceConnectionUid;
            }
            return null;
        }

        public TpSyncFault ReleaseClientFromDevice(Guid clientUid, Guid deviceConnectionUid)
        {
            lock (store)
            {
                if (boundClients.TryGetValue(clientUid, out var device) && device == deviceConnectionUid)
                {
                    boundClients.Remove(clientUid);
                }
            }
            return null;
        }

        public GetBindingStateResponse GetBindingState(GetBindingStateRequest request)
        {
            var response = new List<BindingResponseDto>();
            lock (store)
            {
                foreach (var r in request.request ?? new List<BindingRequestDto>())
                {
                    if (r.ClientConnectionUid.HasValue)
                    {
                        foreach (var uid in new[] { r.ClientConnectionUid, r.DeviceConnectionUid })
                        {
                            if (uid.HasValue && boundClients.TryGetValue(uid.Value, out var device))
                                response.Add(Binding(uid, device));
                        }
                    }
                    else if (r.DeviceConnectionUid.HasValue && devices.ContainsKey(r.DeviceConnectionUid.Value))
                    {
                        response.Add(Binding(boundClients.Where(b => b.Value == r.DeviceConnectionUid.Value).Select(b => (Guid?)b.Key).FirstOrDefault(), r.DeviceConnectionUid.Value));
                    }
                }
            }
            return new GetBindingStateResponse(null, response);
        }

        /// <summary>The device's registration with the given client bound to it (null: none).</summary>
        private BindingResponseDto Binding(Guid? clientUid, Guid deviceConnectionUid)
        {
            devices.TryGetValue(deviceConnectionUid, out var device);
            return new BindingResponseDto
            {
                ClientConnectionUid = clientUid,
                DeviceConnectionUid = deviceConnectionUid,
                DeviceName = device?.DeviceName,
                UserName = device?.UserName,
                SyncedMail = device?.SyncedMail,
                Culture = device?.Culture,
                BindingState = clientUid.HasValue ? BindingState.BoundToDevice : BindingState.Registered
            };
        }

        public void Dispose() => host.Close();

        private string NewAccessCode(string emailAdress)
        {
            var code = new string(Enumerable.Range(0, 6).Select(i => (char)('A' + random.Next(26))).ToArray());
            MailedAccessCodes[emailAdress ?? string.Empty] = code;
            return code;
        }

        private static TpSyncFault NoValidAccessCode() => new TpSyncFault { ErrorCode = 1, Reason = "No valid access code" };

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
