namespace TellaLin.Wpf.Common.UI.Controls.AutoCompleteTextBox
{
    /// <summary>Updates the items of an <see cref="AutoCompleteComboBox"/> for the typed text and then calls <paramref name="resultAction"/>.</summary>
    public delegate void AutoCompleteFilterDelegate(string text, System.Action resultAction);
}
