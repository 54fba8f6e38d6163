/*
 * Two modes of sending info mail; SendToManagers, 0, is the default.
 */
namespace TellaLin.Datafox.Enums
{
    public enum InfoMailSending
    {
        SendToManagers = 0,
        Specific = 1
    }
}
