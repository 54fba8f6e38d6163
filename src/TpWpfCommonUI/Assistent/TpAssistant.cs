using System.Collections.ObjectModel;
using System.Windows.Input;
using TellaLin.MVVM.Commands;
using TellaLin.MVVM.EventAggregation;
using TellaLin.MVVM.Events;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Resources;
using TellaLin.Wpf.Extensions.Assistent;

namespace TellaLin.Wpf.Common.UI.Assistent
{
    /// <summary>A page of an assistant: it says whether the user may go on or back, and what going on does.</summary>
    public abstract class TpAssistantViewModel : TpViewModelBase, IAssistentModel
    {
        private ICommand lastFiredCommand;

        protected TpAssistantViewModel(IClientRegistry clientRegistry = null)
            : base(clientRegistry, null, null)
        {
        }

        public bool SuccessfullyFinished
        {
            get => GetPropertyValue(() => SuccessfullyFinished);
            set => SetPropertyValue(() => SuccessfullyFinished, value);
        }

        /// <summary>The entries of the page's menu.</summary>
        public ObservableCollection<MenuItemModel> MenuItems
        {
            get => GetPropertyValue(() => MenuItems);
            set => SetPropertyValue(() => MenuItems, value);
        }

        /// <summary>The index of the selected row of the page's list, bound to the list's SelectedIndex.</summary>
        public int SelectionIndex
        {
            get => GetPropertyValue(() => SelectionIndex);
            set => SetPropertyValue(() => SelectionIndex, value);
        }

        /// <summary>True when the page shows its entries as a grid rather than as the classical timeline booking.</summary>
        public bool IsGridLayout
        {
            get => GetPropertyValue(() => IsGridLayout);
            set => SetPropertyValue(() => IsGridLayout, value);
        }

        /// <summary>
        /// Records the command as the last one fired and gives true; when it already was, firing it
        /// again undoes it: the record is cleared and the result is false.
        /// </summary>
        protected bool SetLastFiredCommand(object sender, ICommand command)
        {
            var fired = lastFiredCommand != command;
            lastFiredCommand = fired ? command : null;
            return fired;
        }

        protected MenuItemModel CreateClassicalTimelineBookingMenu()
        {
            return new MenuItemModel(CoreStrings.ClassicalTimelineBooking, new DynamicCommand(x => IsGridLayout = false));
        }

        protected MenuItemModel CreateGridLayoutMenu()
        {
            return new MenuItemModel(CoreStrings.GridLayout, new DynamicCommand(x => IsGridLayout = true));
        }

        public abstract bool IsNextStepEnabled { get; }

        public abstract bool IsPreviousStepEnabled { get; }

        public abstract void NextStep();

        /// <summary>Hands this page to the assistant window (<see cref="NewAssistentModelEvent"/>).</summary>
        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            EventAggregator?.PublishMessage(new NewAssistentModelEvent(this));
        }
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

    /// <summary>An entry of a page's menu: its text and the command it runs.</summary>
    public class MenuItemModel
    {
        public MenuItemModel(string header, ICommand command)
        {
            Header = header;
            Command = command;
        }

        public string Header { get; }

        public ICommand Command { get; }
    }
}
