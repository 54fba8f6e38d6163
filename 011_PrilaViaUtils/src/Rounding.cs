/*
 * Names four rounding modes: none, rounded, round up and round down.
 */
namespace PrilaVia.Utils
{
    public enum Rounding
    {
        NotRounded,
        Rounded,
        RoundUp,
        RoundDown
    }
}
