namespace TellaLin.Enums.Users
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum WagePayment
    {
        None,
        AccordingToFactor,
        BasedOnChangingQuotaOfHoursUntilLimit,
        BasedOnFixedQuotaOfHours,
        BasedOnMaxQuotaOfHours,
        BasedOnWorkingTimeModel,
        EstimatedOvertimeIncluded,
        FixedHourQuota,
        FixedSalary,
        FullyPaid,
        GuaranteedPaidTimeAndOvertimeBonus,
        HourlyWage,
        MaxQuotaOfHours,
        MaxQuotaOfHoursUntilLimit,
        Monthly,
        MonthlyFlatRate,
        OvertimeIncluded,
        PartialPaid,
        Salary,
        Standard,
        Undefined,
        Unlimited,
        Unpaid,
        Wages,
        WorktimeAndOvertimeBonusWithGuaranteedOvertimeBonus,
        WorktimePlusOvertimeBonus
    }
}
