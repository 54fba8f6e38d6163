/*
 * Serializable implementation of ICustomerSearch. It adds customer filter fields, an id list, a
 * nullable deletion flag and a generic text search to the inherited paging window.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.Core;

namespace TellaLin.Dao.Customers
{
    [Serializable]
    public class CustomerSearchStub : PagingContextStub, ICustomerSearch
    {
        /// <summary>
        /// Stays null until assigned, since it is an uninitialised auto-property.
        /// </summary>
        public List<Guid> CustomerIds { get; set; }
        /// <summary>
        /// Nullable, unlike the plain bool on CustomerStub, so the deletion state can be left unset
        /// rather than forced to true or false.
        /// </summary>
        public bool? IsCustomerDeleted { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public string CustomerRefNr { get; set; }
        public string EMailAddress { get; set; }
        public string PostalAddress { get; set; }
        public string Website { get; set; }
        public string ContactPerson { get; set; }
        public string ContactPersonJobPosition { get; set; }
        public string PhoneNumber { get; set; }
        public string FaxNumber { get; set; }
        public string MobileNumber { get; set; }
        public string Notes { get; set; }
        public string GenericSearch { get; set; }
    }
}
