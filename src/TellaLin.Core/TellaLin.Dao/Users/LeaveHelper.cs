using TellaLin.Enums.Users;

namespace TellaLin.Dao.Users
{
    /// <summary>
    /// Leave kept as days and as an amount (hours): in the Days mode the days are what counts and there is no amount;
    /// in the other modes the amount counts and the days follow from it through the leave per day.
    /// </summary>
    public static class LeaveHelper
    {
        public static double GetLeaveAsDays(LeaveCalculation calculation, double storedLeaveAsDays, double? storedLeave, double leavePerDay) =>
            calculation != LeaveCalculation.Days && storedLeave.HasValue && leavePerDay > 0 ? storedLeave.Value / leavePerDay : storedLeaveAsDays;

        /// <summary>
        /// Stores the days; outside the Days mode also the amount they make at the given leave per day.
        /// </summary>
        public static void SetLeaveAsDays(LeaveCalculation calculation, out double storedLeaveAsDays, ref double? storedLeave, double leavePerDay, double value)
        {
            storedLeaveAsDays = value;
            if (calculation != LeaveCalculation.Days && leavePerDay > 0)
                storedLeave = value * leavePerDay;
        }

        public static double? GetLeave(LeaveCalculation calculation, double? storedLeave) =>
            calculation == LeaveCalculation.Days ? null : storedLeave;

        public static void SetLeave(LeaveCalculation calculation, out double? storedLeave, double? value)
        {
            storedLeave = value;
        }
    }
}
