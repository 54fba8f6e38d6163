using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.ServiceModel;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Enums.Core;
using TellaLin.Module.Infrastructure.LicensingService;
using TellaLin.MVVM.EventAggregation;
using TellaLin.MVVM.ViewModels;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.NavigationEvents;
using TellaLin.Wpf.Common.UI.Resources;

namespace TellaLin.Wpf.Common.UI.Core
{
    /// <summary>
    /// Base of the TellaLin view models: client settings, the signed-in authentication, the OK and
    /// Cancel dialog commands, validation through <see cref="ValidateViewModel"/>, and the guarded
    /// service calls (<see cref="SecuredWebCall"/>, <see cref="EvaluateFault"/>) that report
    /// failures in <see cref="Error"/>.
    /// </summary>
    public abstract class TpViewModelBase : ViewModelBase, IDataErrorInfo
    {
        private readonly IClientRegistry clientRegistry;
        private readonly ITechLogService techLogService;

        protected TpViewModelBase()
            : this(null, null, null)
        {
        }

        protected TpViewModelBase(IClientRegistry clientRegistry, ITechLogService techLogService = null)
            : this(clientRegistry, techLogService, null)
        {
        }

        /// <param name="clientRegistry">null takes the bound <see cref="IClientRegistry"/> when first used.</param>
        /// <param name="techLogService">null takes <see cref="IoC.TechLogService"/> when first used.</param>
        /// <param name="eventAggregator">null takes the aggregator of the MVVM kernel.</param>
        protected TpViewModelBase(IClientRegistry clientRegistry, ITechLogService techLogService, IEventAggregator eventAggregator)
            : base(eventAggregator)
        {
            this.clientRegistry = clientRegistry;
            this.techLogService = techLogService;
            AddPropertyChangedNotification(() => Error, () => IsDefective);
        }

        /// <summary>True while the view model is created by a designer rather than by the running application.</summary>
        public static bool IsDesignMode => DesignerProperties.GetIsInDesignMode(new DependencyObject());

        public IClientRegistry ClientRegistry => clientRegistry ?? IoC.Kernel.Get<IClientRegistry>();

        protected ITechLogService TechLogService => techLogService ?? IoC.TechLogService;

        public bool IsTellaLinPro => ClientRegistry.ProductLine == ProductLine.TellaLinPro || ClientRegistry.ProductLine == ProductLine.TellaLinPro_Cloud;

        public bool IsTellaLinMultiUser => IsTellaLinPro || ClientRegistry.ProductLine == ProductLine.TellaLinTen;

        public bool IsTellaLinTen => ClientRegistry.ProductLine == ProductLine.TellaLinTen;

        public bool IsNotTellaLinTen => !IsTellaLinTen;

        public TpAuthentication Authentication
        {
            get => GetPropertyValue(() => Authentication);
            set => SetPropertyValue(() => Authentication, value);
        }

        public bool IsLoading
        {
            get => GetPropertyValue(() => IsLoading);
            set => SetPropertyValue(() => IsLoading, value);
        }

        /// <summary>The message of the last failed call; empty when the last call succeeded.</summary>
        public string Error
        {
            get => GetPropertyValue(() => Error);
            set => SetPropertyValue(() => Error, value);
        }

        /// <summary>True while <see cref="Error"/> holds a message.</summary>
        public bool IsDefective => !string.IsNullOrEmpty(Error);

        /// <summary>The most entries a search asks for at once.</summary>
        public int MaxPageSize => ClientRegistry.MaxSearchResults;

        public CultureInfo CurrentUiCulture => Thread.CurrentThread.CurrentUICulture;

        /// <summary>The command that repeats the call that failed last, if the caller gave one.</summary>
        public ICommand RetryCommand
        {
            get => GetPropertyValue(() => RetryCommand);
            set => SetPropertyValue(() => RetryCommand, value);
        }

        /// <summary>Set once the dialog is done: true after OK, false after Cancel.</summary>
        public bool? DialogResult
        {
            get => GetPropertyValue(() => DialogResult);
            set => SetPropertyValue(() => DialogResult, value);
        }

        /// <summary>True while <see cref="ValidateViewModel"/> finds no error; setting it only raises the change.</summary>
        public bool IsValid { get => !ValidateViewModel().Any(); set => OnPropertyChanged(() => IsValid); }

        public ICommand OkDialogCommand
        {
            get => GetPropertyValue(() => OkDialogCommand);
            set => SetPropertyValue(() => OkDialogCommand, value);
        }

        public ICommand CancelDialogCommand
        {
            get => GetPropertyValue(() => CancelDialogCommand);
            set => SetPropertyValue(() => CancelDialogCommand, value);
        }

        /// <summary>Ends the dialog; its window closes on <see cref="DialogResult"/>.</summary>
        public void CloseWindow(object parameter = null)
        {
            DialogResult = true;
        }

