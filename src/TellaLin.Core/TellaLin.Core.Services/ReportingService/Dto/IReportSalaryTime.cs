/*
 * Read-only contract for one salary line: a Time amount of a given SalaryType on a reported date,
 * with personnel number, booking account, cost centre, optional hourly wage and the user.
 */
using System;
using TellaLin.Enums.Reporting;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    public interface IReportSalaryTime
    {
        string BookingAccount { get; }
        string CostCenter { get; }
        double? HourlyWage { get; }
        string PersonnelNumber { get; }
        DateTime ReportedDate { get; }
        SalaryType SalaryType { get; }
        double Time { get; }
        ReportUserDto User { get; }
    }
}
