using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using TellaLin.Metro.Wpf.Controller;
using TellaLin.Metro.Wpf.Events;
using TellaLin.MVVM.EventAggregation;

namespace TellaLin.Metro.Wpf.Metro
{
    /// <summary>
    /// Borderless main window that closes and changes its state on request messages and reports
    /// its closing through <see cref="ApplicationIsClosingEvent"/> and <see cref="ApplicationClosedEvent"/>.
    /// </summary>
    public class TransparentWindow : Window, IHandleMessage<CloseApplicationCommand>, IHandleMessage<WindowStateApplicationCommand>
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
