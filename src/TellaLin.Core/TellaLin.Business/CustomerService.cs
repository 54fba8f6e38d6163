namespace TellaLin.Business
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using PrilaVia.Utils;
	using PrilaVia.Utils.IoC;
	using PrilaVia.Utils.Logging;
	using TellaLin.Business.DataAccess;
	using TellaLin.Common.DataAccess;
	using TellaLin.Dao.Customers;
	using TellaLin.Dao.Customers.Mappings;
	using TellaLin.Enums.CustomFields;
	using TellaLin.Interfaces.Core;
	using TellaLin.Interfaces.CustomerService;
	using TellaLin.Interfaces.CustomFieldService;
	using TellaLin.Interfaces.DocumentService;
	using TellaLin.Module.Infrastructure.DatabaseProvider;

	/// <summary>
	/// Provides a service for common customer related tasks.
	/// </summary>
	public class CustomerService : BusinessServiceBase, ICustomerService, ITellaLinService
	{
		public static void InitBinding()
		{
			// Singleton scope means one instance is shared by all callers, so the service must not
			// keep per-call state.
			IoC.Kernel.Bind<ICustomerService>().To<CustomerService>().InSingletonScope();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CustomerService"/> class.
		/// </summary>
		public CustomerService() : this(null, null, null, null, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CustomerService"/> class.
		/// </summary>
		/// <param name="customerStorage">The customer storage.</param>
		/// <param name="customFieldService">The custom field service.</param>
		/// <param name="documentService">The document service.</param>
		/// <param name="techLogService">The tech log service.</param>
		/// <param name="transactionFunc">The transaction function.</param>
		public CustomerService(ICustomerStorage customerStorage, ICustomFieldService customFieldService, IDocumentService documentService, ITechLogService techLogService, Func<ITellaLinConnection, ITransaction> transactionFunc) : base(techLogService, transactionFunc)
		{
			// A null argument falls back to the kernel binding. The parameterless constructor
			// relies on this for all three dependencies.
			CustomerStorage = customerStorage ?? IoC.Kernel.Get<ICustomerStorage>();
			CustomFieldService = customFieldService ?? IoC.Kernel.Get<ICustomFieldService>();
			DocumentService = documentService ?? IoC.Kernel.Get<IDocumentService>();
		}

		/// <summary>
		/// Gets the customer storage.
		/// </summary>
		protected ICustomerStorage CustomerStorage { get; }

		/// <summary>
		/// Gets the custom field service.
		/// </summary>
		protected ICustomFieldService CustomFieldService { get; }

		/// <summary>
		/// Gets the document service.
		/// </summary>
		protected IDocumentService DocumentService { get; }

		/// <summary>
		/// Creates an ICustomer object.
		/// </summary>
		/// <param name="connection">The connection to the database.</param>
		/// <returns>An ICustomer object.</returns>
		public ICustomer CreateCustomer(ITellaLinConnection connection)
		{
			LogService.LogMethodInvocation(GetType(), nameof(CreateCustomer));
			return new Customer();
		}

		/// <summary>
		/// Saves the customers to the database.
		/// </summary>
		/// <param name="connection">The connection to the database.</param>
		/// <param name="customers">The customers.</param>
		/// <exception cref="System.ArgumentNullException">customers</exception>
		/// <exception cref="TellaLin.Interfaces.CustomerService.CustomerNameAndRefNrIsRequiredException"></exception>
		/// <exception cref="TellaLin.Interfaces.CustomerService.CustomerAlreadyExistsException"></exception>
		public List<ICustomer> SaveCustomers(ITellaLinConnection connection, IEnumerable<ICustomer> customers)
		{
			if (customers == null)
				throw new ArgumentNullException(nameof(customers));

			// A List argument is reused as is and not copied. Any other sequence is enumerated
			// only once.
			var listOfCustomers = customers as List<ICustomer> ?? new List<ICustomer>(customers);
			// Validation covers the whole batch before the transaction opens, so one bad entry
			// saves nothing.
			if (listOfCustomers.Any(c => string.IsNullOrEmpty(c.CustomerName) || string.IsNullOrEmpty(c.CustomerRefNr)))
				throw new CustomerNameAndRefNrIsRequiredException();

			var result = new List<ICustomer>();

			using (var transaction = Transaction(connection))
			{
				// One search loads every stored customer in the batch, instead of one query per
				// customer.
				var savedCustomers =
					CustomerStorage.SearchCustomer(connection,
						new CustomerSearchStub { CustomerIds = listOfCustomers.Select(c => c.Id).ToList() });

				// ToDictionary throws if the search returns the same Id twice.
				var customerByIdCache = savedCustomers.ToDictionary(c => c.Id, c => c);
				foreach (var customer in listOfCustomers)
				{
					LogService.LogMethodInvocation(GetType(), "SaveCustomer", customer.CustomerName, customer.CustomerRefNr);

					ICustomer original;
					// For a known Id, the changes are copied onto the stored entity, and that
					// entity is what gets saved. An unknown Id saves the passed object as a new
					// customer.
					if (customerByIdCache.TryGetValue(customer.Id, out original))
						CustomerMapping.Update(original, customer);
					else
						original = customer;

					// The duplicate check runs for each customer inside the transaction. A throw
					// disposes the transaction without commit, so earlier customers in the batch
					// are rolled back.
					if (CustomerStorage.IsDuplicated(connection, customer.CustomerId, customer.CustomerName, customer.CustomerRefNr))
						throw new CustomerAlreadyExistsException(customer.CustomerName, customer.CustomerRefNr);

					var savedCustomer = CustomerStorage.SaveCustomer(connection, original);
					result.Add(savedCustomer);
				}

				// Nothing is committed unless every customer in the batch is saved.
				transaction.Commit();
			}

			return result;
		}

		/// <summary>
		/// This method is called by import, which must work with existing customers, and also with new customers.
		/// To identify an existing customer the method will first try with customerName as key. If no customer is found the method will use customerRefNr as key.
		/// This handles the problem when importing a new customer with the same ref as another, but not deleted customer.
		/// </summary>
		public List<ICustomer> ImportCustomers(ITellaLinConnection connection, IEnumerable<ICustomer> customers)
		{
			if (customers == null)
				throw new ArgumentNullException(nameof(customers));

			var listOfCustomers = customers as List<ICustomer> ?? new List<ICustomer>(customers);
			if (listOfCustomers.Any(c => string.IsNullOrEmpty(c.CustomerName) || string.IsNullOrEmpty(c.CustomerRefNr)))
				throw new CustomerNameAndRefNrIsRequiredException();

			var result = new List<ICustomer>();

			using (var transaction = Transaction(connection))
			{
				foreach (var customer in listOfCustomers)
				{
					LogService.LogMethodInvocation(GetType(), nameof(ImportCustomers), customer.CustomerName, customer.CustomerRefNr);

					// Lookup order: name and ref together first, then ref alone, then a new
					// customer. A ref shared with another customer is found this way, so it
					// updates that record instead of inserting a duplicate.
					var original = CustomerStorage.LoadCustomer(connection, customer.CustomerName, customer.CustomerRefNr) ??
									 CustomerStorage.LoadUniqueCustomerByRef(connection, customer.CustomerRefNr) ??
									 (ICustomer)new Customer();

					// The mapping may overwrite Id with the incoming value. Restoring it keeps the
					// stored record's key, or the default Id for a new customer.
					var id = original.Id;
					CustomerMapping.Update(original, customer);
					// Importing revives a customer that was marked as deleted.
					original.IsCustomerDeleted = false;
					original.Id = id;

					var savedCustomer = CustomerStorage.SaveCustomer(connection, original);
					result.Add(savedCustomer);
				}

				transaction.Commit();
			}

			return result;
		}

		/// <summary>
		/// Deletes the given customers from the database.
		/// </summary>
		/// <param name="connection">The connection to the database.</param>
		/// <param name="customerIds">The customer ids.</param>
		/// <exception cref="TellaLin.Interfaces.CustomerService.CantDeleteCustomerException"></exception>
		public void DeleteCustomers(ITellaLinConnection connection, IEnumerable<Guid> customerIds)
		{
			// Null or empty input is a no-op, and no transaction is opened for it.
			if (customerIds == null)
				return;

			var listOfCustomers = customerIds as List<Guid> ?? new List<Guid>(customerIds);
			if (!listOfCustomers.Any())
				return;

			LogService.LogMethodInvocation(GetType(), nameof(DeleteCustomers), customerIds);
			using (var transaction = Transaction(connection))
			{
				foreach (var customerId in listOfCustomers)
				{
					// One customer in use aborts the whole batch. Deletions already made in this
					// call are rolled back with the uncommitted transaction.
					if (CustomerStorage.IsCustomerInUse(connection, customerId))
					{
						var customer = CustomerStorage.LoadCustomer(connection, customerId);
						throw new CantDeleteCustomerException(customer.CustomerName, customer.CustomerRefNr);
					}

					// Documents and custom fields are removed before the customer row, so nothing
					// is left pointing at a missing customer.
					DocumentService.DeleteDocuments(connection, SourceData.Customer, new[] { customerId });
					CustomFieldService.DeleteCustomFields(connection, SourceData.Customer, new[] { customerId });

					CustomerStorage.DeleteCustomer(connection, customerId);
				}

				transaction.Commit();
			}
		}

		public void MarkCustomersAsDeleted(ITellaLinConnection connection, IEnumerable<Guid> customerIds)
		{
			if (customerIds == null)
				return;

			var listOfCustomers = customerIds as List<Guid> ?? new List<Guid>(customerIds);
			if (!listOfCustomers.Any())
				return;

			LogService.LogMethodInvocation(GetType(), nameof(DeleteCustomers), customerIds);

			// Only customers not yet marked as deleted are loaded. Ids that are already deleted or
			// unknown are skipped without error. The search runs before the transaction opens.
			var searchCustomers = CustomerStorage.SearchCustomer(connection, new CustomerSearchStub { IsCustomerDeleted = false, CustomerIds = listOfCustomers });

			using (var transaction = Transaction(connection))
			{
				foreach (var searchCustomer in searchCustomers)
				{
					// The flag is set and the record saved, so the row and its documents and
					// custom fields remain in place.
					searchCustomer.IsCustomerDeleted = true;
					CustomerStorage.SaveCustomer(connection, searchCustomer);
				}

				transaction.Commit();
			}
		}

		/// <summary>
		/// Loads the customers from the database.
		/// </summary>
		/// <param name="connection">The connection to the database.</param>
		/// <param name="customerIds">The ids to load.</param>
		public List<ICustomer> LoadCustomers(ITellaLinConnection connection, IEnumerable<Guid> customerIds)
		{
			if (customerIds == null)
				return new List<ICustomer>();

			var listOfIds = customerIds as List<Guid> ?? new List<Guid>(customerIds);
			if (!listOfIds.Any())
				return new List<ICustomer>();

			LogService.LogMethodInvocation(GetType(), nameof(LoadCustomers), listOfIds);

			List<ICustomer> customers;
			// A single Id goes through LoadCustomer. Several Ids use one search and are then
			// enriched one by one.
			if (listOfIds.Count() == 1)
			{
				customers = new List<ICustomer>();
				var customer = CustomerStorage.LoadCustomer(connection, listOfIds[0]);
				if (customer != null)
				{
					EnrichEntity(connection, customer);
					customers.Add(customer);
				}
			}
			else
			{
				ICustomerSearch customerSearchStub = new CustomerSearchStub
				{
					CustomerIds = listOfIds
				};

				customers = CustomerStorage.SearchCustomer(connection, customerSearchStub);
				// Each customer is enriched with its own call, so the cost grows with the number
				// of results.
				customers.ForEach(c => EnrichEntity(connection, c));
			}

			return customers;
		}

		/// <summary>
		/// Searches the customers in the database.
		/// </summary>
		/// <param name="connection">The connection to the database.</param>
		/// <param name="templateCustomer">The template customer that specifies the criteria.</param>
		public List<ICustomer> SearchCustomers(ITellaLinConnection connection, ICustomerSearch templateCustomer)
		{
			LogService.LogMethodInvocation(GetType(), nameof(SearchCustomers), templateCustomer);
			// The profile region covers both the search and the enrichment.
			using (new ProfileRegion(nameof(SearchCustomers)))
			{
				var customers = CustomerStorage.SearchCustomer(connection, templateCustomer);
				customers.ForEach(c => EnrichEntity(connection, c));
				return customers;
			}
		}
	}
}
