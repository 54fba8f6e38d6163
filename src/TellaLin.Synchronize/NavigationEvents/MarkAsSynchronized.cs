/*
 * Carries no data; its type alone signals marking something as synchronized.
 */
namespace TellaLin.Synchronize.NavigationEvents
{
    public class MarkAsSynchronized
    {
    }
}
