namespace TellaLin.TelviLia.Controls.Services
{
    /// <summary>The summed time of one personnel number, booking account, cost center and hourly rate in a salary export.</summary>
    public class GroupedExportTime
    {
        public string BookingAccount { get; set; }

        public string CostCenter { get; set; }

        public double? HourlyRate { get; set; }

        public string PersonnelNumber { get; set; }

        public double Time { get; set; }
    }
}
