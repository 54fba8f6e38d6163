/*
 * Edits the list of work models. InitializePage fetches them with the Begin/End service pair and
 * publishes the result on the UI thread. The add command opens the create dialog with the current
 * selection and appends the model it returns. OK sends the whole list in one save call and closes
 * the dialog only after that call succeeds.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.WorkModelService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>Lists the work models; new ones are added through the work model dialog, OK saves all.</summary>
    public class EditWorkmodelViewModel : TpViewModelBase
    {
        public ObservableCollection<WorkModelDto> WorkModels { get => GetPropertyValue(() => WorkModels); set => SetPropertyValue(() => WorkModels, value); }

        public WorkModelDto SelectedWorkModel { get => GetPropertyValue(() => SelectedWorkModel); set => SetPropertyValue(() => SelectedWorkModel, value); }

        public ICommand AddWorkModelCommand { get; private set; }

        public override void Initialize()
        {
            base.Initialize();
            // Added models go only into the local list and reach the service when OK is pressed.
            // The command stays disabled until the load has filled WorkModels.
            AddWorkModelCommand = RegisterCommand((s, e) =>
            {
                var message = EventAggregator.PublishMessage(new NavigationEvents.NavigateToCreateWorkmodel(SelectedWorkModel));
                if (message.DialogResult)
                {
                    WorkModels.Add(message.GetNewWorkModelDto());
                }
            }, (s, e) => e.CanExecute = WorkModels != null);
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            Authentication = TpClientServiceLocator.Authentication;
            IsLoading = true;
            // The completion callback may run off the UI thread, which is why the collection is
            // assigned through Dispatch.
            IoC.Kernel.Get<WorkModelServiceDelegate>()(s => s.BeginGetWorkModels(Authentication, async =>
            {
                TpFault fault = null;
                List<WorkModelDto> models = null;
                var success = SecuredWebCall(s, () => models = s.EndGetWorkModels(out fault, async));
                // IsLoading is cleared before the result is evaluated, so the busy state also ends
                // when the call fails.
                IsLoading = false;
                if (EvaluateFault(success, fault, null, Authentication))
                {
                    Dispatch(() => WorkModels = models.ToObservableCollection());
                }
            }, null));
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            IsLoading = true;
            // ToList copies the list at the moment OK is pressed. Models added while the save is
            // running are not sent.
            IoC.Kernel.Get<WorkModelServiceDelegate>()(s => s.BeginSaveWorkModels(Authentication, WorkModels.ToList(), async =>
            {
                TpFault fault = null;
                var success = SecuredWebCall(s, () => fault = s.EndSaveWorkModels(async));
                IsLoading = false;
                if (EvaluateFault(success, fault, null, Authentication))
                {
                    // If the save fails, the dialog stays open with the list unchanged.
                    Dispatch(() => base.ExecuteOkDialogCommand(sender, eventArgs));
                }
            }, null));
        }
    }
}
