using System.Windows;

namespace TellaLin.Metro.Wpf.Events
{
    /// <summary>Published by <see cref="Metro.TransparentWindow"/> after it has closed.</summary>
    public class ApplicationClosedEvent
    {
    }

    /// <summary>Published by <see cref="Metro.TransparentWindow"/> before it closes; a handler setting Cancel keeps it open.</summary>
    public class ApplicationIsClosingEvent
    {
        public bool Cancel { get; set; }
    }

    /// <summary>Asks <see cref="Metro.TransparentWindow"/> to close; Force marks the closing as confirmed.</summary>
    public class CloseApplicationCommand
    {
        public CloseApplicationCommand(bool force)
        {
            Force = force;
        }

        public bool Force { get; }
    }

    /// <summary>Asks <see cref="Metro.TransparentWindow"/> to take the given window state.</summary>
    public class WindowStateApplicationCommand
    {
        public WindowStateApplicationCommand(WindowState windowState)
        {
            WindowState = windowState;
        }

        public WindowState WindowState { get; }
    }

    /// <summary>Published once a page whose view model is a T has been navigated to.</summary>
    public class NavigationCompletedEvent<T>
    {
    }

    /// <summary>Pushes the text of the focused text box into its binding source.</summary>
    public class ForceBindingUpdateEvent
    {
    }

    public class HideMenuItemsRequest
    {
    }
}
