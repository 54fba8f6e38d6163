/*
 * Presents a customer record to reporting as a read-only ReportEntity by wrapping another
 * IReportCustomer and forwarding each property getter to it. The wrapper stores no values of its
 * own, so every read returns whatever the wrapped object holds at that moment.
 */
using System;
using TellaLin.Core.Services.CustomFieldService;
using TellaLin.Core.Services.ReportingService.Dto;

namespace TellaLin.UIDataModel.Reports
{
    [Serializable]
    public class ReportCustomer : ReportEntity, IReportCustomer
    {
        /// <summary>
        /// The wrapped source behind every getter. It is readonly and assigned only in the
        /// one-argument constructor.
        /// </summary>
        private readonly IReportCustomer customer;

        /// <summary>
        /// The parameterless constructor leaves customer null, so property reads on an instance
        /// built this way dereference null.
        /// </summary>
        public ReportCustomer() { }

        /// <summary>
        /// The argument is stored as given, with no null check and no copy.
        /// </summary>
        public ReportCustomer(IReportCustomer customer)
        {
            this.customer = customer;
        }

        /// <summary>
        /// Casts to IReportEntity and reads Id from there, so the entity Id is kept apart from the
        /// CustomerId property below.
        /// </summary>
        public override Guid Id
        {
            get { return ((IReportEntity) customer).Id; }
        }

        public Guid CustomerId
        {
            get { return customer.CustomerId; }
        }

        public string CustomerName
        {
            get { return customer.CustomerName; }
        }

        public string CustomerRefNr
        {
            get { return customer.CustomerRefNr; }
        }

        public string Website
        {
            get { return customer.Website; }
        }

        public string ContactPerson
        {
            get { return customer.ContactPerson; }
        }

        public string ContactPersonJobPosition
        {
            get { return customer.ContactPersonJobPosition; }
        }

        public string EMailAddress
        {
            get { return customer.EMailAddress; }
        }

        public string PostalAddress
        {
            get { return customer.PostalAddress; }
        }

        public string PhoneNumber
        {
            get { return customer.PhoneNumber; }
        }

        public string FaxNumber
        {
            get { return customer.FaxNumber; }
        }

        public string MobileNumber
        {
            get { return customer.MobileNumber; }
        }

        public string Notes
        {
            get { return customer.Notes; }
        }

        public string VatRegNo
        {
            get { return customer.VatRegNo; }
        }
        
        /// <summary>
        /// The deleted flag is passed through as is; the wrapper does not filter deleted customers
        /// out.
        /// </summary>
        public bool IsCustomerDeleted
        {
            get { return customer.IsCustomerDeleted; }
        }
        
        public string CustomerCode
        {
            get { return customer.CustomerCode; }
        }
    }
}
