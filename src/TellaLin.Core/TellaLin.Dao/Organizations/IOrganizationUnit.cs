/*
 * Describes an audited organization unit with its phone, fax, mobile and mail contacts. It also
 * holds a street address split into parts, a separate PostalAddress string, and tax consultant and
 * tax client numbers.
 */
using System;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;

namespace TellaLin.Dao.Organizations
{
    /// <summary>
    /// Contract of OrganizationUnit.
    /// </summary>
    public interface IOrganizationUnit : IAuditEntity
    {
        string Name { get; set; }
        string CompanyNo { get; set; }
        string RoomNo { get; set; }
        string PhoneNumber { get; set; }
        string FaxNumber { get; set; }
        string MobileNumber { get; set; }
        string Email { get; set; }
        string Postcode { get; set; }
        string City { get; set; }
        string Country { get; set; }
        string Street { get; set; }
        string StreetNumber { get; set; }
        string AddressAddition { get; set; }
        /// <summary>
        /// Stored as its own string, apart from the street, postcode, city and country parts above.
        /// </summary>
        string PostalAddress { get; set; }
        string TaxConsultantNo { get; set; }
        string TaxClientNo { get; set; }
    }
}
