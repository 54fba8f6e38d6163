#region

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using PrilaVia.Utils;
using TellaLin.Core.Services.CustomFieldService.Dto;
using TellaLin.Enums.CustomFields;
using TellaLin.MVVM.EventAggregation;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.Wpf.Extensions.Resources;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Events;

#endregion

namespace TellaLin.TelviLia.Controls.CustomFieldsEditor
{
    public class CustomFieldsEditorViewModel : TpViewModelBase
    {
        public CustomFieldsEditorViewModel()
            : base()
        {
            // Commands are registered in the constructor so they exist before any binding reads
            // them.
            Initialize();
        }
        #region IViewModel

        public sealed override void Initialize()
        {
            AddCustomFieldCommand = RegisterCommand(ExecuteAddCustomFieldCommand, CanExecuteAddCustomFieldCommand);
            EditCustomFieldCommand = RegisterCommand(ExecuteEditCustomFieldCommand, CanExecuteEditCustomFieldCommand);
            RemoveCustomFieldCommand = RegisterCommand(ExecuteRemoveCustomFieldCommand, CanExecuteRemoveCustomFieldCommand);
            // Starts empty, so the CanExecute checks never see a null selection before the view
            // binds it.
            SelectedCustomFields = new ObservableCollection<CustomFieldDto>();
            // Changes to SelectedCustomFields re-query Edit and Remove, whose enabled state
            // depends on the selection count.
            AddPropertyChangedNotification(() => SelectedCustomFields, EditCustomFieldCommand, RemoveCustomFieldCommand);
        }

        #endregion

        /// <summary>
        /// Initialize the page.
        /// </summary>
        /// <param name="extraData">The extra data.</param>
        public override void InitializePage(object extraData)
        {
            // Any other extraData is ignored, leaving RelatedTo and CustomFields unchanged.
            if (extraData is NavigateToCustomFieldsEditor editor)
            {
                RelatedTo = editor.RelatedTo;
                // Copied into a new collection, so adds and removals here do not touch the list
                // held by the navigation message. CustomFields stays null until this runs with
                // that message, and the commands that use it fail before then.
                CustomFields = editor.CustomFields.ToObservableCollection();
            }
        }
        #region Properties

        /// <summary>
        /// Gets the create.
        /// </summary>
        /// <value>
        /// The create.
        /// </value>
        public static CustomFieldsEditorViewModel Create => new CustomFieldsEditorViewModel();

        /// <summary>
        /// Gets the custom field collection.
        /// </summary>
        /// <value>
        /// The custom field collection.
        /// </value>
        public ObservableCollection<CustomFieldDto> CustomFields
        {
            get => GetPropertyValue<ObservableCollection<CustomFieldDto>>(() => CustomFields);
            set => SetPropertyValue(() => CustomFields, value);
        }

        /// <summary>
        /// Gets or sets the selected custom fields.
        /// </summary>
        /// <value>
        /// The selected custom fields.
        /// </value>
        public ObservableCollection<CustomFieldDto> SelectedCustomFields
        {
            get => GetPropertyValue<ObservableCollection<CustomFieldDto>>(() => SelectedCustomFields);
            set => SetPropertyValue(() => SelectedCustomFields, value);
        }
        #endregion

        #region AddCustomField

        /// <summary>
        /// Gets the add custom field command.
        /// </summary>
        /// <value>
        /// The add custom field command.
        /// </value>
        public ICommand AddCustomFieldCommand
        {
            get => GetPropertyValue<ICommand>(() => AddCustomFieldCommand);
            set => SetPropertyValue(() => AddCustomFieldCommand, value);
        }

        /// <summary>
        /// Determines whether this instance [can execute add user defined field command] the specified sender.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="CanExecuteRoutedEventArgs"/> instance containing the event data.</param>
        public void CanExecuteAddCustomFieldCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = true;
        }

        /// <summary>
        /// Executes the add user user defined field command.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="ExecutedRoutedEventArgs"/> instance containing the event data.</param>
        public void ExecuteAddCustomFieldCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Guid.Empty marks the new field as not yet stored; removal relies on this to drop it
            // outright instead of flagging it.
            NavigateToEditCustomField editCustomField = EventAggregator.PublishMessage(new NavigateToEditCustomField(new CustomFieldDto() { RelatedTo = RelatedTo, Id = System.Guid.Empty }));

