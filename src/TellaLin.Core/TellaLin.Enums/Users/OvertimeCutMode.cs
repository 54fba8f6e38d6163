/*
 * Lists overtime cut modes as distinct members numbered 0 to 16 in declaration order. None is the
 * default 0, and NotSet, NoCut and NoLimit are separate values.
 */
namespace TellaLin.Enums.Users
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum OvertimeCutMode
    {
        None,
        AGreaterThenXprercentOfB,
        Cumulated,
        Cumulative,
        CutOvertimeEnd,
        CutOvertimeStart,
        Manually,
        Monthly,
        NoCut,
        NoCutOffSavePositiveAllCutOffMinustime,
        NoLimit,
        NonRelevant,
        Normal,
        NotSet,
        Summarized,
        Total,
        UntilZero
    }
}
