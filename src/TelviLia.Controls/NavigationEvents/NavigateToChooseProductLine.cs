/*
 * Carries a ProductLine value; unlike most messages here, both ProductLine and DialogResult are
 * publicly settable.
 */
using TellaLin.Enums.Core;

namespace TellaLin.TelviLia.Controls.NavigationEvents;

public class NavigateToChooseProductLine {
    public NavigateToChooseProductLine(ProductLine productLine) {
        ProductLine = productLine;
    }

    public bool DialogResult { get; set; }
    public ProductLine ProductLine { get; set; }
}
