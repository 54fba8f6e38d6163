using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using TellaLin.MVVM.Controller;
using TellaLin.MVVM.EventAggregation;

namespace TellaLin.MVVM.ViewModels
{
    /// <summary>
    /// Base of the view models: property values with change notification, dependent notifications,
    /// routed commands and UI-thread dispatching. The view model is subscribed to the event
    /// aggregator for the messages it handles until it is disposed.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged, IDisposable
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly Dictionary<string, List<Action>> notifications = new Dictionary<string, List<Action>>();

        /// <param name="eventAggregator">null takes the aggregator of <see cref="Kernel.Instance"/>.</param>
        protected ViewModelBase(IEventAggregator eventAggregator)
        {
            EventAggregator = eventAggregator ?? Kernel.Instance?.EventAggregator;
            EventAggregator?.Subscribe(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IEventAggregator EventAggregator { get; }

        public bool IsDisposed { get; private set; }

        /// <summary>Called once after the view model was created.</summary>
        public abstract void Initialize();

        /// <summary>Called each time a page showing this view model was navigated to, with the navigation message.</summary>
        public abstract void InitializePage(object extraData);

        protected T GetPropertyValue<T>(Expression<Func<T>> property)
        {
            return values.TryGetValue(GetName(property), out var value) ? (T)value : default(T);
        }

        /// <summary>Stores the value and notifies the change; returns false when the value was equal already.</summary>
        protected bool SetPropertyValue<T>(Expression<Func<T>> property, T value)
        {
            var name = GetName(property);
            if (values.TryGetValue(name, out var old) && EqualityComparer<T>.Default.Equals((T)old, value))
            {
                return false;
            }

            values[name] = value;
            OnPropertyChanged(name);
            return true;
        }

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            if (notifications.TryGetValue(propertyName, out var dependents))
            {
                dependents.ForEach(notify => notify());
            }
        }

        /// <param name="dispatch">true raises the notification on the UI thread.</param>
        public void OnPropertyChanged<T>(Expression<Func<T>> property, bool dispatch = false)
        {
            var name = GetName(property);
            if (dispatch)
            {
                Dispatch(() => OnPropertyChanged(name));
            }
            else
            {
                OnPropertyChanged(name);
            }
        }

        /// <summary>Re-queries the commands' CanExecute whenever the property changes.</summary>
        protected void AddPropertyChangedNotification(Expression<Func<object>> property, params ICommand[] commands)
        {
            AddPropertyChangedNotification(GetName(property), commands);
        }

        protected void AddPropertyChangedNotification(string propertyName, params ICommand[] commands)
        {
            AddNotification(propertyName, CommandManager.InvalidateRequerySuggested);
        }

        /// <summary>Notifies the dependent properties whenever the property changes; a dependent command is re-queried.</summary>
        protected void AddPropertyChangedNotification(Expression<Func<object>> property, params Expression<Func<object>>[] dependentProperties)
        {
            foreach (var dependent in dependentProperties)
            {
                var name = GetName(dependent);
                AddNotification(GetName(property), typeof(ICommand).IsAssignableFrom(GetMember(dependent).Type)
                    ? (Action)CommandManager.InvalidateRequerySuggested
                    : () => OnPropertyChanged(name));
            }
        }

        /// <summary>Creates a routed command run by the given handlers wherever it is raised.</summary>
        /// <param name="global">Kept for the callers; every binding is registered class-wide.</param>
        protected ICommand RegisterCommand(ExecutedRoutedEventHandler execute, CanExecuteRoutedEventHandler canExecute, bool global = false)
        {
            var command = new RoutedCommand();
            RegisterApplicationCommand(command, execute, canExecute, global);
            return command;
        }

        /// <summary>Lets the given handlers run the command wherever it is raised.</summary>
        /// <param name="global">Kept for the callers; every binding is registered class-wide.</param>
        protected void RegisterApplicationCommand(RoutedCommand command, ExecutedRoutedEventHandler execute, CanExecuteRoutedEventHandler canExecute, bool global = false)
        {
            CommandManager.RegisterClassCommandBinding(typeof(UIElement), new CommandBinding(command, execute, canExecute));
        }

        /// <summary>Runs the action on the UI thread and waits for it.</summary>
        public void Dispatch(Action action)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                dispatcher.Invoke(action);
            }
        }

        /// <summary>
        /// Queues the action on the UI thread without waiting, at ContextIdle: it runs behind all work queued there at
        /// a higher priority (Background and above), the navigations a frame queues at Normal priority (GoBack too) among them.
        /// </summary>
        public void DispatchDelayed(Action action)
        {
            (Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher).BeginInvoke(DispatcherPriority.ContextIdle, action);
        }

        public virtual void Dispose()
        {
            EventAggregator?.Unsubscribe(this);
            IsDisposed = true;
        }

        private void AddNotification(string propertyName, Action notify)
        {
            if (!notifications.TryGetValue(propertyName, out var list))
            {
                notifications[propertyName] = list = new List<Action>();
            }

            list.Add(notify);
        }

        private static MemberExpression GetMember(LambdaExpression property)
        {
            var body = property.Body is UnaryExpression convert ? convert.Operand : property.Body;
            return (MemberExpression)body;
        }

        private static string GetName(LambdaExpression property) => GetMember(property).Member.Name;
    }
}
