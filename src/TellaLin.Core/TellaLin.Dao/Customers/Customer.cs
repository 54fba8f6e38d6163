namespace TellaLin.Dao.Customers
{
    using System;
    using PrilaVia.Data;
    using Common.DataAccess;
    using Module.Infrastructure.DatabaseProvider;

    /// <summary>
    /// Definiert die Klasse zur Datenverwaltung eines Kunden.
    /// </summary>
    [Serializable]
    [Table("TP_CUSTOMERS")]
    [WeakReferenced]
    [StaticData]
    public class Customer : AuditEntity, ICustomer
    {
        /// <summary>
        /// Backing field kept upper case by the setter; it may still hold whitespace, which the
        /// getter reports as null.
        /// </summary>
        private string customerCode;
        /// <summary>
        /// Unique group number: name and reference number form one composite key, so only the pair
        /// must be unique, not each value alone.
        /// </summary>
        private const int CUS_REFERENCE = 4711;

        /// <summary>
        /// Initialisiert die Klasse <see cref="Customer"/>.
        /// </summary>
        public Customer()
        {
        }

        /// <summary>
        /// Gets or sets the Id of this entity.
        /// </summary>
        [Ignore]
        public Guid CustomerId
        {
            // Alias of Id, marked Ignore so it is not mapped as a second column; setting it
            // changes the entity key.
            get => Id;
            set => Id = value;
        }

        /// <summary>
        /// Gets or sets the Name of the customer
        /// </summary>
        [PropertyName("NAME")]
        [Required]
        [Unique(CUS_REFERENCE)]
        [PropertyLength(255)]
        public string CustomerName { get; set; }

        /// <summary>
        /// Gets or sets the Account number from the customer
        /// </summary>
        [PropertyName("REFNR")]
        [Required]
        [Unique(CUS_REFERENCE)]
        [PropertyLength(32)]
        public string CustomerRefNr { get; set; }

        /// <summary>
        /// Gets or sets the website from the customer
        /// </summary>
        [PropertyName("WEBSITE")]
        [PropertyLength(255)]
        public string Website { get; set; }

        /// <summary>
        /// Gets or sets the name of the contact person
        /// </summary>
        [PropertyName("CONTACT")]
        [PropertyLength(255)]
        public string ContactPerson { get; set; }

        /// <summary>
        /// Gets or sets the contact persons job position
        /// </summary>
        [PropertyName("CONTACT_JOB")]
        [PropertyLength(255)]
        public string ContactPersonJobPosition { get; set; }

        /// <summary>
        /// Gets or sets the customers email address
        /// </summary>
        [PropertyName("EMAIL")]
        [PropertyLength(255)]
        public string EMailAddress { get; set; }

        /// <summary>
        /// Gets or sets the customers Address
        /// </summary>
        [PropertyName("ADDRESS")]
        [PropertyLength(255)]
        public string PostalAddress { get; set; }

        /// <summary>
        /// Gets or sets the customers phone number
        /// </summary>
        [PropertyName("PHONE")]
        [PropertyLength(255)]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Gets or sets the customers fax
        /// </summary>
        [PropertyName("FAX")]
        [PropertyLength(255)]
        public string FaxNumber { get; set; }

        /// <summary>
        /// Gets or sets the customers mobile number
        /// </summary>
        [PropertyName("MOBILE")]
        [PropertyLength(255)]
        public string MobileNumber { get; set; }

        /// <summary>
        /// Gets or sets the Notes from the customer
        /// </summary>
        [PropertyName("NOTES")]
        [PropertyLength(4096)]
        public string Notes { get; set; }

        /// <summary>
        /// Gets or sets the tax number
        /// </summary>
        [PropertyName("VAT")]
        [PropertyLength(32)]
        public string VatRegNo { get; set; }

        /// <summary>
        /// Gets or sets the flag if the customer is deleted
        /// </summary>
        [PropertyName("DELETED")]
        public bool IsCustomerDeleted { get; set; }

        /// <summary>
        /// Gets or sets an optional customer code.
        /// </summary>
        [PropertyName("INT_CODE")]
        [PropertyLength(32)]
        public string CustomerCode
        {
            // Empty or whitespace-only codes read as null, so "" and "  " are saved like no code.
            get => String.IsNullOrWhiteSpace(customerCode) ? null : customerCode;
            // Stored upper case with invariant culture, so "ab1" and "AB1" end up as the same
            // code; null stays null.
            set => customerCode = value?.ToUpperInvariant();
        }

        /// <summary>
        /// Creates a new instance of the dao class
        /// </summary>
        /// <returns>An instance of the dao class</returns>
        public override IValueObject CreateNewObject()
        {
            // Needed so the mapper can create instances when loading rows.
            return new Customer();
        }

        /// <summary>
        /// Audit text as "RefNr, Name", for example "10023, Acme"; a null part leaves that position
        /// empty.
        /// </summary>
        public string ToAuditString() => $"{CustomerRefNr}, {CustomerName}";
    }
}
