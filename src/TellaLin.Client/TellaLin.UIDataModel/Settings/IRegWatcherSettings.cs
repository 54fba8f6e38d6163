/*
 * Declares read-write watcher display settings: pin style, active screen, docking target, opacity,
 * slide-in latency, animation duration, icon, and whether the customer and the description appear
 * at the logon screen.
 */
namespace TellaLin.UIDataModel.Settings
{
    public interface IRegWatcherSettings
    {
        string PinStyle { get; set; }

        int ActiveScreen { get; set; }

        string DockedTo { get; set; }

        int Opacity { get; set; }

        int SlideInLatency { get; set; }

        int AnimationDuration { get; set; }

        string WatcherIcon { get; set; }

        bool IsCustomerAvailableAtLogonScreen { get; set; }

        bool IsDescriptionAvailableAtLogonScreen { get; set; }
    }
}
