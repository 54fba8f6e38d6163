using System;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;

namespace TellaLin.Dao.Organizations
{
    /// <summary>
    /// organization entry of user
    /// </summary>
    [Serializable]
    public abstract class OrganizationUnit : AuditEntity, IOrganizationUnit
    {
        /// <summary>
        /// Gets or sets the organization unit name.
        /// </summary>
        /// <value>The Unit Name.</value>
        public abstract string Name { get; set; }

        /// <see cref="TellaLin.Module.Infrastructure.DatabaseProvider.IAuditDisplay.ToAuditString()"/>
        public string ToAuditString()
        {
            // Name is abstract, so each concrete unit decides where the audit text comes from; a
            // null Name gives a null audit string.
            return Name;
        }

        /// <summary>
        /// Gets or sets the company no.
        /// </summary>
        [PropertyName("COMPANY_NO")]
        public string CompanyNo { get; set; }

        /// <summary>
        /// Gets or sets the room number.
        /// </summary>
        [PropertyName("ROOM")]
        public string RoomNo { get; set; }

        /// <summary>
        /// Gets or sets the phone number.
        /// </summary>
        [PropertyName("PHONE")]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Gets or sets the fax number.
        /// </summary>
        [PropertyName("FAX")]
        public string FaxNumber { get; set; }

        /// <summary>
        /// Gets or sets the mobile number.
        /// </summary>
        [PropertyName("MOBILE")]
        public string MobileNumber { get; set; }

        /// <summary>
        /// Gets or sets the Email.
        /// </summary>
        [PropertyName("EMAIL")]
        public string Email { get; set; }

        /// <summary>
        /// Gets or sets the postcode.
        /// </summary>
        [PropertyName("POSTCODE")]
        public string Postcode { get; set; }

        /// <summary>
        /// Gets or sets the city.
        /// </summary>
        [PropertyName("CITY")]
        public string City { get; set; }

        /// <summary>
        /// Gets or sets the country (ISO-Code).
        /// </summary>
        [PropertyName("COUNTRY_ISO")]
        [PropertyLength(2)]
        public string Country { get; set; }

        /// <summary>
        /// Gets or sets the street.
        /// </summary>
        [PropertyName("STREET")]
        public string Street { get; set; }

        /// <summary>
        /// Gets or sets the street no.
        /// </summary>
        [PropertyName("STREET_NO")]
        public string StreetNumber { get; set; }

        /// <summary>
        /// Gets or sets the additional addressing information.
        /// </summary>
        [PropertyName("ADDRESS_ADD")]
        public string AddressAddition { get; set; }

        /// <summary>
        /// Gets or sets the postal address.
        /// </summary>
        [PropertyName("POSTAL_ADDRESS")]
        [PropertyLength(2000)]
        public string PostalAddress { get; set; }

        /// <summary>
        /// Gets or sets the tax consultant no.
        /// </summary>
        [PropertyName("TAX_CONSULTANT_NO")]
        public string TaxConsultantNo { get; set; }

        /// <summary>
        /// Gets or sets the tax client no.
        /// </summary>
        [PropertyName("TAX_CLIENT_NO")]
        public string TaxClientNo { get; set; }
    }  // End of class OrganizationUnit
}
