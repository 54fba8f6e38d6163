/*
 * Gives client code access to the customer WCF service: creating, importing, loading, saving,
 * searching and soft-deleting customers. ICustomerService defines the remote operations, and each
 * synchronous operation has a Begin/End pair. CustomerServiceClient, built on ClientBase, sends
 * each synchronous call to its Channel. For the asynchronous pairs, it runs that same Channel
 * method through a private delegate's BeginInvoke, then recovers the delegate in the End method to
 * collect the result, out values and any exception. Every operation returns a TpFault, either as
 * the result or as an out parameter.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.CustomerService.Dto;
using System.Runtime.Remoting.Messaging;
using System.ServiceModel.Channels;

namespace TellaLin.Core.Wcf.Client.CustomerService
{
    /// <summary>
    /// Only methods marked OperationContract become service operations, so the Begin/End members
    /// are not part of the service. The known-type list lets the serializer recognise these types
    /// when they appear in messages for this contract.
    /// </summary>
    [ServiceContract]
    [ServiceKnownType(typeof(TpAuthenticationFault))]
    [ServiceKnownType(typeof(TpLicenseFault))]
    [ServiceKnownType(typeof(ValidatedAuthenticationDto))]
    public interface ICustomerService : ICommunicationObject
    {
        /// <summary>
        /// This takes only authentication and sends no customer data. It returns a CustomerDto
        /// along with the fault.
        /// </summary>
        [OperationContract]
        CustomerDto CreateCustomer(out TpFault fault, TpAuthentication authentication);
        IAsyncResult BeginCreateCustomer(TpAuthentication authentication, AsyncCallback callback, object asyncState = null);
        CustomerDto EndCreateCustomer(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// This sends a list of CustomerDto and gets a list back. The fault is an out parameter and
        /// comes first in the parameter order.
        /// </summary>
        [OperationContract]
        List<CustomerDto> ImportCustomers(out TpFault fault, TpAuthentication authentication, List<CustomerDto> customers);
        IAsyncResult BeginImportCustomers(TpAuthentication authentication, List<CustomerDto> customers, AsyncCallback callback, object asyncState = null);
        List<CustomerDto> EndImportCustomers(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// Customers are selected by a list of Guids, and the matching DTOs come back as the return
        /// value.
        /// </summary>
        [OperationContract]
        List<CustomerDto> LoadCustomers(out TpFault fault, TpAuthentication authentication, List<Guid> customerIds);
        IAsyncResult BeginLoadCustomers(TpAuthentication authentication, List<Guid> customerIds, AsyncCallback callback, object asyncState = null);
        List<CustomerDto> EndLoadCustomers(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// The MessageParameter attribute names the return value "fault" in the response. Because
        /// no other data comes back, the fault is the whole result.
        /// </summary>
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault MarkCustomersAsDeleted(TpAuthentication authentication, List<Guid> customerIds);
        IAsyncResult BeginMarkCustomersAsDeleted(TpAuthentication authentication, List<Guid> customerIds, AsyncCallback callback, object asyncState = null);
        TpFault EndMarkCustomersAsDeleted(IAsyncResult result);
        /// <summary>
        /// This takes no authentication, unlike every other operation in this contract.
        /// </summary>
        [OperationContract]
        DateTime Sanity(out TpFault fault);
        IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null);
        DateTime EndSanity(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// This has the same shape as ImportCustomers, a list in and a list out, but it is a
        /// separate remote operation.
        /// </summary>
        [OperationContract]
        List<CustomerDto> SaveCustomers(out TpFault fault, TpAuthentication authentication, List<CustomerDto> customers);
        IAsyncResult BeginSaveCustomers(TpAuthentication authentication, List<CustomerDto> customers, AsyncCallback callback, object asyncState = null);
        List<CustomerDto> EndSaveCustomers(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// Both search operations take a CustomerSearchDto template and return a list. They differ
        /// only in the operation they call on the service.
        /// </summary>
        [OperationContract]
        List<CustomerDto> SearchActiveCustomers(out TpFault fault, TpAuthentication authentication, CustomerSearchDto templateCustomer);
        IAsyncResult BeginSearchActiveCustomers(TpAuthentication authentication, CustomerSearchDto templateCustomer, AsyncCallback callback, object asyncState = null);
        List<CustomerDto> EndSearchActiveCustomers(out TpFault fault, IAsyncResult result);
        [OperationContract]
        List<CustomerDto> SearchCustomers(out TpFault fault, TpAuthentication authentication, CustomerSearchDto templateCustomer);
        IAsyncResult BeginSearchCustomers(TpAuthentication authentication, CustomerSearchDto templateCustomer, AsyncCallback callback, object asyncState = null);
        List<CustomerDto> EndSearchCustomers(out TpFault fault, IAsyncResult result);
    }

    /// <summary>
    /// The asynchronous methods here do not use WCF's own async support. They run the synchronous
    /// proxy call on a delegate, so each pending Begin call holds a thread-pool thread until the
    /// remote call returns.
    /// </summary>
    public class CustomerServiceClient : ClientBase<ICustomerService>, ICustomerService
    {
        /// <summary>
        /// The binding and remote address are supplied by the caller, and no named endpoint
        /// configuration is looked up.
        /// </summary>
        public CustomerServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public CustomerDto CreateCustomer(out TpFault fault, TpAuthentication authentication) => Channel.CreateCustomer(out fault, authentication);
        /// <summary>
        /// This delegate copies CreateCustomer's signature, so its generated BeginInvoke/EndInvoke
        /// carry the out fault slot.
        /// </summary>
        private delegate CustomerDto CreateCustomerCall(out TpFault fault, TpAuthentication authentication);
        /// <summary>
        /// The out argument is discarded because BeginInvoke cannot fill it yet. EndCreateCustomer
        /// gets the fault from EndInvoke. The callback and asyncState go unchanged to the delegate
        /// machinery, and asyncState appears as the result's AsyncState.
        /// </summary>
        public IAsyncResult BeginCreateCustomer(TpAuthentication authentication, AsyncCallback callback, object asyncState = null) => new CreateCustomerCall(Channel.CreateCustomer).BeginInvoke(out _, authentication, callback, asyncState);
        /// <summary>
        /// The End method works only with an IAsyncResult from BeginCreateCustomer. Its
        /// AsyncDelegate must be a CreateCustomerCall, or the cast throws. EndInvoke blocks until
        /// completion and rethrows any channel exception.
        /// </summary>
        public CustomerDto EndCreateCustomer(out TpFault fault, IAsyncResult result) => ((CreateCustomerCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<CustomerDto> ImportCustomers(out TpFault fault, TpAuthentication authentication, List<CustomerDto> customers) => Channel.ImportCustomers(out fault, authentication, customers);
        private delegate List<CustomerDto> ImportCustomersCall(out TpFault fault, TpAuthentication authentication, List<CustomerDto> customers);
        /// <summary>
        /// The customers list is captured by reference when the call starts and is serialized later
        /// on the worker thread.
        /// </summary>
        public IAsyncResult BeginImportCustomers(TpAuthentication authentication, List<CustomerDto> customers, AsyncCallback callback, object asyncState = null) => new ImportCustomersCall(Channel.ImportCustomers).BeginInvoke(out _, authentication, customers, callback, asyncState);
        public List<CustomerDto> EndImportCustomers(out TpFault fault, IAsyncResult result) => ((ImportCustomersCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<CustomerDto> LoadCustomers(out TpFault fault, TpAuthentication authentication, List<Guid> customerIds) => Channel.LoadCustomers(out fault, authentication, customerIds);
        private delegate List<CustomerDto> LoadCustomersCall(out TpFault fault, TpAuthentication authentication, List<Guid> customerIds);
        public IAsyncResult BeginLoadCustomers(TpAuthentication authentication, List<Guid> customerIds, AsyncCallback callback, object asyncState = null) => new LoadCustomersCall(Channel.LoadCustomers).BeginInvoke(out _, authentication, customerIds, callback, asyncState);
        public List<CustomerDto> EndLoadCustomers(out TpFault fault, IAsyncResult result) => ((LoadCustomersCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        /// <summary>
        /// This forwards straight to the channel, and the returned fault is the only result.
        /// </summary>
        public TpFault MarkCustomersAsDeleted(TpAuthentication authentication, List<Guid> customerIds) => Channel.MarkCustomersAsDeleted(authentication, customerIds);
        private delegate TpFault MarkCustomersAsDeletedCall(TpAuthentication authentication, List<Guid> customerIds);
        /// <summary>
        /// There are no out parameters to discard, so the Begin call passes only inputs, callback
        /// and state.
        /// </summary>
        public IAsyncResult BeginMarkCustomersAsDeleted(TpAuthentication authentication, List<Guid> customerIds, AsyncCallback callback, object asyncState = null) => new MarkCustomersAsDeletedCall(Channel.MarkCustomersAsDeleted).BeginInvoke(authentication, customerIds, callback, asyncState);
        /// <summary>
        /// EndInvoke on this delegate takes just the IAsyncResult and returns the fault.
        /// </summary>
        public TpFault EndMarkCustomersAsDeleted(IAsyncResult result) => ((MarkCustomersAsDeletedCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        public DateTime Sanity(out TpFault fault) => Channel.Sanity(out fault);
        private delegate DateTime SanityCall(out TpFault fault);
        /// <summary>
        /// BeginInvoke receives only the discarded out fault plus callback and state, because
        /// Sanity has no inputs.
        /// </summary>
        public IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null) => new SanityCall(Channel.Sanity).BeginInvoke(out _, callback, asyncState);
        /// <summary>
        /// Passing an IAsyncResult from any other Begin method fails the cast to SanityCall. For
        /// example, the result from BeginSaveCustomers would throw InvalidCastException here.
        /// </summary>
        public DateTime EndSanity(out TpFault fault, IAsyncResult result) => ((SanityCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<CustomerDto> SaveCustomers(out TpFault fault, TpAuthentication authentication, List<CustomerDto> customers) => Channel.SaveCustomers(out fault, authentication, customers);
        private delegate List<CustomerDto> SaveCustomersCall(out TpFault fault, TpAuthentication authentication, List<CustomerDto> customers);
        public IAsyncResult BeginSaveCustomers(TpAuthentication authentication, List<CustomerDto> customers, AsyncCallback callback, object asyncState = null) => new SaveCustomersCall(Channel.SaveCustomers).BeginInvoke(out _, authentication, customers, callback, asyncState);
        public List<CustomerDto> EndSaveCustomers(out TpFault fault, IAsyncResult result) => ((SaveCustomersCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<CustomerDto> SearchActiveCustomers(out TpFault fault, TpAuthentication authentication, CustomerSearchDto templateCustomer) => Channel.SearchActiveCustomers(out fault, authentication, templateCustomer);
        private delegate List<CustomerDto> SearchActiveCustomersCall(out TpFault fault, TpAuthentication authentication, CustomerSearchDto templateCustomer);
        /// <summary>
        /// The template is captured when the call starts. The result list and fault come only from
        /// EndSearchActiveCustomers.
        /// </summary>
        public IAsyncResult BeginSearchActiveCustomers(TpAuthentication authentication, CustomerSearchDto templateCustomer, AsyncCallback callback, object asyncState = null) => new SearchActiveCustomersCall(Channel.SearchActiveCustomers).BeginInvoke(out _, authentication, templateCustomer, callback, asyncState);
        public List<CustomerDto> EndSearchActiveCustomers(out TpFault fault, IAsyncResult result) => ((SearchActiveCustomersCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<CustomerDto> SearchCustomers(out TpFault fault, TpAuthentication authentication, CustomerSearchDto templateCustomer) => Channel.SearchCustomers(out fault, authentication, templateCustomer);
        private delegate List<CustomerDto> SearchCustomersCall(out TpFault fault, TpAuthentication authentication, CustomerSearchDto templateCustomer);
        public IAsyncResult BeginSearchCustomers(TpAuthentication authentication, CustomerSearchDto templateCustomer, AsyncCallback callback, object asyncState = null) => new SearchCustomersCall(Channel.SearchCustomers).BeginInvoke(out _, authentication, templateCustomer, callback, asyncState);
        /// <summary>
        /// EndInvoke returns the list and writes the fault into the caller's out parameter. It must
        /// be called once for each BeginSearchCustomers result.
        /// </summary>
        public List<CustomerDto> EndSearchCustomers(out TpFault fault, IAsyncResult result) => ((SearchCustomersCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
    }
}
