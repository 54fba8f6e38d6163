/*
 * Ordered levels with implicit values 0 to 5; inserting a member renumbers every later one.
 */
namespace TellaLin.Core.Services.SummaryService.Dto
{
    public enum TimeCutAnalyse
    {
        Undefined,
        Normal,
        Warning,
        Critical,
        MaximumReached,
        OverMaximum
    }
}
