/*
 * Declares an empty WCF contract for the Windows authentication service and a proxy client that
 * has only a binding-and-address constructor.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using System.Runtime.Remoting.Messaging;
using System.ServiceModel.Channels;

namespace TellaLin.Core.Wcf.Client.WinAuthenticationService
{
    /// <summary>
    /// Has no operations, so the client can be opened and closed but sends no calls.
    /// </summary>
    [ServiceContract]
    [ServiceKnownType(typeof(TpAuthenticationFault))]
    [ServiceKnownType(typeof(TpLicenseFault))]
    [ServiceKnownType(typeof(ValidatedAuthenticationDto))]
    public interface ITpWinAuthenticationService : ICommunicationObject
    {
    }

    public class TpWinAuthenticationServiceClient : ClientBase<ITpWinAuthenticationService>, ITpWinAuthenticationService
    {
        /// <summary>
        /// Fits the two-argument Activator.CreateInstance call in WcfServiceProvider.
        /// </summary>
        public TpWinAuthenticationServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

    }
}