            // Fields are added only when the dialog is confirmed; a cancelled dialog leaves the
            // list untouched.
            if (editCustomField.DialogResult)
            {
                CustomFields.Add(editCustomField.CustomField);
                // Validation is published after every change so a duplicate property name is
                // reported right away.
                EventAggregator.PublishMessage(new ValidateCustomFields());
            }
        }
        #endregion

        #region EditCustomField

        /// <summary>
        /// Gets the edit custom field command.
        /// </summary>
        /// <value>
        /// The edit custom field command.
        /// </value>
        public ICommand EditCustomFieldCommand
        {
            get => GetPropertyValue<ICommand>(() => EditCustomFieldCommand);
            set => SetPropertyValue(() => EditCustomFieldCommand, value);
        }

        /// <summary>
        /// Determines whether this instance [can execute edit custom field command] the specified sender.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="CanExecuteRoutedEventArgs"/> instance containing the event data.</param>
        public void CanExecuteEditCustomFieldCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = SelectedCustomFields.Count == 1;
        }

        /// <summary>
        /// Executes the edit custom field command.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="ExecutedRoutedEventArgs"/> instance containing the event data.</param>
        public void ExecuteEditCustomFieldCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Edit is enabled only with exactly one selection, so First always finds an item here.
            // The cast yields null if the handler returns another type, and reading DialogResult
            // then throws.
            NavigateToEditCustomField editCustomField = EventAggregator.PublishMessage(new NavigateToEditCustomField(SelectedCustomFields.First())) as NavigateToEditCustomField;

            if (editCustomField.DialogResult)
            {
                //Forcing the GridControl to be updated.
                var temp = CustomFields;
                // The edit dialog changes the selected DTO in place, so the list instance itself
                // never changes; assigning a new collection with the same items raises the
                // property change and makes the grid re-read the rows.
                CustomFields = new ObservableCollection<CustomFieldDto>(temp);

                EventAggregator.PublishMessage(new ValidateCustomFields());
            }

        }
        #endregion

        #region RemoveCustomField

        /// <summary>
        /// Gets the remove user defined field command.
        /// </summary>
        /// <value>
        /// The remove user defined field command.
        /// </value>
        public ICommand RemoveCustomFieldCommand
        {
            get => GetPropertyValue<ICommand>(() => RemoveCustomFieldCommand);
            set => SetPropertyValue(() => RemoveCustomFieldCommand, value);
        }

        /// <summary>
        /// Determines whether this instance [can execute remove user defined field command] the specified sender.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="CanExecuteRoutedEventArgs"/> instance containing the event data.</param>
        public void CanExecuteRemoveCustomFieldCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Can't execute command if nothing is selected.
            eventArgs.CanExecute = SelectedCustomFields.Any();
        }


        /// <summary>
        /// Executes the remove user defined field command.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="ExecutedRoutedEventArgs"/> instance containing the event data.</param>
        public void ExecuteRemoveCustomFieldCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Show message box to tell that the selected fields will be deleted.
            if (EventAggregator.PublishMessage(new MessageBoxEvent(CustomFieldsView.DeleteSelectedFields, Wpf.Common.UI.Resources.CoreStrings.SecurityQuestion, MessageBoxButton.YesNoCancel, MessageBoxImage.Question)).MessageBoxResult == MessageBoxResult.Yes)
            {
                // The flag is set before the filter below, so every selected field ends up marked,
                // including the unsaved ones that are then dropped from the list.
                foreach (CustomFieldDto customField in SelectedCustomFields)
                    customField.IsDeleted = true;

                // Only fields still marking Id as Guid.Empty (added in this session and never
                // saved) leave the list; saved fields stay, flagged IsDeleted, so the deletion can
                // be carried out later. The collection is replaced rather than edited in place,
                // which also raises the property change for bindings.
                CustomFields = CustomFields.Except(SelectedCustomFields.Where(f => f.Id == System.Guid.Empty)).ToObservableCollection();
                EventAggregator.PublishMessage(new ValidateCustomFields());
            }
        }
        #endregion


        #region RelatedTo

        /// <summary>
        /// Gets or sets the type of the calling source.
        /// </summary>
        /// <value>
        /// The type of the calling source.
        /// </value>
        public SourceData RelatedTo
        {
            get => GetPropertyValue<SourceData>(() => RelatedTo);
            set => SetPropertyValue(() => RelatedTo, value);
        }

        #endregion

        /// <summary>
        /// Validates the view model and reports duplicate property names of the custom fields.
        /// </summary>
        public override Dictionary<string, string> ValidateViewModel()
        {
            // Duplicate-name errors are merged into the base results rather than replacing them.
            Dictionary<string, string> validate = base.ValidateViewModel();

            // Names are grouped lower-cased, so "Total" and "total" count as a clash. Only the
            // first clashing group is reported; with "A", "a", "B", "b" just one of them appears
            // in the message. A null PropertyName throws here.
            IGrouping<string, CustomFieldDto> duplicates = CustomFields.GroupBy(cf => cf.PropertyName.ToLower()).FirstOrDefault(cf => cf.Count() > 1);

            // Dictionary.Add throws if the base validation already holds an entry under the
            // CustomFields key.
            if (duplicates != null)
                validate.Add(nameof(CustomFields), string.Format(CustomFieldsView.DuplicatePropertyNames, duplicates.Key));

            return validate;
        }
    }
}
