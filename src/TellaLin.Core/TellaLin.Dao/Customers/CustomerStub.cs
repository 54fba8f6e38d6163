/*
 * Serializable, audited implementation of ICustomer. It carries a customer's id, name, code,
 * reference number, VAT registration number and contact details, along with notes and a
 * customer-specific deletion flag.
 */
using PrilaVia.Data;
using TellaLin.Dao.Core;
using System;
using TellaLin.Common.DataAccess;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Customers
{
    [Serializable]
    public class CustomerStub : AuditEntityStub, ICustomer
    {
        /// <summary>
        /// A Guid of its own, alongside whatever id the audit entity base defines.
        /// </summary>
        public Guid CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string CustomerRefNr { get; set; }
        public string Website { get; set; }
        public string ContactPerson { get; set; }
        public string ContactPersonJobPosition { get; set; }
        public string EMailAddress { get; set; }
        public string PostalAddress { get; set; }
        public string PhoneNumber { get; set; }
        public string FaxNumber { get; set; }
        public string MobileNumber { get; set; }
        public string Notes { get; set; }
        public string VatRegNo { get; set; }
        /// <summary>
        /// A plain bool, so a customer is always either flagged deleted or not; this contrasts with
        /// the nullable search filter.
        /// </summary>
        public bool IsCustomerDeleted { get; set; }
        public string CustomerCode { get; set; }
    }
}
