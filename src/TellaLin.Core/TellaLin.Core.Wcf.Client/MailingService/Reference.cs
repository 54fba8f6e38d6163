/*
 * Client-side contract and proxy for the mailing service, which sends one mail to user addresses
 * and plain addresses and offers a sanity call. Calls pass straight through to the WCF channel.
 * Errors come back as a TpFault rather than an exception. Only Sanity has a Begin/End pair, and it
 * runs on a private delegate through BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.MailingService.Dto;
using TellaLin.Core.Services.UserGroupService.Dto;
using System.Runtime.Remoting.Messaging;
using System.ServiceModel.Channels;

namespace TellaLin.Core.Wcf.Client.MailingService
{
    [ServiceContract]
    [ServiceKnownType(typeof(TpAuthenticationFault))]
    [ServiceKnownType(typeof(TpLicenseFault))]
    [ServiceKnownType(typeof(ValidatedAuthenticationDto))]
    public interface IMailingService : ICommunicationObject
    {
        /// <summary>
        /// The out fault carries any service error in place of the DateTime result.
        /// </summary>
        [OperationContract]
        DateTime Sanity(out TpFault fault);
        IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null);
        DateTime EndSanity(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// Naming the return part "fault" puts the TpFault into the reply under that name, not the
        /// default operation name plus "Result".
        /// </summary>
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault SendMail(TpAuthentication authentication, string subject, string body, IEnumerable<UserMailAddressDto> userMailAddresses, IEnumerable<PlainMailAddressDto> plainMailAddresses);
    }

    public class MailingServiceClient : ClientBase<IMailingService>, IMailingService
    {
        public MailingServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public DateTime Sanity(out TpFault fault) => Channel.Sanity(out fault);
        private delegate DateTime SanityCall(out TpFault fault);
        /// <summary>
        /// The out fault is discarded at Begin and read back in EndSanity. That End call must
        /// receive this method's IAsyncResult, or the delegate cast fails.
        /// </summary>
        public IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null) => new SanityCall(Channel.Sanity).BeginInvoke(out _, callback, asyncState);
        public DateTime EndSanity(out TpFault fault, IAsyncResult result) => ((SanityCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        /// <summary>
        /// SendMail has no asynchronous pair. Both address sequences are serialized as part of this
        /// call, so a lazily evaluated sequence is enumerated at that point.
        /// </summary>
        public TpFault SendMail(TpAuthentication authentication, string subject, string body, IEnumerable<UserMailAddressDto> userMailAddresses, IEnumerable<PlainMailAddressDto> plainMailAddresses) => Channel.SendMail(authentication, subject, body, userMailAddresses, plainMailAddresses);
    }
}
