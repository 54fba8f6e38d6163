/*
 * Client-side contract and proxy for the licensing service. It adds licenses, lists application
 * and user licenses, reports a licensing state, checks whether an upgrade is needed, requests
 * upgrade offers, and offers a sanity call. The synchronous methods pass straight through to the
 * WCF channel and report service errors in a TpFault out parameter. The asynchronous pairs are
 * built locally. Begin wraps the synchronous call in a private delegate and starts it with
 * BeginInvoke, dropping every out value. The matching End recovers that delegate from the
 * IAsyncResult and reads the return value and out values from EndInvoke.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Linq;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.LicensingService.Dto;
using TellaLin.Enums.Licenses;
using TellaLin.Module.Infrastructure.LicensingService;
using System.Runtime.Remoting.Messaging;
using System.ServiceModel.Channels;

namespace TellaLin.Core.Wcf.Client.LicensingService
{
    /// <summary>
    /// These known types let the serializer recognise the listed concrete types when one is sent
    /// where a declared base type is expected.
    /// </summary>
    [ServiceContract]
    [ServiceKnownType(typeof(TpAuthenticationFault))]
    [ServiceKnownType(typeof(TpLicenseFault))]
    [ServiceKnownType(typeof(ValidatedAuthenticationDto))]
    public interface ILicensingService : ICommunicationObject
    {
        [OperationContract]
        ApplicationLicenseDto AddLicense(out TpFault fault, TpAuthentication authentication, List<string> applicationKeys, string licensedFor, string licenseCode);
        IAsyncResult BeginAddLicense(TpAuthentication authentication, List<string> applicationKeys, string licensedFor, string licenseCode, AsyncCallback callback, object asyncState = null);
        ApplicationLicenseDto EndAddLicense(out TpFault fault, IAsyncResult result);
        [OperationContract]
        List<ApplicationLicenseDto> GetApplicationLicenses(out TpFault fault, TpAuthentication authentication, List<string> applicationKeys);
        IAsyncResult BeginGetApplicationLicenses(TpAuthentication authentication, List<string> applicationKeys, AsyncCallback callback, object asyncState = null);
        List<ApplicationLicenseDto> EndGetApplicationLicenses(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// Only this operation takes its keys as a string array, and it returns two more out values
        /// besides the fault. The asynchronous pair below still accepts a List and converts it.
        /// </summary>
        [OperationContract]
        LicensingState GetLicensingState(out TpFault fault, TpAuthentication authentication, string[] applicationKeys, out int daysLeft, out string applicationKey);
        /// <summary>
        /// Takes a List instead of the array the operation declares. The client converts the list
        /// before the channel call.
        /// </summary>
        IAsyncResult BeginGetLicensingState(TpAuthentication authentication, List<string> applicationKeys, AsyncCallback callback, object asyncState = null);
        /// <summary>
        /// The three out values come back in the order fault, daysLeft, applicationKey, followed by
        /// the IAsyncResult. This matches the delegate's EndInvoke shape.
        /// </summary>
        LicensingState EndGetLicensingState(out TpFault fault, out int daysLeft, out string applicationKey, IAsyncResult result);
        [OperationContract]
        List<UserLicenseDto> GetUserLicenses(out TpFault fault, TpAuthentication authentication, List<string> applicationKeys, UserSearchDto searchDto);
        IAsyncResult BeginGetUserLicenses(TpAuthentication authentication, List<string> applicationKeys, UserSearchDto searchDto, AsyncCallback callback, object asyncState = null);
        List<UserLicenseDto> EndGetUserLicenses(out TpFault fault, IAsyncResult result);
        [OperationContract]
        bool IsLicenseUpgradeNeeded(out TpFault fault, TpAuthentication authentication, List<string> applicationKeys, string version);
        IAsyncResult BeginIsLicenseUpgradeNeeded(TpAuthentication authentication, List<string> applicationKeys, string version, AsyncCallback callback, object asyncState = null);
        bool EndIsLicenseUpgradeNeeded(out TpFault fault, IAsyncResult result);
        [OperationContract]
        RequestOfferResult RequestUpgradeOffer(out TpFault fault, TpAuthentication authentication, List<string> applicationKeys, RequestUpgradeOfferDto requestUpgradeOffer);
        IAsyncResult BeginRequestUpgradeOffer(TpAuthentication authentication, List<string> applicationKeys, RequestUpgradeOfferDto requestUpgradeOffer, AsyncCallback callback, object asyncState = null);
        RequestOfferResult EndRequestUpgradeOffer(out TpFault fault, IAsyncResult result);
        [OperationContract]
        DateTime Sanity(out TpFault fault);
        IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null);
        DateTime EndSanity(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// This has no OperationContract, so it is not part of the wire contract. The client
        /// answers it with another operation.
        /// </summary>
        bool IsLicenseUpgradeable(out TpFault fault, TpAuthentication authentication, List<string> applicationKeys, string version);
    }

    /// <summary>
    /// Implements every contract member. Most of them are one-line forwards to Channel, and the
    /// Begin/End pairs are built on private delegates.
    /// </summary>
    public class LicensingServiceClient : ClientBase<ILicensingService>, ILicensingService
    {
        public LicensingServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public ApplicationLicenseDto AddLicense(out TpFault fault, TpAuthentication authentication, List<string> applicationKeys, string licensedFor, string licenseCode) => Channel.AddLicense(out fault, authentication, applicationKeys, licensedFor, licenseCode);
        /// <summary>
        /// Has the same shape as the synchronous operation, so BeginInvoke and EndInvoke take the
        /// same arguments, with the out fault moved to End.
        /// </summary>
        private delegate ApplicationLicenseDto AddLicenseCall(out TpFault fault, TpAuthentication authentication, List<string> applicationKeys, string licensedFor, string licenseCode);
        /// <summary>
        /// Runs AddLicense on a thread-pool thread and calls callback there once it finishes. The
        /// out fault is discarded because End supplies it.
        /// </summary>
        public IAsyncResult BeginAddLicense(TpAuthentication authentication, List<string> applicationKeys, string licensedFor, string licenseCode, AsyncCallback callback, object asyncState = null) => new AddLicenseCall(Channel.AddLicense).BeginInvoke(out _, authentication, applicationKeys, licensedFor, licenseCode, callback, asyncState);
        /// <summary>
        /// Only an IAsyncResult from BeginAddLicense fits the AddLicenseCall cast. EndInvoke waits
        /// for completion and rethrows any exception the channel call raised.
        /// </summary>
        public ApplicationLicenseDto EndAddLicense(out TpFault fault, IAsyncResult result) => ((AddLicenseCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<ApplicationLicenseDto> GetApplicationLicenses(out TpFault fault, TpAuthentication authentication, List<string> applicationKeys) => Channel.GetApplicationLicenses(out fault, authentication, applicationKeys);
        private delegate List<ApplicationLicenseDto> GetApplicationLicensesCall(out TpFault fault, TpAuthentication authentication, List<string> applicationKeys);
        /// <summary>
        /// Works the same way as BeginAddLicense, with only the key list as payload besides the
        /// authentication.
        /// </summary>
        public IAsyncResult BeginGetApplicationLicenses(TpAuthentication authentication, List<string> applicationKeys, AsyncCallback callback, object asyncState = null) => new GetApplicationLicensesCall(Channel.GetApplicationLicenses).BeginInvoke(out _, authentication, applicationKeys, callback, asyncState);
        public List<ApplicationLicenseDto> EndGetApplicationLicenses(out TpFault fault, IAsyncResult result) => ((GetApplicationLicensesCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        /// <summary>
        /// The synchronous path passes the caller's array through unchanged, with no conversion.
        /// </summary>
        public LicensingState GetLicensingState(out TpFault fault, TpAuthentication authentication, string[] applicationKeys, out int daysLeft, out string applicationKey) => Channel.GetLicensingState(out fault, authentication, applicationKeys, out daysLeft, out applicationKey);
        /// <summary>
        /// Adapts the List-based delegate to the array-based operation. ToArray copies the keys, so
        /// changing the list after Begin does not alter the request once this line has run. A null
        /// list makes ToArray throw ArgumentNullException on the worker thread, and that exception
        /// surfaces at EndGetLicensingState.
        /// </summary>
        private LicensingState GetLicensingStateWithLists(out TpFault fault, TpAuthentication authentication, List<string> applicationKeys, out int daysLeft, out string applicationKey) => Channel.GetLicensingState(out fault, authentication, applicationKeys.ToArray(), out daysLeft, out applicationKey);
        /// <summary>
        /// Built around a List parameter so that BeginGetLicensingState can keep its List
        /// signature. It binds to the private adapter instead of Channel.
        /// </summary>
        private delegate LicensingState GetLicensingStateCall(out TpFault fault, TpAuthentication authentication, List<string> applicationKeys, out int daysLeft, out string applicationKey);
        /// <summary>
        /// All three out values (fault, daysLeft, applicationKey) are discarded here and delivered
        /// by EndGetLicensingState.
        /// </summary>
        public IAsyncResult BeginGetLicensingState(TpAuthentication authentication, List<string> applicationKeys, AsyncCallback callback, object asyncState = null) => new GetLicensingStateCall(GetLicensingStateWithLists).BeginInvoke(out _, authentication, applicationKeys, out _, out _, callback, asyncState);
        /// <summary>
        /// EndInvoke fills fault, daysLeft and applicationKey from the finished call, then returns
        /// the state.
        /// </summary>
        public LicensingState EndGetLicensingState(out TpFault fault, out int daysLeft, out string applicationKey, IAsyncResult result) => ((GetLicensingStateCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, out daysLeft, out applicationKey, result);
        public List<UserLicenseDto> GetUserLicenses(out TpFault fault, TpAuthentication authentication, List<string> applicationKeys, UserSearchDto searchDto) => Channel.GetUserLicenses(out fault, authentication, applicationKeys, searchDto);
        private delegate List<UserLicenseDto> GetUserLicensesCall(out TpFault fault, TpAuthentication authentication, List<string> applicationKeys, UserSearchDto searchDto);
        /// <summary>
        /// The search DTO is passed through as is. Filtering happens on the service side.
        /// </summary>
        public IAsyncResult BeginGetUserLicenses(TpAuthentication authentication, List<string> applicationKeys, UserSearchDto searchDto, AsyncCallback callback, object asyncState = null) => new GetUserLicensesCall(Channel.GetUserLicenses).BeginInvoke(out _, authentication, applicationKeys, searchDto, callback, asyncState);
        public List<UserLicenseDto> EndGetUserLicenses(out TpFault fault, IAsyncResult result) => ((GetUserLicensesCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public bool IsLicenseUpgradeNeeded(out TpFault fault, TpAuthentication authentication, List<string> applicationKeys, string version) => Channel.IsLicenseUpgradeNeeded(out fault, authentication, applicationKeys, version);
        private delegate bool IsLicenseUpgradeNeededCall(out TpFault fault, TpAuthentication authentication, List<string> applicationKeys, string version);
        /// <summary>
        /// The version string goes to the service unchanged. Nothing here parses or compares it.
        /// </summary>
        public IAsyncResult BeginIsLicenseUpgradeNeeded(TpAuthentication authentication, List<string> applicationKeys, string version, AsyncCallback callback, object asyncState = null) => new IsLicenseUpgradeNeededCall(Channel.IsLicenseUpgradeNeeded).BeginInvoke(out _, authentication, applicationKeys, version, callback, asyncState);
        public bool EndIsLicenseUpgradeNeeded(out TpFault fault, IAsyncResult result) => ((IsLicenseUpgradeNeededCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public RequestOfferResult RequestUpgradeOffer(out TpFault fault, TpAuthentication authentication, List<string> applicationKeys, RequestUpgradeOfferDto requestUpgradeOffer) => Channel.RequestUpgradeOffer(out fault, authentication, applicationKeys, requestUpgradeOffer);
        private delegate RequestOfferResult RequestUpgradeOfferCall(out TpFault fault, TpAuthentication authentication, List<string> applicationKeys, RequestUpgradeOfferDto requestUpgradeOffer);
        /// <summary>
        /// Works like the other Begin methods: the out fault is discarded, and RequestOfferResult
        /// plus the fault come from EndRequestUpgradeOffer.
        /// </summary>
        public IAsyncResult BeginRequestUpgradeOffer(TpAuthentication authentication, List<string> applicationKeys, RequestUpgradeOfferDto requestUpgradeOffer, AsyncCallback callback, object asyncState = null) => new RequestUpgradeOfferCall(Channel.RequestUpgradeOffer).BeginInvoke(out _, authentication, applicationKeys, requestUpgradeOffer, callback, asyncState);
        public RequestOfferResult EndRequestUpgradeOffer(out TpFault fault, IAsyncResult result) => ((RequestUpgradeOfferCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public DateTime Sanity(out TpFault fault) => Channel.Sanity(out fault);
        private delegate DateTime SanityCall(out TpFault fault);
        /// <summary>
        /// Sanity has no arguments besides its out fault, so BeginInvoke takes only the discard,
        /// callback and state.
        /// </summary>
        public IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null) => new SanityCall(Channel.Sanity).BeginInvoke(out _, callback, asyncState);
        public DateTime EndSanity(out TpFault fault, IAsyncResult result) => ((SanityCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        /// <summary>
        /// Sends the IsLicenseUpgradeNeeded operation, so for the same inputs both methods return
        /// the same value and fault.
        /// </summary>
        public bool IsLicenseUpgradeable(out TpFault fault, TpAuthentication authentication, List<string> applicationKeys, string version) => Channel.IsLicenseUpgradeNeeded(out fault, authentication, applicationKeys, version);
    }
}
