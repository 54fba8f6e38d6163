using System.Windows.Input;
using TellaLin.MVVM.EventAggregation;
using TellaLin.MVVM.Events;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Extensions.Assistent;

namespace TellaLin.Wpf.Common.UI.Assistent
{
    /// <summary>A page of an assistant: it says whether the user may go on or back, and what going on does.</summary>
    public abstract class TpAssistantViewModel : TpViewModelBase, IAssistentModel
    {
        protected TpAssistantViewModel(IClientRegistry clientRegistry = null)
            : base(clientRegistry, null, null)
        {
        }

        public bool SuccessfullyFinished
        {
            get => GetPropertyValue(() => SuccessfullyFinished);
            set => SetPropertyValue(() => SuccessfullyFinished, value);
        }

        public abstract bool IsNextStepEnabled { get; }

        public abstract bool IsPreviousStepEnabled { get; }

        public abstract void NextStep();
    }

    /// <summary>
    /// The window of an assistant: it follows the page shown (<see cref="NewAssistentModelEvent"/>)
    /// and moves on through it on <see cref="NavigateToNextPageEvent"/> or the next command.
    /// </summary>
    public abstract class TpAssistantMainWindowViewModel : TpViewModelBase,
        IHandleMessage<NewAssistentModelEvent>, IHandleMessage<NavigateToNextPageEvent>
    {
        protected TpAssistantMainWindowViewModel(IClientRegistry clientRegistry = null)
            : base(clientRegistry, null, null)
        {
        }

        public IAssistentModel AssistentModel
        {
            get => GetPropertyValue(() => AssistentModel);
            set => SetPropertyValue(() => AssistentModel, value);
        }

        /// <summary>True while the first page of the assistant is shown.</summary>
        public bool IsInOverview
        {
            get => GetPropertyValue(() => IsInOverview);
            set => SetPropertyValue(() => IsInOverview, value);
        }

        public ICommand NextStepCommand
        {
            get => GetPropertyValue(() => NextStepCommand);
            set => SetPropertyValue(() => NextStepCommand, value);
        }

        public ICommand PreviousStepCommand
        {
            get => GetPropertyValue(() => PreviousStepCommand);
            set => SetPropertyValue(() => PreviousStepCommand, value);
        }

        public override void Initialize()
        {
            base.Initialize();
            NextStepCommand = RegisterCommand((s, e) => AssistentModel?.NextStep(), (s, e) => e.CanExecute = AssistentModel?.IsNextStepEnabled == true);
            PreviousStepCommand = RegisterCommand((s, e) => EventAggregator.PublishMessage(new GoBackNavigationRequest()), (s, e) => e.CanExecute = AssistentModel?.IsPreviousStepEnabled == true);
        }

        public virtual void Handle(NewAssistentModelEvent message)
        {
            AssistentModel = message.AssistentModel;
            CommandManager.InvalidateRequerySuggested();
        }

        public void Handle(NavigateToNextPageEvent message)
        {
            AssistentModel?.NextStep();
        }
    }
}
