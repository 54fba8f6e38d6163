/*
 * Weight of an info text; Common, 0, is the default.
 */
namespace TellaLin.Datafox.Enums
{
    public enum InfoType
    {
        Common = 0,
        Important = 1
    }
}
