/*
 * A view model for an admin dialog that sets global core times. InitializePage takes the
 * Authentication from NavigateToAdminSetCoreTimes navigation data, and the nullable begin and end
 * times are bound through the base class property helpers. On OK it asks a Yes/No/Cancel question
 * and, on Yes, sends both times as a CoreTimeDto through the work model service delegate with a
 * Begin/End asynchronous call. The base OK handler runs only after the callback's fault check
 * passes, so Authentication should be set by InitializePage first.
 */
#region using

using System;
using System.Windows;
using System.Windows.Input;
using PrilaVia.Utils.IoC;
using Ninject;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.WorkModelService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.WorkModelService;
using TellaLin.Module.Infrastructure.Core;

using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Events;

using PrilaVia.Utils.Logging;
using TellaLin.MVVM.EventAggregation;

#endregion

namespace TellaLin.TelviLia.Controls.ViewModels
{
    public class AdminSetCoreTimesViewModel : TpViewModelBase
    {
        /// <summary>
        /// The factory is called on every read of WorkModelService, so the delegate is resolved per
        /// use rather than once at construction.
        /// </summary>
        private readonly Func<WorkModelServiceDelegate> workModelService;


        /// <summary>
        /// Passing null makes the other constructor fall back to resolving the delegate from the
        /// IoC kernel.
        /// </summary>
        public AdminSetCoreTimesViewModel() : this(null)
        {
        }

        public AdminSetCoreTimesViewModel(Func<WorkModelServiceDelegate> workModelServiceFunc)
            : base(null, null, null)
        {
            workModelService = workModelServiceFunc ?? (() => IoC.Kernel.Get<WorkModelServiceDelegate>());
        }

        public WorkModelServiceDelegate WorkModelService
        {
            get
            {
                return workModelService();
            }
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            // Null or any other extraData type leaves Authentication unchanged.
            var authentication = extraData as NavigateToAdminSetCoreTimes;
            if (authentication != null)
            {
                Authentication = authentication.Authentication;
            }
        }

        #region Properties

        public DateTime? BeginOfCoreTime
        {
            get { return GetPropertyValue(() => BeginOfCoreTime); }
            set { SetPropertyValue(() => BeginOfCoreTime, value); }
        }

        public DateTime? EndOfCoreTime
        {
            get { return GetPropertyValue(() => EndOfCoreTime); }
            set { SetPropertyValue(() => EndOfCoreTime, value); }
        }

        #endregion

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Published before the question so pending edits in bound fields reach BeginOfCoreTime
            // and EndOfCoreTime before the DTO is built.
            EventAggregator.PublishMessage(new TpForceBindingUpdateEvent());

            var setCoreTimes = EventAggregator.PublishMessage(new MessageBoxEvent(UserProfileView.AdminSetCoreTimesQuestion, UserProfileView.AdminSetCoreTimesTitle, MessageBoxButton.YesNoCancel,
                                                                     MessageBoxImage.Question));
            // No and Cancel both leave the dialog open without calling the service.
            if (setCoreTimes.MessageBoxResult == MessageBoxResult.Yes)
            {
                // Cleared inside the completion callback whether or not the call succeeds.
                IsLoading = true;
                var coreTimeDto = new CoreTimeDto
                {
                    BeginOfCoreTime = BeginOfCoreTime,
                    EndOfCoreTime = EndOfCoreTime
                };
                this.WorkModelService((workModelService) =>
                    {
                        workModelService.BeginSetGlobalCoreTimes(Authentication, coreTimeDto, async =>
                            {
                                TpFault fault = null;
                                // The End call runs inside SecuredWebCall, and both its success
                                // flag and the returned fault are passed to EvaluateFault.
                                var successCall = SecuredWebCall(workModelService, () =>
                                    {
                                        fault = workModelService.EndSetGlobalCoreTimes(async);
                                    });
                                IsLoading = false;
                                // Only a true result from EvaluateFault lets the base OK handler
                                // run, so a failed save keeps the dialog as it is.
                                if (EvaluateFault(successCall, fault, OkDialogCommand, Authentication))
                                {
                                    base.ExecuteOkDialogCommand(sender, eventArgs);
                                }
                            }, null);
                    }, ClientSetting.WorkModelService, false);
            }
        }
    }
}
