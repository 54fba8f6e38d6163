/*
 * Read-only contract for customer data in reports: id, code, name and reference number, contact
 * person and job position, phone, fax, mobile, email, website, postal address, VAT registration,
 * notes and a deleted flag. IReportProject extends it, so every project view also carries these
 * customer members.
 */
using System;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    public interface IReportCustomer
    {
        string ContactPerson { get; }
        string ContactPersonJobPosition { get; }
        string CustomerCode { get; }
        Guid CustomerId { get; }
        string CustomerName { get; }
        string CustomerRefNr { get; }
        string EMailAddress { get; }
        string FaxNumber { get; }
        bool IsCustomerDeleted { get; }
        string MobileNumber { get; }
        string Notes { get; }
        string PhoneNumber { get; }
        string PostalAddress { get; }
        string VatRegNo { get; }
        string Website { get; }
    }
}
