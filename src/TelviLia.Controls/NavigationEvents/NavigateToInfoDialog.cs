/*
 * Carries no data; only DialogResult, settable by whoever handles it.
 */
namespace TellaLin.TelviLia.Controls.NavigationEvents; 
public class NavigateToInfoDialog {

    public NavigateToInfoDialog() {
    }

    public bool DialogResult { get; set; }
}
