/*
 * Grid column indices for user profiles. Explicit and implicit numbering are mixed here.
 */
namespace TellaLin.UIDataModel.Grids
{
    public enum UserProfileColumn
    {
        LogonName = 0,
        Md5PassHash = 1,
        UserName = 2,
        Email = 3,
        Rights = 4,
        PersonnelNumber = 5,
        UserCode = 6,

        /// <summary>
        /// Members without a value continue from 6: ChargingJourneyTime is 7, Country 8, Region 9
        /// and WorkContract 10. The explicit 11 then follows without a gap or a clash.
        /// </summary>
        ChargingJourneyTime,
        Country,
        Region,

        WorkContract,
        OvertimeCutMode = 11,
        OvertimeStartsAt = 12,
        MaximumOvertime = 13,
        IsOvertimeAboveLimitPaid = 14,
        LeaveCarryForward = 15,

        LeaveExpiration = 16,
        AnnualLeaveAsDays = 17,
        PreviousOvertime = 18,
        PreviousSickDays = 19,
        PreviousLeaveAsDays = 20
    }
}
