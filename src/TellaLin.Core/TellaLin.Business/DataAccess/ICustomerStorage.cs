/*
 * Storage contract for customers: lookup by id, by name and reference, or by either alone; search,
 * save, delete and usage checks.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.Customers;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.DataAccess
{
    public interface ICustomerStorage
    {
        ICustomer LoadCustomer(ITellaLinConnection connection, Guid customerId);
        List<ICustomer> LoadCustomerById(ITellaLinConnection connection, IEnumerable<Guid> customerIds);
        ICustomer LoadCustomer(ITellaLinConnection connection, string customerName, string customerRef);
        ICustomer LoadUniqueCustomerByName(ITellaLinConnection connection, string customerName);
        ICustomer LoadUniqueCustomerByRef(ITellaLinConnection connection, string customerRef);
        /// <summary>
        /// Receives the customer's own id along with name and reference, so the stored record being
        /// edited can be told apart from another customer.
        /// </summary>
        bool IsDuplicated(ITellaLinConnection connection, Guid customerId, string customerName, string customerRef);
        ICustomer SaveCustomer(ITellaLinConnection connection, ICustomer customer);
        List<ICustomer> SearchCustomer(ITellaLinConnection connection, ICustomerSearch customerSearch);
        void DeleteCustomer(ITellaLinConnection connection, Guid customerId);
        /// <summary>
        /// Usage check that callers can run before DeleteCustomer.
        /// </summary>
        bool IsCustomerInUse(ITellaLinConnection connection, Guid customerId);
    }
}
