/*
 * Exposes customer operations as a WCF service that hands work to CustomerServiceBl. Each
 * operation first checks the caller's authentication against a permission string. It then runs the
 * business-layer call through ServiceHelper.ExecuteSafeCall, which logs any exception to
 * TechLogService and turns the result into the out TpFault. Finally it maps DAO customers to
 * CustomerDto arrays. Write operations also wrap the call in an AuditRegion and copy the same
 * fault into it. A null return can mean an authentication fault, a call fault, empty input, or no
 * result, so callers must check fault to tell these apart.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Dao.AuditTrail;
using TellaLin.Interfaces.CustomerService;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Core.Services.CustomerService;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Services.CustomerService.Mappings;
using TellaLin.Core.Services.Resources;
using ICustomerService = TellaLin.Core.Services.CustomerService.ICustomerService;
using PrilaVia.Utils;
using TellaLin.Core.Services.Core;
using PrilaVia.Utils.Logging;
using System.ServiceModel;

namespace TellaLin.Core.Services
{
  /// <summary>
  /// One instance serves every call and runs them concurrently, so per-call data is kept in locals
  /// that the lambdas capture. AddressFilterMode.Any accepts messages whatever their To address.
  /// </summary>
  [ServiceBehavior(
    AddressFilterMode = AddressFilterMode.Any,
    ConcurrencyMode = ConcurrencyMode.Multiple,
    InstanceContextMode = InstanceContextMode.Single
  )]
  public class CustomerServiceImpl : BaseServiceImpl, ICustomerService
  {
    /// <summary>
    /// Used when the host builds the service itself; all three collaborators are passed as null.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors"), ExcludeFromCodeCoverage]
    public CustomerServiceImpl() : this(null, null, null) { }

    /// <summary>
    /// Each dependency goes into its own positional slot of the base constructor, and every other
    /// base dependency is null, so slot order must match the base signature exactly.
    /// </summary>
    public CustomerServiceImpl(IInternalAuthentication internalAuthentication, TellaLin.Interfaces.CustomerService.ICustomerService customerService, ITechLogService techLogService)
      : base(internalAuthentication, null, null, null, null, customerService, null, null, null, null, null, null, null, null, null, null, null, null, null, techLogService, null, null) { }

    #region Implementation ICustomerService

    public CustomerDto CreateCustomer(out TpFault fault, TpAuthentication authentication)
    {
      // Evaluate returns the connection used by later calls and sets fault when the caller lacks
      // the "customers@manage" permission; no work is done in that case.
      var connection = Authentication.Evaluate(authentication, out fault, "customers@manage");
      if (fault != null)
        return null;

      // The typed null lets var infer ICustomer so that the lambda below can assign it.
      var customer = (TellaLin.Dao.Customers.ICustomer) null;
      // ExecuteSafeCall runs the second lambda and passes any exception to the first, which logs
      // it; its return value becomes the out fault.
      fault = ServiceHelper.ExecuteSafeCall((exc) => { TechLogService.LogException(typeof(CustomerServiceImpl), exc); }, () =>
      {
        using (new ProfileRegion("CreateCustomer"))
        {
          customer = CustomerServiceBl.CreateCustomer(connection);
        }
      });
      // fault is not tested here: a failed call leaves customer null, so the caller gets null
      // together with the fault.
      if (customer == null)
        return null;

      return customer.ToCustomerDto();
    }

    public CustomerDto[] SaveCustomers(out TpFault fault, TpAuthentication authentication, CustomerDto[] customers)
    {
      var connection = Authentication.Evaluate(authentication, out fault, "customers@manage");
      if (fault != null)
        return null;

      // Empty or null input returns null while fault keeps the null value set by a successful
      // Evaluate.
      if (customers == null || !customers.Any())
        return null;

      // For a single customer, a lookup by Id decides which audit text is used. For example, one
      // DTO whose Id is not found gives CUS_CreateCustomer, a found Id gives CUS_SaveCustomer, and
      // two or more DTOs always give CUS_SaveCustomers.
      var oneCustomer = (TellaLin.Dao.Customers.ICustomer) null;
      if (customers.Length == 1)
      {
        fault = ServiceHelper.ExecuteSafeCall((exc) => { TechLogService.LogException(typeof(CustomerServiceImpl), exc); }, () =>
        {
          oneCustomer = CustomerServiceBl.LoadCustomers(connection, new[] {customers[0].Id}).FirstOrDefault();
        });
        if (fault != null)
          return null;
      }

      // Title and hint are passed as lambdas that read oneCustomer. The extra arguments are the
      // principal, the count and the first customer's name, and the name is taken from
      // customers[0] even when several are saved.
      using (var auditRegion = new AuditRegion(connection, authentication.Origin, AuditType.LogStandard, () => (customers.Length == 1) ? ((oneCustomer != null) ? AuditResource.CUS_SaveCustomer : AuditResource.CUS_CreateCustomer) : AuditResource.CUS_SaveCustomers, () => (customers.Length == 1) ? ((oneCustomer != null) ? AuditResource.CUS_SaveCustomerHint : AuditResource.CUS_CreateCustomerHint) : AuditResource.CUS_SaveCustomersHint, Authentication.PrincipalId, customers.Length, customers[0].CustomerName))
      {
        List<TellaLin.Dao.Customers.ICustomer> savedCustomers = null;
        // The chained assignment sets both the out fault and the audit region's fault, so the
        // audit entry records whether the save failed.
        auditRegion.Fault = fault = ServiceHelper.ExecuteSafeCall((exc) => { TechLogService.LogException(typeof(CustomerServiceImpl), exc); }, () =>
        {
          using (new ProfileRegion("SaveCustomers"))
          {
            savedCustomers = CustomerServiceBl.SaveCustomers(connection, customers.Select((CustomerDto c) => c.ToCustomer()).ToList());
          }
        });
        // On a fault, savedCustomers stays null and null is returned.
        return savedCustomers != null ? savedCustomers.Select((TellaLin.Dao.Customers.ICustomer c) => c.ToCustomerDto()).ToArray() : null;
      }
    }

    public CustomerDto[] ImportCustomers(out TpFault fault, TpAuthentication authentication, CustomerDto[] customers)
    {
      // Importing needs its own "customers@import" permission rather than "customers@manage".
      var connection = Authentication.Evaluate(authentication, out fault, "customers@import");
      if (fault != null)
        return null;

      if (customers == null || !customers.Any())
        return null;

      // The audit text is the same for every import, and only the count is passed as a detail.
      using (var auditRegion = new AuditRegion(connection, authentication.Origin, AuditType.LogStandard, () => AuditResource.CUS_ImportCustomers, () => AuditResource.CUS_ImportCustomersHint, Authentication.PrincipalId, customers.Length))
      {
        List<TellaLin.Dao.Customers.ICustomer> savedCustomers = null;
        auditRegion.Fault = fault = ServiceHelper.ExecuteSafeCall((exc) => { TechLogService.LogException(typeof(CustomerServiceImpl), exc); }, () =>
        {
          using (new ProfileRegion("ImportCustomers"))
          {
            savedCustomers = CustomerServiceBl.ImportCustomers(connection, customers.Select((CustomerDto c) => c.ToCustomer()).ToList());
          }
        });
        return savedCustomers != null ? savedCustomers.Select((TellaLin.Dao.Customers.ICustomer c) => c.ToCustomerDto()).ToArray() : null;
      }
    }

    public CustomerDto[] LoadCustomers(out TpFault fault, TpAuthentication authentication, Guid[] customerIds)
    {
      // Read operations need only "customers@access".
      var connection = Authentication.Evaluate(authentication, out fault, "customers@access");
      if (fault != null)
        return null;

      // Null or empty id lists return null without calling the business layer.
      if (customerIds == null || !customerIds.Any())
        return null;

      List<TellaLin.Dao.Customers.ICustomer> customers = null;
      fault = ServiceHelper.ExecuteSafeCall((exc) => { TechLogService.LogException(typeof(CustomerServiceImpl), exc); }, () =>
      {
        using (new ProfileRegion("LoadCustomers"))
        {
          // The order and completeness of the result depend on CustomerServiceBl.LoadCustomers.
          customers = CustomerServiceBl.LoadCustomers(connection, customerIds.ToList());
        }
      });

      if (customers == null)
        return null;

      return customers.Select((TellaLin.Dao.Customers.ICustomer c) => c.ToCustomerDto()).ToArray();
    }

    /// <summary>
    /// This calls a separate business method from DeleteCustomers. SearchActiveCustomers filters on
    /// IsCustomerDeleted = false.
    /// </summary>
    public void MarkCustomersAsDeleted(out TpFault fault, TpAuthentication authentication, Guid[] customerIds)
    {
      var connection = Authentication.Evaluate(authentication, out fault, "customers@manage");
      if (fault != null)
        return;

      if (customerIds == null || !customerIds.Any())
        return;

      using (var auditRegion = new AuditRegion(connection, authentication.Origin, AuditType.LogStandard, () => AuditResource.CUS_MarkCustomersAsDeleted, () => AuditResource.CUS_MarkCustomersAsDeletedHint, Authentication.PrincipalId, customerIds.Length))
      {
        auditRegion.Fault = fault = ServiceHelper.ExecuteSafeCall((exc) => { TechLogService.LogException(typeof(CustomerServiceImpl), exc); }, () =>
        {
          using (new ProfileRegion("MarkCustomersAsDeleted"))
          {
            CustomerServiceBl.MarkCustomersAsDeleted(connection, customerIds);
          }
        });

      }
    }

    public void DeleteCustomers(out TpFault fault, TpAuthentication authentication, Guid[] customerIds)
    {
      var connection = Authentication.Evaluate(authentication, out fault, "customers@manage");
      if (fault != null)
        return;

      if (customerIds == null || !customerIds.Any())
        return;

      // As in SaveCustomers, a single id triggers a lookup whose only use here is to give the
      // audit entry a customer name.
      var oneToDelete = (TellaLin.Dao.Customers.ICustomer) null;
      if (customerIds.Length == 1)
      {
        fault = ServiceHelper.ExecuteSafeCall((exc) => { TechLogService.LogException(typeof(CustomerServiceImpl), exc); }, () => 
        {
          if (customerIds.Length == 1)
          {
            oneToDelete = CustomerServiceBl.LoadCustomers(connection, new[] { customerIds[0] }).FirstOrDefault();
          }
        });
        if (fault != null)
          return;
      }

      // oneToDelete?.CustomerName passes null when several ids are deleted or when the single id
      // was not found.
      using (var auditRegion = new AuditRegion(connection, authentication.Origin, AuditType.LogStandard, () => (customerIds.Length == 1) ? AuditResource.CUS_DeleteCustomer : AuditResource.CUS_DeleteCustomers, () => (customerIds.Length == 1) ? AuditResource.CUS_DeleteCustomerHint : AuditResource.CUS_DeleteCustomersHint, Authentication.PrincipalId, customerIds.Length, oneToDelete?.CustomerName))
      {
        // The deletion runs even when the lookup found nothing, and its fault replaces the
        // lookup's null fault.
        auditRegion.Fault = fault = ServiceHelper.ExecuteSafeCall((exc) => { TechLogService.LogException(typeof(CustomerServiceImpl), exc); }, () =>
        {
          using (new ProfileRegion("DeleteCustomers"))
          {
            CustomerServiceBl.DeleteCustomers(connection, customerIds);
          }
        });
      }
    }

    public CustomerDto[] SearchCustomers(out TpFault fault, TpAuthentication authentication, CustomerSearchDto templateCustomer)
    {
      var connection = Authentication.Evaluate(authentication, out fault, "customers@access");
      if (fault != null)
        return null;

      // A null template returns null without a fault.
      if (templateCustomer == null)
        return null;

      List<TellaLin.Dao.Customers.ICustomer> customers = null;
      fault = ServiceHelper.ExecuteSafeCall((exc) => { TechLogService.LogException(typeof(CustomerServiceImpl), exc); }, () =>
      {
        using (new ProfileRegion("SearchCustomers"))
        {
          customers = CustomerServiceBl.SearchCustomers(connection, templateCustomer.ToCustomerSearch());
        }
      });

      if (customers == null)
        return null;

      return customers.Select((TellaLin.Dao.Customers.ICustomer c) => c.ToCustomerDto()).ToArray();
    }

    public CustomerDto[] SearchActiveCustomers(out TpFault fault, TpAuthentication authentication, CustomerSearchDto templateCustomer)
    {
      var connection = Authentication.Evaluate(authentication, out fault, "customers@access");
      if (fault != null)
        return null;

      if (templateCustomer == null)
        return null;

      List<TellaLin.Dao.Customers.ICustomer> customers = null;
      // Mapping happens outside the safe call, so an exception thrown by ToCustomerSearch is not
      // turned into a fault here.
      var search = templateCustomer.ToCustomerSearch();
      // Set after mapping, so it overrides any IsCustomerDeleted value the caller put in the
      // template.
      search.IsCustomerDeleted = false;
      fault = ServiceHelper.ExecuteSafeCall((exc) => { TechLogService.LogException(typeof(CustomerServiceImpl), exc); }, () =>
      {
        using (new ProfileRegion("SearchActiveCustomers"))
        {
          customers = CustomerServiceBl.SearchCustomers(connection, search);
        }
      });

      if (customers == null)
        return null;

      return customers.Select((TellaLin.Dao.Customers.ICustomer c) => c.ToCustomerDto()).ToArray();
    }

    /// <summary>
    /// A health probe that needs no authentication and never sets a fault; it returns
    /// TimeHelper.Now() converted to UTC. It is virtual, so a subclass can override it.
    /// </summary>
    public virtual DateTime Sanity(out TpFault fault)
    {
      fault = null;
      return TimeHelper.Now().ToUniversalTime();
    }

    #endregion
  }
}
