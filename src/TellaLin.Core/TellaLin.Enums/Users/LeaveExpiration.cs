/*
 * Leave expiration options with explicit values. None is 0, each EndOf member equals its month
 * number from 1 to 12, and the other options run from 13 to 19. Reordering the members therefore
 * keeps every number.
 */
namespace TellaLin.Enums.Users
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum LeaveExpiration
    {
        None,
        EndOfJanuary = 1,
        EndOfFebruary = 2,
        EndOfMarch = 3,
        EndOfApril = 4,
        EndOfMay = 5,
        EndOfJune = 6,
        EndOfJuly = 7,
        EndOfAugust = 8,
        EndOfSeptember = 9,
        EndOfOctober = 10,
        EndOfNovember = 11,
        EndOfDecember = 12,
        DecemberOfNextYear = 13,
        EndOfYear = 14,
        Instantly = 15,
        Never = 16,
        Tarif = 17,
        UntilCalendarYearEnd = 18,
        YearEnd = 19
    }
}
