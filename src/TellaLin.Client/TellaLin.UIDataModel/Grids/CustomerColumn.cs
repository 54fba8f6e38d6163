/*
 * Grid column indices for customer data. Every member has an explicit value from 0 to 12, so
 * reordering the members keeps their numbers.
 */
namespace TellaLin.UIDataModel.Grids
{
    public enum CustomerColumn
    {
        CustomerRefNr = 0,
        CustomerName = 1,
        Website = 2,
        ContactPerson = 3,
        ContactPersonJobPosition = 4,
        EMailAddress = 5,
        PostalAddress = 6,
        PhoneNumber = 7,
        MobileNumber = 8,
        FaxNumber = 9,
        Notes = 10,
        CustomerCode = 11,
        IsCustomerDeleted = 12
    }
}
