namespace TellaLin.Enums.Users
{
    /// <summary>
    /// Members as the callers name them. The numbers are stored (users' and summaries' WORKCONTRACT): each member
    /// keeps its own, a name tied to a member takes that member's. Names that stand for one contract are one member:
    /// the main client's analysis and the profile import (Employee, WageWorker, Shiftworker, Freelancer) are the
    /// reporting factory's FixedWorkingTime, HourlyWage, DailyWage and Memorial, in that order and by their formulas;
    /// a new user is an employee of the company (Corporation) or, in the one-person line, self-employed, who counts
    /// work time only, as a freelancer.
    /// </summary>
    public enum WorkContract
    {
        Casual,
        CompanyCar,
        ContractFree,
        Corporation,
        DemandOriented = 5,
        Fixed = 7,
        FixedSalary,
        FixedWorkingDaysPerWeek,
        Flextime = 11,
        Floating,
        Free,
        FreeWorker,
        FullTimeEmployee = 16,
        Hourly,
        Intern = 19,
        Internal,
        MarginalEmployed,
        MinijobApprenticeStudentCommercial = 23,
        MinijobApprenticeStudentIndustrial,
        Model,
        Occasional,
        PartTimeEmployee,
        PerHour,
        PerHourDaysOnly,
        PerHourMonthsOnly,
        SalaryLocal,
        SalaryLocalWithNacht,
        Seasonal,
        Self,
        SelfEmployed,
        Shiftworker = 37,
        Student,
        Substitute,
        TariffPayment,
        Temporary,
        Trainee,
        TrustBasedWorktime,
        Wage,
        WageWorker,
        Employee = Corporation, FixedWorkingTime = Corporation,
        Freelancer = SelfEmployed, Memorial = SelfEmployed,
        HourlyWage = WageWorker, Wageworker = WageWorker, Worker = WageWorker,
        DailyWage = Shiftworker, ShiftWorker = Shiftworker
    }
}
