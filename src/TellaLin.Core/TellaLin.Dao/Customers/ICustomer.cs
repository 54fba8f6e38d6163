/*
 * Audited entity contract for a customer, implemented by CustomerStub. It has identifying fields
 * (id, code, name, reference and VAT numbers), a contact person and job position, address, phone,
 * fax, mobile, website and notes, plus a deletion flag.
 */
using System;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Customers
{
    /// <summary>
    /// Contract of Customer.
    /// </summary>
    public interface ICustomer : IAuditEntity
    {
        Guid CustomerId { get; set; }
        string CustomerName { get; set; }
        string CustomerRefNr { get; set; }
        string Website { get; set; }
        string ContactPerson { get; set; }
        string ContactPersonJobPosition { get; set; }
        string EMailAddress { get; set; }
        string PostalAddress { get; set; }
        string PhoneNumber { get; set; }
        string FaxNumber { get; set; }
        string MobileNumber { get; set; }
        string Notes { get; set; }
        string VatRegNo { get; set; }
        bool IsCustomerDeleted { get; set; }
        string CustomerCode { get; set; }
    }
}
