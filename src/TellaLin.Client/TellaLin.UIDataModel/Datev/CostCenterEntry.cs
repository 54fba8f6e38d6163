/*
 * Holds one cost-center booking line: a personnel number and booking account, the time booked to
 * the cost center, and an optional hourly wage.
 */
namespace TellaLin.UIDataModel.Datev
{
    public class CostCenterEntry
    {
        public CostCenterEntry(string costCenter, string bookingAccount, string personnelNumber, double time, double? hourlyWage = null)
        {
            // A null cost center is stored as an empty string. Account and personnel number are
            // stored as passed and may be null.
            this.CostCenter = costCenter ?? string.Empty;
            this.BookingAccount = bookingAccount;
            this.PersonnelNumber = personnelNumber;
            this.Time = time;
            // This is a lifted comparison, so a null, zero or negative wage is stored as null. A
            // wage of 15.0 is kept as 15.0.
            this.HourlyWage = hourlyWage > 0 ? hourlyWage : null;
        }

        public double? HourlyWage { get; }

        public string CostCenter { get; }

        public string PersonnelNumber { get; }

        public string BookingAccount { get; }

        public double Time { get; }
    }
}
