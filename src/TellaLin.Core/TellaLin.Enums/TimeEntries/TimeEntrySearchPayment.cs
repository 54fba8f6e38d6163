/*
 * Payment filter for searches; Both, Paid and NotPaid alias All, Yes and No.
 */
namespace TellaLin.Enums.TimeEntries
{
    public enum TimeEntrySearchPayment
    {
        All, Yes, No,
        Both = All, Paid = Yes, NotPaid = No
    }
}
