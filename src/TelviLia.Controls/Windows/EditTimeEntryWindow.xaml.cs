/*
 * Shows a time entry editor that temporarily changes the current thread's culture so short dates
 * start with the abbreviated day name. SetFocus saves the original pattern once, and
 * ResetShortDatePattern puts it back on back-navigation or close. A non-empty storedPattern marks
 * that the culture has been changed. On close, UpdateEntriesEvent is published only when the view
 * model asks for an update and is not defective.
 */
using System;
using System.Reflection.Emit;
using TellaLin.MVVM.Controller;
using TellaLin.MVVM.EventAggregation;
using TellaLin.MVVM.Events;
using TellaLin.TelviLia.Controls.ViewModels;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using System.Windows.Controls.Primitives;
using TellaLin.Wpf.Common.UI.Events;

namespace TellaLin.TelviLia.Controls.Windows
{
    /// <summary>
    /// Interaction logic for EditTimeEntryWindow.xaml
    /// </summary>
    public partial class EditTimeEntryWindow : IHandleMessage<GoBackNavigationRequest>
    {
        public EditTimeEntryWindow()
        {
            InitializeComponent();
            Kernel.Instance.EventAggregator.Subscribe(this);
        }

        private string storedPattern = string.Empty;
        private void SetFocus(object sender, RoutedEventArgs e)
        {
            // Returns early once storedPattern is set, so the culture is replaced only once per
            // window.
            if (!string.IsNullOrEmpty(storedPattern)) { return; }

            CultureInfo ci = CultureInfo.CreateSpecificCulture(CultureInfo.CurrentUICulture.Name);
            storedPattern = ci.DateTimeFormat.ShortDatePattern;

            // For a pattern of "M/d/yyyy" this gives "ddd. M/d/yyyy", where ddd is the abbreviated
            // day name.
            ci.DateTimeFormat.ShortDatePattern = "ddd. " + CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern;
            Thread.CurrentThread.CurrentCulture = ci;

            // Waits about 100 ms on a pool thread, then marshals the focus call back to the UI
            // thread through the Dispatcher.
            ThreadPool.QueueUserWorkItem(x =>
            {
                Thread.Sleep(100);
                Dispatcher.BeginInvoke(new Action(() => LogonTime.Focus()));
            });
        }

        protected override void OnClosed(EventArgs e)
        {
            Kernel.Instance.EventAggregator.Unsubscribe(this);
            ResetShortDatePattern();

            // The type pattern also skips the update when DataContext is not this view model.
            if (DataContext is ClientEditTimeEntryViewModel vm && vm.IsUpdateOnCloseRequired && !vm.IsDefective)
            {
                Kernel.Instance.EventAggregator.PublishMessage(new UpdateEntriesEvent());
            }

            base.OnClosed(e);
        }

        public void Handle(GoBackNavigationRequest message)
        {
            ResetShortDatePattern();
        }

        private void ResetShortDatePattern()
        {
            if (string.IsNullOrEmpty(storedPattern)) { return; }
            // On a background thread, ResetCulture runs through the Dispatcher, so the culture of
            // the dispatcher's thread is the one reset.
            if (Thread.CurrentThread.IsBackground)
            {
                Dispatcher.Invoke(new Action(ResetCulture));
            }
            else
            {
                ResetCulture();
            }


            void ResetCulture()
            {
                CultureInfo ci = CultureInfo.CreateSpecificCulture(CultureInfo.CurrentUICulture.Name);
                ci.DateTimeFormat.ShortDatePattern = storedPattern;
                Thread.CurrentThread.CurrentCulture = ci;
            }
        }
    }
}
