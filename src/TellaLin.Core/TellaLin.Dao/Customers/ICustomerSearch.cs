/*
 * Customer search criteria on top of the paging window, implemented by CustomerSearchStub. Each
 * string names a customer attribute to match, CustomerIds narrows the search to a set, and the
 * nullable IsCustomerDeleted leaves the deletion state optional.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.Core;

namespace TellaLin.Dao.Customers
{
  public interface ICustomerSearch : IPagingContext
  {
    List<Guid> CustomerIds { get; set; }
    bool? IsCustomerDeleted { get; set; }
    string CustomerCode { get; set; }
    string CustomerName { get; set; }
    string CustomerRefNr { get; set; }
    string EMailAddress { get; set; }
    string PostalAddress { get; set; }
    string Website { get; set; }
    string ContactPerson { get; set; }
    string ContactPersonJobPosition { get; set; }
    string PhoneNumber { get; set; }
    string FaxNumber { get; set; }
    string MobileNumber { get; set; }
    string Notes { get; set; }
    /// <summary>
    /// Text searched in any of the fields
    /// </summary>
    string GenericSearch { get; set; }
  }
}
