/*
 * Salary kinds numbered 0 to 7, with RealTimes as the default value 0.
 */
namespace TellaLin.Enums.Reporting
{
    public enum SalaryType
    {
        RealTimes, SurchargesOnly, Worktime, Absence, FixedSalary, Monthly, WorkingStudentTimes, ValueCalculation
    }
}
