using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using TellaLin.Metro.Wpf.Controller;
using TellaLin.Metro.Wpf.Events;
using TellaLin.MVVM.EventAggregation;

namespace TellaLin.Metro.Wpf.Metro
{
    /// <summary>
    /// Borderless main window that closes and changes its state on request messages and reports
    /// its closing through <see cref="ApplicationIsClosingEvent"/> and <see cref="ApplicationClosedEvent"/>;
    /// on <see cref="HideMenuItemsRequest"/> it closes its open menus.
    /// </summary>
    public class TransparentWindow : Window, IHandleMessage<CloseApplicationCommand>, IHandleMessage<WindowStateApplicationCommand>, IHandleMessage<HideMenuItemsRequest>
    {
        public static readonly RoutedCommand MinimizeCommand = new RoutedCommand("Minimize", typeof(TransparentWindow));

        public TransparentWindow()
        {
            WindowStyle = WindowStyle.None;
            AllowsTransparency = true;
            Background = Brushes.Transparent;
            if (MVVM.Controller.Kernel.Instance != null)
            {
                Kernel.Instance.EventAggregator.Subscribe(this);
            }
        }

        public void Handle(CloseApplicationCommand message)
        {
            Kernel.Instance.Controller.ForceClosing = message.Force;
            Close();
        }

        public void Handle(WindowStateApplicationCommand message)
        {
            WindowState = message.WindowState;
        }

        /// <summary>Closes every open menu in the window, those of the page in its frame included; the items stay.</summary>
        public void Handle(HideMenuItemsRequest message)
        {
            HideMenuItems(this);
        }

        private static void HideMenuItems(DependencyObject element)
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var child = VisualTreeHelper.GetChild(element, i);
                if (child is MenuItem item)
                {
                    item.IsSubmenuOpen = false;
                }
                else
                {
                    HideMenuItems(child);
                }
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            e.Cancel = Kernel.Instance.EventAggregator.PublishMessage(new ApplicationIsClosingEvent()).Cancel;
            base.OnClosing(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            Kernel.Instance.EventAggregator.PublishMessage(new ApplicationClosedEvent());
            base.OnClosed(e);
        }
    }
}
