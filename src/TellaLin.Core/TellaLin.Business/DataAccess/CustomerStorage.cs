/*
 * Reads, checks and writes customer records through a LINQ provider opened on a connection the
 * caller supplies. Each method rejects a null connection, opens its own provider or transaction
 * and disposes it before returning, so no query state carries over between calls. SaveCustomer
 * wraps its write in a transaction and generates a customer code for new records, while
 * IsCustomerInUse probes several related tables for the customer id. InitBinding binds the class
 * as a singleton, so the code factory built in the constructor is the only per-instance state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PrilaVia.Data.Linq;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using PrilaVia.Utils.Mapping;
using TellaLin.Business.DatabaseHelper;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Customers.Mappings;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.DataAccess
{
    [ExcludeFromCodeCoverage]
    public partial class CustomerStorage : TellaLinDataAccessBase, ICustomerStorage
    {
        /// <summary>
        /// Built once in the constructor from the module key and log service, and used only by
        /// SaveCustomer to create codes for new customers.
        /// </summary>
        private readonly InternalCodeFactory internalCodeFactory;

        public static void InitBinding()
        {
            // When TryRegister with the type's full name returns false the binding is skipped, so
            // the kernel binding is made only on calls where registration succeeds.
            if (!Mapper.TryRegister(typeof(CustomerStorage).FullName))
                return;
            ((IoC.Kernel.Bind<ICustomerStorage>())
                .To<CustomerStorage>()).InSingletonScope();
        }

        public CustomerStorage(ITechLogService logService)
            : base(logService)
        {
            internalCodeFactory = new InternalCodeFactory(MODULE_KEY, logService);
        }

        public ICustomer LoadCustomer(ITellaLinConnection connection, Guid customerId)
        {
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));

            using (LinqProvider provider = new LinqProvider(connection))
                return provider.Customers.FirstOrDefault(c => c.Id == customerId);
        }

        public List<ICustomer> LoadCustomerById(ITellaLinConnection connection, IEnumerable<Guid> customerIds)
        {
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));

            using (LinqProvider provider = new LinqProvider(connection))
            {
                // Reuses the sequence when it already is a list, otherwise materializes it once,
                // so it can be indexed and is not enumerated again.
                IList<Guid> customerList = customerIds as IList<Guid> ?? customerIds.ToList();
                
                if (customerList.IsNullOrEmpty())
                    return new List<ICustomer>();
                
                Guid firstId = customerList[0];
                // A single id is filtered by plain equality; several ids use Contains over the
                // list, so three ids become one membership filter in one query.
                return customerList.Count == 1
                    ? provider.Customers.Where(te => te.Id == firstId).ToList().Cast<ICustomer>().ToList()
                    : provider.Customers.Where(te => customerList.Contains(te.Id)).ToList().Cast<ICustomer>().ToList();
            }
        }

        public ICustomer LoadCustomer(ITellaLinConnection connection, string customerName, string customerRef)
        {
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));

            using (LinqProvider provider = new LinqProvider(connection))
                return provider.Customers.FirstOrDefault(c => c.CustomerName == customerName && c.CustomerRefNr == customerRef);
        }

        public ICustomer LoadUniqueCustomerByName(ITellaLinConnection connection, string customerName)
        {
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));

            using (LinqProvider provider = new LinqProvider(connection))
            {
                List<Customer> list = provider.Customers.Where(c => c.CustomerName == customerName).ToList();
                // The match is returned only when exactly one row has the name: no rows, or two
                // customers sharing the name, both give null.
                return list.Count == 1 ? list.First() : null;
            }
        }

        public ICustomer LoadUniqueCustomerByRef(ITellaLinConnection connection, string customerRef)
        {
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));

            using (LinqProvider provider = new LinqProvider(connection))
            {
                List<Customer> list = provider.Customers.Where(c => c.CustomerRefNr == customerRef).ToList();
                // Same rule as the name lookup: a reference number shared by two customers gives
                // null rather than either one.
                return list.Count == 1 ? list.First() : null;
            }
        }

        public bool IsDuplicated(ITellaLinConnection connection, Guid customerId, string customerName, string customerRef)
        {
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));

            // The customer's own id is excluded, so saving an existing record does not count
            // itself; any other row with both the same name and the same reference counts.
            using (LinqProvider provider = new LinqProvider(connection))
                return provider.Customers.Count(c => c.Id != customerId && c.CustomerName == customerName && c.CustomerRefNr == customerRef) > 0;
        }

        public ICustomer SaveCustomer(ITellaLinConnection connection, ICustomer customer)
        {
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));

            using (LinqProvider provider = new LinqProvider(connection))
            using (Transaction tx = new Transaction(provider.Mapper))
            {
                // A Customer instance is saved as is; any other ICustomer is copied onto the
                // stored row with its id, or onto a new Customer when no such row exists.
                if (!(customer is Customer target))
                {
                    target = provider.Customers.FirstOrDefault(c => c.Id == customer.CustomerId) ?? new Customer();
                    CustomerMapping.Update(target, customer);
                }

                // Only a new record without a code gets one, derived from its reference number; an
                // existing or supplied code is kept.
                if (string.IsNullOrEmpty(target.CustomerCode) && target.IsNew)
                    target.CustomerCode = internalCodeFactory.CreateUniqueCode(connection, target.CustomerRefNr, InternalCodeFactory.CodeTable.Customer);

                tx.Mapper.FlatSave(target);
                tx.Commit();
                // The returned object may differ from the argument when the input was not a
                // Customer.
                return target;
            }
        }

        public void DeleteCustomer(ITellaLinConnection connection, Guid customerId)
        {
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));

            // Unlike SaveCustomer, the transaction is built from this storage object and the
            // connection rather than from a provider's mapper.
            using (Transaction tx = new Transaction(this, connection))
            {
                tx.Mapper.Delete(typeof(Customer), customerId);
                tx.Commit();
            }
        }

        public bool IsCustomerInUse(ITellaLinConnection connection, Guid customerId)
        {
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));

            using (LinqProvider provider = new LinqProvider(connection))
            {
                // Five sources are checked in turn and the method returns true at the first one
                // that references the customer; only if none do is the final count over time
                // entries decisive.
                if (provider.TimeEntryFilterFilteredCustomers.Count(tef => tef.Client.Id == customerId) > 0)
                    return true;

                if (provider.Projects.Count(p => p.CustomerId == customerId) > 0)
                    return true;

                if (provider.ProjectUserRelations.Count(p => p.CustomerId == customerId) > 0)
                    return true;

                if (provider.ActiveTimeEntries.Count(a => a.CustomerId == customerId) > 0)
                    return true;

                return provider.TimeEntries.Count(te => te.CustomerId == customerId) > 0;
            }
        }
    }
}
