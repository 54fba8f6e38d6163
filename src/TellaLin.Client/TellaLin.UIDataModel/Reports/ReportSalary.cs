/*
 * Wraps one IReportSalaryTime record for reports, building the ReportUser base from the record's
 * User and reading each salary value from the record on every access.
 */
using System;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Enums.Reporting;

namespace TellaLin.UIDataModel.Reports
{
    [Serializable]
    public class ReportSalary : ReportUser, IReportSalaryTime
    {
        private readonly IReportSalaryTime salary;

        /// <summary>
        /// A null salaryTime throws NullReferenceException while User is read for the base call.
        /// </summary>
        public ReportSalary(IReportSalaryTime salaryTime)
            : base(salaryTime.User)
        {
            salary = salaryTime;
        }

        ReportUserDto IReportSalaryTime.User => salary.User;

        public DateTime ReportedDate => salary.ReportedDate;

        public SalaryType SalaryType => salary.SalaryType;

        public double? HourlyWage => salary.HourlyWage;

        public string CostCenter => salary.CostCenter;

        public string BookingAccount => salary.BookingAccount;

        public double Time => salary.Time;
    }
}
