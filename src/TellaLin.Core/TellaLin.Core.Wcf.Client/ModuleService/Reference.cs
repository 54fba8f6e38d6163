/*
 * Client-side contract and proxy for the module service, which backs up and updates the database,
 * lists module and server updates for a culture, and reads a user's permissions. Every method
 * forwards synchronously to the WCF channel. There are no Begin/End pairs. Unlike the other
 * service contracts, this one registers no known types.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using System.Runtime.Remoting.Messaging;
using System.ServiceModel.Channels;

namespace TellaLin.Core.Wcf.Client.ModuleService
{
    [ServiceContract]
    public interface IModuleService : ICommunicationObject
    {
        /// <summary>
        /// When the call is made through this interface, a customerToken left out is sent as null.
        /// The client class declares the same default.
        /// </summary>
        [OperationContract]
        TpFault BackupDatabase(TpAuthentication authentication, string customerToken = null);
        /// <summary>
        /// These update queries take only a culture and no authentication.
        /// </summary>
        [OperationContract]
        List<TellaLinModule> GetModuleUpdates(string culture);
        /// <summary>
        /// Identifies the caller by customerToken and logonName rather than by a TpAuthentication.
        /// </summary>
        [OperationContract]
        List<string> GetPermissionsForUser(out TpFault fault, string customerToken, string logonName);
        [OperationContract]
        TellaLinServer GetServerUpdate(string culture);
        [OperationContract]
        bool IsDatabaseUpdateAvailable(out TpFault fault, TpAuthentication authentication);
        /// <summary>
        /// The fault is the return value here, and didRunUpdates is the out value, which reverses
        /// the usual arrangement.
        /// </summary>
        [OperationContract]
        TpFault UpdateDatabase(out bool didRunUpdates, TpAuthentication authentication);
    }

    public class ModuleServiceClient : ClientBase<IModuleService>, IModuleService
    {
        public ModuleServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public TpFault BackupDatabase(TpAuthentication authentication, string customerToken = null) => Channel.BackupDatabase(authentication, customerToken);
        public List<TellaLinModule> GetModuleUpdates(string culture) => Channel.GetModuleUpdates(culture);
        public List<string> GetPermissionsForUser(out TpFault fault, string customerToken, string logonName) => Channel.GetPermissionsForUser(out fault, customerToken, logonName);
        public TellaLinServer GetServerUpdate(string culture) => Channel.GetServerUpdate(culture);
        public bool IsDatabaseUpdateAvailable(out TpFault fault, TpAuthentication authentication) => Channel.IsDatabaseUpdateAvailable(out fault, authentication);
        public TpFault UpdateDatabase(out bool didRunUpdates, TpAuthentication authentication) => Channel.UpdateDatabase(out didRunUpdates, authentication);
    }
}
