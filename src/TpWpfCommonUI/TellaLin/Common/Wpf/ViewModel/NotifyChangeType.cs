/*
 * Declares six named change-notification modes, with no behaviour attached here.
 */
namespace TellaLin.Wpf.Common.UI.Core
{

    public enum NotifyChangeType { Auto, Force, Prevent, None, NoCheck, ValidateOnly }
}
