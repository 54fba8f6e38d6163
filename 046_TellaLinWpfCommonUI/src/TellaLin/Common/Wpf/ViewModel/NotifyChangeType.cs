namespace TellaLin.Common.Wpf.ViewModel
{

    /// <summary>
    /// Selects how a view reacts to a change notification.
    /// </summary>
    public enum NotifyChangeType { Auto, Force, Prevent }
}
