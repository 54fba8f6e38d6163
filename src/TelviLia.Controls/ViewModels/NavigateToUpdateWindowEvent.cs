/*
 * Defines a class whose only member is a parameterless constructor, so its instances carry no data
 * beyond their type.
 */
namespace TellaLin.TelviLia.Controls.ViewModels {
    public class NavigateToUpdateWindowEvent {
        public NavigateToUpdateWindowEvent() { }
    }
}
