/*
 * Manages the custom field definitions of nine entity kinds on one dialog page. Navigation with a
 * NavigateToCustomFields payload stores its authentication and loads every definition through the
 * service delegate. The result is split by RelatedTo and handed to one CustomFieldsEditorViewModel
 * per kind. A ValidateCustomFields message checks all editors' fields together for property names
 * that clash regardless of case. The OK command saves that same union and only then runs the base
 * OK handling.
 */
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using TellaLin.Core.Services;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.CustomFieldService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.CustomFields;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.MVVM.Commands;
using TellaLin.MVVM.EventAggregation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using TellaLin.TelviLia.Controls.CustomFieldsEditor;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>
    /// The nine editor view models are created with the instance and are never replaced, so
    /// bindings to them stay valid across reloads.
    /// </summary>
    public class CustomFieldsViewModel 
        : TpViewModelBase, IHandleMessage<ValidateCustomFields>
    {   
        #region Construction

        public CustomFieldsViewModel()
            : this(null)
        {
            
        }

        public CustomFieldsViewModel(Func<CustomFieldServiceDelegate> customFieldService)
            : base()
        {
            // A null factory falls back to resolving the delegate from the IoC kernel. The factory
            // is stored rather than called, so the kernel is asked again on each read of
            // CustomFieldService instead of once at construction.
            customFieldServiceFunc = customFieldService ?? (() => IoC.Kernel.Get<CustomFieldServiceDelegate>());
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            // For a payload of any other type, or null, no fields are loaded.
            var navigationData = extraData as NavigateToCustomFields;
            if (navigationData != null)
            {
                // This must be set before loading, because the service request and the fault
                // evaluation both read the Authentication property.
                Authentication = navigationData.Authentication;
                // The callback is empty because nothing beyond the editor setup is needed after a
                // successful load.
                LoadCustomFields(() => {});
            }
        }

        #endregion

        #region Properties

        protected CustomFieldServiceDelegate CustomFieldService { get { return customFieldServiceFunc(); } }

        #endregion

        #region Fields

        #region Visible props

        /// <summary>
        /// Each editor receives only the definitions whose RelatedTo matches its kind. Handle and
        /// the OK command read the editors' CustomFields back as the editable state.
        /// </summary>
        public CustomFieldsEditorViewModel EmployeeFieldsEditorViewModel { get; } = new CustomFieldsEditorViewModel();

        public CustomFieldsEditorViewModel ProjectFieldsEditorViewModel { get; } = new CustomFieldsEditorViewModel();

        public CustomFieldsEditorViewModel TaskFieldsEditorViewModel { get; } = new CustomFieldsEditorViewModel();

        public CustomFieldsEditorViewModel CustomerFieldsEditorViewModel { get; } = new CustomFieldsEditorViewModel();

        public CustomFieldsEditorViewModel TimeEntryFieldsEditorViewModel { get; } = new CustomFieldsEditorViewModel();

        public CustomFieldsEditorViewModel TeamFieldsEditorViewModel { get; } = new CustomFieldsEditorViewModel();

        public CustomFieldsEditorViewModel DepartmentFieldsEditorViewModel { get; } = new CustomFieldsEditorViewModel();

        public CustomFieldsEditorViewModel BranchFieldsEditorViewModel { get; } = new CustomFieldsEditorViewModel();

        public CustomFieldsEditorViewModel MonthlySummaryFieldsEditorViewModel { get; } = new CustomFieldsEditorViewModel();

        /// <summary>
        /// Holds the full list from the last successful load. It stays null until then and is
        /// replaced on every reload; saving reads the editors, not this list.
        /// </summary>
        public ObservableCollection<CustomFieldDto> CustomFields { get; private set; }

        #endregion

        #region Hidden fields

        private readonly Func<CustomFieldServiceDelegate> customFieldServiceFunc;

        #endregion
        
        #endregion

        #region Methods

        private void LoadCustomFields(Action onOkAction)
        {
            // Set before the request and cleared in the callback after the End call has run,
            // whether or not that call succeeded.
            IsLoading = true;

            // Definitions for SourceData.All are requested in one call; the completion callback
            // gets the async result that the matching End call needs.
            CustomFieldService(
                service => service.BeginLoadCustomFieldDefinitions(
                    Authentication,
                    SourceData.All,
                    async =>
                    {
                        TpFault fault = null;
                        List<CustomFieldDto> customFields = null;
                        // SecuredWebCall wraps the End call, which fills customFields and the
                        // fault out-parameter. Both the call result and the fault then go to
                        // EvaluateFault.
                        var call = SecuredWebCall(
                            service, () => customFields = service.EndLoadCustomFieldDefinitions(out fault, async));
                        IsLoading = false;

                        // The editors are refreshed and onOkAction runs only when EvaluateFault
                        // accepts the call and a list came back; otherwise the editors keep their
                        // previous contents.
                        if (EvaluateFault(call, fault, null, Authentication) && customFields != null)
                        {
                            CustomFields = customFields.ToObservableCollection();
                            // Each Where query is deferred over CustomFields. SourceData.Work
                            // feeds the time entry editor, and a definition whose RelatedTo is
                            // none of these nine kinds reaches no editor.
                            EmployeeFieldsEditorViewModel.InitializePage(
                                new NavigateToCustomFieldsEditor(SourceData.Employee,
                                    CustomFields.Where(cf => cf.RelatedTo == SourceData.Employee)));
                            ProjectFieldsEditorViewModel.InitializePage(
                                new NavigateToCustomFieldsEditor(SourceData.Project,
                                    CustomFields.Where(cf => cf.RelatedTo == SourceData.Project)));
                            TaskFieldsEditorViewModel.InitializePage(
                                new NavigateToCustomFieldsEditor(SourceData.Task,
                                    CustomFields.Where(cf => cf.RelatedTo == SourceData.Task)));
                            CustomerFieldsEditorViewModel.InitializePage(
                                new NavigateToCustomFieldsEditor(SourceData.Customer,
                                    CustomFields.Where(cf => cf.RelatedTo == SourceData.Customer)));
                            TimeEntryFieldsEditorViewModel.InitializePage(
                                new NavigateToCustomFieldsEditor(SourceData.Work,
                                    CustomFields.Where(cf => cf.RelatedTo == SourceData.Work)));
                            TeamFieldsEditorViewModel.InitializePage(
                                new NavigateToCustomFieldsEditor(SourceData.Team,
                                    CustomFields.Where(cf => cf.RelatedTo == SourceData.Team)));
                            DepartmentFieldsEditorViewModel.InitializePage(
                                new NavigateToCustomFieldsEditor(SourceData.Department,
                                    CustomFields.Where(cf => cf.RelatedTo == SourceData.Department)));
                            BranchFieldsEditorViewModel.InitializePage(
                                new NavigateToCustomFieldsEditor(SourceData.Branch,
                                    CustomFields.Where(cf => cf.RelatedTo == SourceData.Branch)));
                            MonthlySummaryFieldsEditorViewModel.InitializePage(
                                new NavigateToCustomFieldsEditor(SourceData.MonthlySummary,
                                    CustomFields.Where(cf => cf.RelatedTo == SourceData.MonthlySummary)));
                            onOkAction?.Invoke();
                        }
                    }));
        }

        /// <summary>
        /// Names are lower-cased before grouping, across all kinds at once. So "Cost" on an
        /// employee field and "cost" on a project field form one group of two, and Error becomes
        /// DuplicatePropertyNames formatted with "cost". Only the first clashing group is reported;
        /// with no clash, Error is set to an empty string.
        /// </summary>
        public void Handle(ValidateCustomFields message)
        {
            var duplicateField = GetCustomFieldDefinitions()
                .GroupBy(cf => cf.PropertyName.ToLower())
                .FirstOrDefault(cf => cf.Count() > 1);
            Error = duplicateField != null ? string.Format(CustomFieldsView.DuplicatePropertyNames, duplicateField.Key) : string.Empty;
        }

        private IEnumerable<CustomFieldDto> GetCustomFieldDefinitions()
        {
            // The editor order here fixes the order of the flattened result, and so which
            // duplicate group is found first. SelectMany is deferred, so each enumeration reads
            // the editors' current CustomFields.
            return new []
            {
                EmployeeFieldsEditorViewModel,
                ProjectFieldsEditorViewModel,
                TaskFieldsEditorViewModel,
                CustomerFieldsEditorViewModel,
                TimeEntryFieldsEditorViewModel,
                TeamFieldsEditorViewModel,
                DepartmentFieldsEditorViewModel,
                BranchFieldsEditorViewModel,
                MonthlySummaryFieldsEditorViewModel,
            }
            .SelectMany(vm => vm.CustomFields);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Saves the union of every editor's definitions in one request tagged SourceData.All.
        /// </summary>
        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            var customFields = GetCustomFieldDefinitions();
            IsLoading = true;
            // ToList materialises the deferred query when the save request's arguments are built.
            CustomFieldService(
                service => service.BeginSaveCustomFieldDefinitions(
                    Authentication,
                    SourceData.All,
                    customFields.ToList(),
                    async =>
                    {
                        TpFault fault = null;
                        // Unlike the load, this End call returns the fault directly instead of
                        // through an out parameter.
                        var call = SecuredWebCall(
                            service,
                            () => fault = service.EndSaveCustomFieldDefinitions(async)
                            );
                        IsLoading = false;
                        // The base OK handling runs only after EvaluateFault accepts the save; on
                        // failure it is skipped.
                        if (EvaluateFault(call, fault, null, Authentication))
                        {
                            base.ExecuteOkDialogCommand(sender, eventArgs);
                        }
                    }));
        }

        #endregion
    }
}
