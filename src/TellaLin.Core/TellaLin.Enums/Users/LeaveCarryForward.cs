/*
 * Leave carry forward options. Each BeginOf member equals its month number, 1 to 12, and the other
 * options take 13 to 20. January aliases BeginOfJanuary. No member has the value 0, so a default
 * instance holds an unnamed value.
 */
namespace TellaLin.Enums.Users
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum LeaveCarryForward
    {
        BeginOfJanuary = 1,
        January = 1,
        BeginOfFebruary = 2,
        BeginOfMarch = 3,
        BeginOfApril = 4,
        BeginOfMay = 5,
        BeginOfJune = 6,
        BeginOfJuly = 7,
        BeginOfAugust = 8,
        BeginOfSeptember = 9,
        BeginOfOctober = 10,
        BeginOfNovember = 11,
        BeginOfDecember = 12,
        Complete = 13,
        ForwardFullLeave = 14,
        LapseAll = 15,
        Never = 16,
        NoCarryForward = 17,
        Overall = 18,
        TransferRemainingLeave = 19,
        WholeLeave = 20
    }
}
