/*
 * Carries no data; its type alone requests focus on the password box.
 */
namespace TellaLin.Synchronize.NavigationEvents
{
    public class SetFocusOnPasswordBoxEvent
    {
    }
}
