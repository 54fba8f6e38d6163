/*
 * An event type with no data; only its type tells it apart.
 */
namespace TellaLin.Wpf.Extensions.Assistent
{
    public class NavigateToNextPageEvent
    {
    }
}
