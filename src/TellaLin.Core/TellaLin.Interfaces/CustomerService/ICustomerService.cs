/*
 * Customer operations on a caller-given connection, mostly over batches of customers or Guid ids;
 * save and import hand back a List<ICustomer>.
 */
using System;
using System.Collections.Generic;

using TellaLin.Dao.Customers;
using TellaLin.Interfaces.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Interfaces.CustomerService
{
    public interface ICustomerService : ITellaLinService
    {
        ICustomer CreateCustomer(ITellaLinConnection connection);
        List<ICustomer> SaveCustomers(ITellaLinConnection connection, IEnumerable<ICustomer> customers);
        List<ICustomer> ImportCustomers(ITellaLinConnection connection, IEnumerable<ICustomer> customers);
        List<ICustomer> LoadCustomers(ITellaLinConnection connection, IEnumerable<Guid> customerIds);
        void DeleteCustomers(ITellaLinConnection connection, IEnumerable<Guid> customerIds);
        /// <summary>
        /// Takes the same ids as DeleteCustomers but is a separate operation.
        /// </summary>
        void MarkCustomersAsDeleted(ITellaLinConnection connection, IEnumerable<Guid> customerIds);
        /// <summary>
        /// The search template is an ICustomerSearch, not an ICustomer.
        /// </summary>
        List<ICustomer> SearchCustomers(ITellaLinConnection connection, ICustomerSearch templateCustomer);
    }
}
