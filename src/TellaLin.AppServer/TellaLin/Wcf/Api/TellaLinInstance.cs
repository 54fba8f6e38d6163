/*
 * Builds SOAP clients for one tenant's authentication and licensing services from its base
 * address. Each client gets a basic HTTP binding, using transport security when the address is
 * https, and an endpoint at Api/{service}.svc under the base. The message contracts in the two
 * client namespaces fix element names, namespaces and order, so requests match the server's
 * operations on the wire.
 */
using System;
using System.ServiceModel;

namespace TellaLin.Wcf.Api
{
    /// <summary>
    /// The SOAP API of one tenant: clients of its services under {base address}/Api/{service}.svc, where the server's
    /// CoreServiceHostFactory publishes each service with a basic HTTP (SOAP) binding.
    /// </summary>
    public class TellaLinInstance
    {
        /// <summary>
        /// baseUrl must be absolute, because Uri.AbsoluteUri throws on a relative Uri when a client
        /// is created.
        /// </summary>
        public TellaLinInstance(Uri baseUrl)
        {
            BaseUrl = baseUrl;
        }

        public Uri BaseUrl { get; }

        /// <summary>
        /// Trimming the trailing slash makes a base ending in /app and one ending in /app/ both
        /// give …/app/Api/TpAuth.svc.
        /// </summary>
        private EndpointAddress Address(string service) => new EndpointAddress(BaseUrl.AbsoluteUri.TrimEnd('/') + "/Api/" + service + ".svc");

        /// <summary>
        /// A new binding is built per client. MaxReceivedMessageSize is raised to int.MaxValue so
        /// that large replies are not refused at the default 65536-byte limit.
        /// </summary>
        private BasicHttpBinding Binding => BaseUrl.Scheme == Uri.UriSchemeHttps
            ? new BasicHttpBinding(BasicHttpSecurityMode.Transport) { MaxReceivedMessageSize = int.MaxValue }
            : new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue };

        /// <summary>
        /// The caller owns the returned client and must close or dispose it.
        /// </summary>
        public TpAuthService.TpAuthenticationServiceClient CreateAuthenticationService() => new TpAuthService.TpAuthenticationServiceClient(Binding, Address("TpAuth"));

        public TpLicensingService.LicensingServiceClient CreateLicensingService() => new TpLicensingService.LicensingServiceClient(Binding, Address("TpLicensing"));
    }
}

namespace TpAuthService
{
    using System.Collections.Generic;
    using System.ServiceModel.Channels;
    using TellaLin.Core.Services.AuthenticationService.Dto;

    /// <summary>
    /// The wrapper name and namespace, together with the member order, must match the server
    /// operation's request element, or the service cannot read the parameters.
    /// </summary>
    [MessageContract(WrapperName = "SearchUserLogons", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class SearchUserLogonsRequest
    {
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public TpAuthentication authentication;

        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 1)]
        public UserSearchDto userSearchDto;

        public SearchUserLogonsRequest() { }

        public SearchUserLogonsRequest(TpAuthentication authentication, UserSearchDto userSearchDto)
        {
            this.authentication = authentication;
            this.userSearchDto = userSearchDto;
        }
    }

    [MessageContract(WrapperName = "SearchUserLogonsResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class SearchUserLogonsResponse
    {
        /// <summary>
        /// The reply carries both the result and a fault; callers check the fault before using the
        /// result.
        /// </summary>
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public List<UserLogonDto> SearchUserLogonsResult;

        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 1)]
        public TpFault fault;
    }

    [ServiceContract(Name = "ITpAuthenticationService", Namespace = "http://tempuri.org/")]
    public interface ITpAuthenticationService
    {
        /// <summary>
        /// Action and ReplyAction must equal the server's, because the basic HTTP binding
        /// dispatches by the SOAP action.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITpAuthenticationService/SearchUserLogons", ReplyAction = "http://tempuri.org/ITpAuthenticationService/SearchUserLogonsResponse")]
        SearchUserLogonsResponse SearchUserLogons(SearchUserLogonsRequest request);
    }

    public class TpAuthenticationServiceClient : ClientBase<ITpAuthenticationService>, ITpAuthenticationService
    {
        public TpAuthenticationServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }

        /// <summary>
        /// Forwards through the channel that ClientBase opens for the binding and address given to
        /// the constructor.
        /// </summary>
        public SearchUserLogonsResponse SearchUserLogons(SearchUserLogonsRequest request) => Channel.SearchUserLogons(request);
    }
}

namespace TpLicensingService
{
    using System.Collections.Generic;
    using System.ServiceModel.Channels;
    using TellaLin.Core.Services.AuthenticationService.Dto;
    using TellaLin.Core.Services.LicensingService.Dto;
    using TellaLin.Enums.Licenses;

    /// <summary>
    /// Parameters travel in Order: authentication, then the application keys, then the offer
    /// request.
    /// </summary>
    [MessageContract(WrapperName = "RequestUpgradeOffer", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class RequestUpgradeOfferRequest
    {
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public TpAuthentication authentication;

        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 1)]
        public List<string> applicationKeys;

        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 2)]
        public RequestUpgradeOfferDto requestUpgradeOffer;

        public RequestUpgradeOfferRequest() { }

        public RequestUpgradeOfferRequest(TpAuthentication authentication, List<string> applicationKeys, RequestUpgradeOfferDto requestUpgradeOffer)
        {
            this.authentication = authentication;
            this.applicationKeys = applicationKeys;
            this.requestUpgradeOffer = requestUpgradeOffer;
        }
    }

    [MessageContract(WrapperName = "RequestUpgradeOfferResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class RequestUpgradeOfferResponse
    {
        /// <summary>
        /// Like the search reply, the result and the fault arrive side by side.
        /// </summary>
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public RequestOfferResult RequestUpgradeOfferResult;

        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 1)]
        public TpFault fault;
    }

    [ServiceContract(Name = "ILicensingService", Namespace = "http://tempuri.org/")]
    public interface ILicensingService
    {
        /// <summary>
        /// Same dispatch rule as the authentication service: the action strings must equal the
        /// server's.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ILicensingService/RequestUpgradeOffer", ReplyAction = "http://tempuri.org/ILicensingService/RequestUpgradeOfferResponse")]
        RequestUpgradeOfferResponse RequestUpgradeOffer(RequestUpgradeOfferRequest request);
    }

    public class LicensingServiceClient : ClientBase<ILicensingService>, ILicensingService
    {
        public LicensingServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }

        /// <summary>
        /// Forwards to the channel, exactly as the authentication client does.
        /// </summary>
        public RequestUpgradeOfferResponse RequestUpgradeOffer(RequestUpgradeOfferRequest request) => Channel.RequestUpgradeOffer(request);
    }
}
