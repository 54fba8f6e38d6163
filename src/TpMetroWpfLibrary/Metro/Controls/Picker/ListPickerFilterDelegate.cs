namespace TellaLin.Metro.Wpf.Controls.Picker
{
    /// <summary>Tells whether an item text of a list picker matches the filter typed by the user.</summary>
    public delegate bool ListPickerFilterDelegate(string text, string filter);
}
