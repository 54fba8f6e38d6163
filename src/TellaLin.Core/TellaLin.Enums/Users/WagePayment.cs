namespace TellaLin.Enums.Users
{
    /// <summary>
    /// Members as the callers name them. The numbers are stored (users' and summaries' WAGE_PAYMENT): each member
    /// keeps its own, a name tied to a member takes that member's. The user profile editor's names are the monthly
    /// analysis' four (034 AnalyseFrame, whose list the editor offers): its fixed and maximum hour quotas and the
    /// quota until the limit, the one that keeps a lower overtime limit (the editor's surplus, PartialPaid); the
    /// overtime above a fixed quota is unpaid, paid in full up to a maximum; the working-time model has no paid time, as
    /// None has none (031's summary calculation, 037's summary mapping). None is what 031's CreateUser leaves in memory
    /// (a month's summary takes its user's); the stored column's declared default is AccordingToFactor (039's User).
    /// </summary>
    public enum WagePayment
    {
        None,
        AccordingToFactor,
        BasedOnChangingQuotaOfHoursUntilLimit,
        BasedOnFixedQuotaOfHours,
        BasedOnMaxQuotaOfHours,
        EstimatedOvertimeIncluded = 6,
        FixedSalary = 8,
        GuaranteedPaidTimeAndOvertimeBonus = 10,
        HourlyWage,
        Monthly = 14,
        MonthlyFlatRate,
        OvertimeIncluded,
        Salary = 18,
        Standard,
        Unlimited = 21,
        Wages = 23,
        WorktimeAndOvertimeBonusWithGuaranteedOvertimeBonus,
        WorktimePlusOvertimeBonus,
        FixedHourQuota = BasedOnFixedQuotaOfHours, Unpaid = BasedOnFixedQuotaOfHours,
        MaxQuotaOfHours = BasedOnMaxQuotaOfHours, FullyPaid = BasedOnMaxQuotaOfHours,
        MaxQuotaOfHoursUntilLimit = BasedOnChangingQuotaOfHoursUntilLimit, PartialPaid = BasedOnChangingQuotaOfHoursUntilLimit,
        Undefined = None, BasedOnWorkingTimeModel = None
    }
}