        /// <summary>Runs the action on a thread-pool thread.</summary>
        protected void ExecuteAsync(Action action)
        {
            ThreadPool.QueueUserWorkItem(state => action());
        }

        /// <summary>Runs the action on a thread-pool thread after <paramref name="delay"/> milliseconds.</summary>
        protected void ExecuteAsync(Action action, int delay)
        {
            System.Threading.Tasks.Task.Delay(delay).ContinueWith(task => action());
        }

        public override void Initialize()
        {
            OkDialogCommand = RegisterCommand(ExecuteOkDialogCommand, CanExecuteOkDialogCommand);
            CancelDialogCommand = RegisterCommand(ExecuteCancelDialogCommand, (sender, args) => args.CanExecute = true);
        }

        public override void InitializePage(object extraData)
        {
        }

        /// <summary>The errors of the current input, keyed by property name; empty when the input is valid.</summary>
        public virtual Dictionary<string, string> ValidateViewModel()
        {
            return new Dictionary<string, string>();
        }

        public virtual void CanExecuteOkDialogCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = !ValidateViewModel().Any();
        }

        public virtual void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            DialogResult = true;
        }

        public virtual void ExecuteCancelDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            DialogResult = false;
        }

        public string this[string columnName] => ValidateViewModel().TryGetValue(columnName, out var error) ? error : null;

        string IDataErrorInfo.Error => string.Join(Environment.NewLine, ValidateViewModel().Values);

        /// <summary>Re-queries the commands whenever the property changes.</summary>
        protected void AddPropertyChangedNotification<T>(Expression<Func<T>> property, params ICommand[] commands)
        {
            base.AddPropertyChangedNotification(ToObject(property), commands);
        }

        /// <summary>Notifies the dependent properties whenever the property changes.</summary>
        protected void AddPropertyChangedNotification<TProperty, TDependent>(Expression<Func<TProperty>> property, params Expression<Func<TDependent>>[] dependentProperties)
        {
            base.AddPropertyChangedNotification(ToObject(property), dependentProperties.Select(ToObject).ToArray());
        }

        private static Expression<Func<object>> ToObject<T>(Expression<Func<T>> property)
        {
            return System.Linq.Expressions.Expression.Lambda<Func<object>>(System.Linq.Expressions.Expression.Convert(property.Body, typeof(object)));
        }

        /// <summary>Like SetPropertyValue(property, value); <see cref="NotifyChangeType.Force"/> notifies an unchanged value too.</summary>
        protected bool SetPropertyValue<T>(Expression<Func<T>> property, T value, NotifyChangeType notifyChangeType)
        {
            var changed = SetPropertyValue(property, value);
            if (!changed && notifyChangeType == NotifyChangeType.Force)
            {
                OnPropertyChanged(property);
            }

            return changed;
        }

        /// <summary>
        /// Runs the service call; a thrown exception is logged, shown in <see cref="Error"/> and
        /// gives false. The channel is closed after success and aborted after a failure.
        /// </summary>
        protected bool SecuredWebCall(object service, Action call)
        {
            var channel = service as ICommunicationObject;
            try
            {
                call();
                channel?.Close();
                return true;
            }
            catch (Exception ex)
            {
                channel?.Abort();
                TechLogService.LogException(GetType(), ex);
                Error = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// True when the call succeeded and returned no fault. Otherwise <see cref="Error"/> shows
        /// the fault, <paramref name="retryCommand"/> becomes <see cref="RetryCommand"/>, and a
        /// licence fault sends the user to the matching licence page.
        /// </summary>
        /// <param name="authenticationChecked">The authentication the call was made with.</param>
        protected bool EvaluateFault(bool webServiceSuccess, TpFault fault, ICommand retryCommand = null, TpAuthentication authenticationChecked = null)
        {
            RetryCommand = retryCommand;
            if (!webServiceSuccess)
            {
                if (string.IsNullOrEmpty(Error))
                {
                    Error = CoreStrings.GenericServiceCallError;
                }

                return false;
            }

            if (fault == null)
            {
                Error = string.Empty;
                return true;
            }

            Error = fault.Message;
            TechLogService.LogError(GetType(), fault.ToString());
            if (fault is TpLicenseFault licenseFault)
            {
                switch (licenseFault.LicensingState)
                {
                    case LicensingState.TestLicenseExpired:
                        EventAggregator.PublishMessage(new NavigateToTrialLicenseExpired());
                        break;
                    case LicensingState.LicenseExpired:
                        EventAggregator.PublishMessage(new NavigateToLicenseExpired());
                        break;
                    default:
                        EventAggregator.PublishMessage(new NavigateToNoLicenseLeft());
                        break;
                }
            }

            return false;
        }

        public override void Dispose()
        {
            Dispose(true);
        }

        /// <param name="disposing">true when called through <see cref="Dispose()"/>.</param>
        public virtual void Dispose(bool disposing)
        {
            if (disposing && !IsDisposed)
            {
                base.Dispose();
            }
        }
    }
}
