/*
 * Time restriction kinds numbered 0 to 5, with Unrestricted as an alias of None, value 0.
 */
namespace TellaLin.Enums.Projects
{
    public enum TimeRestriction
    {
        None, OnlyWorkingTimeAllowed, SpecificWorkingTime, AccordingToWorkModel, SelfDefined, Target,
        Unrestricted = None
    }
}
