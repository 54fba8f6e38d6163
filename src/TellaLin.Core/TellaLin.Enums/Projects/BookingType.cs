/*
 * Booking kinds in which Automatic and TimeProject are aliases of NotDefined, value 0.
 */
namespace TellaLin.Enums.Projects
{
    public enum BookingType
    {
        NotDefined, Duration, TimeFrame,
        Automatic = NotDefined, TimeProject = NotDefined
    }
}
