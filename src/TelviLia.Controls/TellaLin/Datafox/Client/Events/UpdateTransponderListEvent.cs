/*
 * Carries no data, so its type alone identifies it as a message.
 */
namespace TellaLin.Datafox.Client.Events
{
    public class UpdateTransponderListEvent
    {
    }
}
