using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using TellaLin.Metro.Wpf.Controls.Picker;
using TellaLin.Metro.Wpf.Events;
using TellaLin.MVVM.Events;
using TellaLin.MVVM.ViewModels;

namespace TellaLin.Metro.Wpf.Controller
{
    /// <summary>
    /// Shows the pages that navigation messages ask for in the content frame and hands each page's
    /// view model the message through <see cref="ViewModelBase.InitializePage"/>.
    /// </summary>
    public class BaseController : INavigationController,
        MVVM.EventAggregation.IHandleMessage<GoBackNavigationRequest>,
        MVVM.EventAggregation.IHandleMessage<ForceBindingUpdateEvent>,
        MVVM.EventAggregation.IHandleMessage<ListPickerFullModeRequest>,
        MVVM.EventAggregation.IHandleMessage<DatePickerFullModeRequest>
    {
        protected static readonly TimeSpan InvocationTimeout = TimeSpan.FromSeconds(5);

        private Frame contentFrame;

        public BaseController()
        {
            EventAggregator.Subscribe(this);
        }

        public bool ForceClosing { get; set; }

        protected EventAggregation.IEventAggregator EventAggregator => Kernel.Instance.EventAggregator;

        protected object CurrentPage => contentFrame?.Content;

        public virtual void Init()
        {
        }

        public void SetContentFrame(Frame frame)
        {
            if (contentFrame != null)
            {
                contentFrame.Navigated -= OnNavigated;
            }

            contentFrame = frame;
            if (contentFrame != null)
            {
                contentFrame.Navigated += OnNavigated;
            }
        }

        protected void NavigateToPage(string uri, object extraData = null)
        {
            OnFrameThread(() => contentFrame.Navigate(new Uri(uri, UriKind.RelativeOrAbsolute), extraData));
        }

        /// <summary>
        /// Runs the action on the frame's thread and waits for it: a service callback publishes its
        /// navigation on a pool thread, and WPF changes a frame only on the thread that owns it.
        /// </summary>
        private void OnFrameThread(Action action)
        {
            if (contentFrame == null || contentFrame.Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                contentFrame.Dispatcher.Invoke(action);
            }
        }

        /// <summary>
        /// Initializes the view model of the shown page with the navigation message and then
        /// publishes NavigationCompletedEvent of that view model's type.
        /// </summary>
        protected virtual void OnNavigated(object sender, NavigationEventArgs e)
        {
            if (!((e.Content as FrameworkElement)?.DataContext is ViewModelBase viewModel))
            {
                return;
            }

            viewModel.InitializePage(e.ExtraData);
            var completed = Activator.CreateInstance(typeof(NavigationCompletedEvent<>).MakeGenericType(viewModel.GetType()));
            typeof(MVVM.EventAggregation.IEventAggregator).GetMethod(nameof(EventAggregator.PublishMessage))
                .MakeGenericMethod(completed.GetType()).Invoke(EventAggregator, new[] { completed });
        }

        public void Handle(GoBackNavigationRequest message)
        {
            OnFrameThread(() =>
            {
                if (contentFrame != null && contentFrame.CanGoBack)
                {
                    contentFrame.GoBack();
                }
            });
        }

        public void Handle(ForceBindingUpdateEvent message)
        {
            var textBox = Keyboard.FocusedElement as TextBox;
            textBox?.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
        }

        public virtual void Handle(ListPickerFullModeRequest message)
        {
            contentFrame.Navigate(message.FullModeView);
        }

        public virtual void Handle(DatePickerFullModeRequest message)
        {
            contentFrame.Navigate(message.FullModeView);
        }
    }
}
