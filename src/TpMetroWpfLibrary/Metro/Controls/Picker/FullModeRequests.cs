namespace TellaLin.Metro.Wpf.Controls.Picker
{
    /// <summary>Asks the controller to show the full-screen selection view of a list picker.</summary>
    public class ListPickerFullModeRequest
    {
        public object FullModeView { get; set; }
    }

    /// <summary>Asks the controller to show the full-screen selection view of a date picker.</summary>
    public class DatePickerFullModeRequest
    {
        public object FullModeView { get; set; }
    }
}
