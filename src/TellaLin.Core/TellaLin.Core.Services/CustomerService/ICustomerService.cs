using System;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.CustomerService.Dto;

namespace TellaLin.Core.Services.CustomerService
{
    [ServiceContract]
    public interface ICustomerService
    {
        /// <summary>
        /// Creates new instance of customer object.
        /// </summary>
        [OperationContract]
        CustomerDto CreateCustomer(out TpFault fault, TpAuthentication authentication);

        /// <summary>
        /// Saves customer. When new customers are to be created, leave Id empty.
        /// </summary>
        [OperationContract]
        CustomerDto[] SaveCustomers(out TpFault fault, TpAuthentication authentication, CustomerDto[] customers);

        /// <summary>
        /// Import customer. Create new instance if Id empty
        /// </summary>
        [OperationContract]
        CustomerDto[] ImportCustomers(out TpFault fault, TpAuthentication authentication, CustomerDto[] customers);

        /// <summary>
        /// Load existing customers. Return all existing customers if ids array is empty.
        /// </summary>
        [OperationContract]
        CustomerDto[] LoadCustomers(out TpFault fault, TpAuthentication authentication, Guid[] customerIds);

        /// <summary>
        /// Marks customers as deleted; DeleteCustomers is the separate removal operation.
        /// </summary>
        [OperationContract]
        void MarkCustomersAsDeleted(out TpFault fault, TpAuthentication authentication, Guid[] customerIds);


        [OperationContract]
        void DeleteCustomers(out TpFault fault, TpAuthentication authentication, Guid[] customerIds);

        /// <summary>
        /// With a template customer that can include parent id, active state, etc., other customers can be retrieved, Searches all customers regardless of active / inactive
        /// </summary>
        [OperationContract]
        CustomerDto[] SearchCustomers(out TpFault fault, TpAuthentication authentication, CustomerSearchDto templateCustomer);

        /// <summary>
        /// With a template customer that can include parent id, active state, etc., other customers can be retrieved, Searches allactive customers
        /// </summary>
        [OperationContract]
        CustomerDto[] SearchActiveCustomers(out TpFault fault, TpAuthentication authentication, CustomerSearchDto templateCustomer);

        /// <summary>
        /// Sanity check for service availability
        /// </summary>
        /// <returns>Server date time</returns>
        [OperationContract]
        DateTime Sanity(out TpFault fault);
    }
}
