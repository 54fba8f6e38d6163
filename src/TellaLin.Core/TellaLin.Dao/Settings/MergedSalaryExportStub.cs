/*
 * Combines one user's calculation internals and the global salary export into a single
 * serializable object. It inherits every salary export property from GlobalSalaryExportStub and
 * declares the calculation properties itself. The night shift and Saturday split times are the
 * exception, since they exist only once, in the base class.
 */
using System;
using TellaLin.Enums.Configuration;
using TellaLin.Enums.Settings;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Dao.Settings
{
    [Serializable]
    public class MergedSalaryExportStub : GlobalSalaryExportStub, IMergedSalaryExport
    {
        /// <summary>
        /// Leaves every property at its type default and copies nothing.
        /// </summary>
        public MergedSalaryExportStub()
        {
        }

        /// <summary>
        /// Takes the calculation internals, then the salary export (whose shift times win)
        /// </summary>
        public MergedSalaryExportStub(Guid userId, IGlobalSalaryExport salaryExport, ICalculationInternals calculationInternals)
        {
            // Calculation internals are copied first so that the second copy overwrites the shared
            // time properties; swapping these two lines would let the calculation values win
            // instead.
            UserSalaryExportHelper.CopyValues(calculationInternals, typeof(ICalculationInternals), this);
            UserSalaryExportHelper.CopyValues(salaryExport, typeof(IGlobalSalaryExport), this);
            // Assigned after both copies, so the passed userId is the one kept, whatever the
            // copies wrote.
            UserId = userId;
        }

        public Guid UserId { get; set; }
        public ContinuedPayment LeavePayoutCalculation { get; set; }
        public ContinuedPayment SickPayoutCalculation { get; set; }
        public ContinuedPayment BankHolidayPayoutCalculation { get; set; }
        public bool ProhibitPaymentBelowRegularTime { get; set; }
        public bool IsDataPreview { get; set; }
        public DateTime? OverbookingIsAllowedSince { get; set; }
        public OvertimeSurcharge DailyOvertimeSurcharge { get; set; }
        public double? DailyOvertimeSurchargeStart { get; set; }
        public OvertimeSurcharge MonthlyOvertimeSurcharge { get; set; }
        public double? MonthlyOvertimeSurchargeStart { get; set; }
        public OvernightEntries OvernightEntries { get; set; }
        public SurchargePayment SurchargePayment { get; set; }
        public bool IsDayPartRounded { get; set; }
        public double PeriodForSeparatingDays { get; set; }
        public bool UserCanNotBookOnPlannedAbsence { get; set; }
        public bool UserCanOnlyBookInBetweenJoiningAndLeaving { get; set; }
        public bool UserCanOnlyBookOnRegularWorkdays { get; set; }
    }
}
