/*
 * Project states in which Automatic and AutomaticState are aliases of Calculated, value 1.
 */
namespace TellaLin.Enums.Projects
{
    public enum ProjectState
    {
        Undefined, Calculated, Green, Yellow, Red,
        Automatic = Calculated, AutomaticState = Calculated
    }
}
