/*
 * Lists project availability options as distinct members numbered 0 to 12 in declaration order.
 * Near-synonyms such as All and AvailableForAll are therefore separate values.
 */
namespace TellaLin.Enums.Projects
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum ProjectAvailability
    {
        All,
        AvailableForAll,
        AvailableForAllResources,
        AvailableForNoResource,
        AvailableForNone,
        AvailableForSelected,
        AvailableForSelectedResources,
        Confidential,
        ForAllUsers,
        Global,
        Partial,
        Private,
        Public
    }
}
