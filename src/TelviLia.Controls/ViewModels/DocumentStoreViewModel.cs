/*
 * Prepares a document store page covering nine entity kinds. Navigation with a
 * NavigateToDocumentStore payload records its authentication and fetches the document types once
 * through the document service delegate. On success, one DocumentStoreEditorViewModel per kind is
 * initialized with that authentication, its SourceData kind and the shared type list. On a failed
 * fetch, EvaluateFault receives a command that repeats the whole load.
 */
using System;
using System.Collections.Generic;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.DocumentService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.CustomFields;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.MVVM.Commands;
using TellaLin.TelviLia.Controls.Controls.Documents;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    public class DocumentStoreViewModel : TpViewModelBase
    {
        #region Construction

        public DocumentStoreViewModel()
            : this(null)
        {
        }

        public DocumentStoreViewModel(Func<DocumentServiceDelegate> documentServiceFunc)
            : base()
        {
            // A null factory falls back to the IoC kernel. The factory is kept and called again on
            // every read of DocumentService.
            documentService = documentServiceFunc ?? (() => IoC.Kernel.Get<DocumentServiceDelegate>());
        }

        #endregion

        #region Properties

        /// <summary>
        /// The editors are created with the instance, are never replaced, and are filled by
        /// InitializePage below.
        /// </summary>
        public DocumentStoreEditorViewModel EmployeeDocumentStoreEditorViewModel { get; } = new DocumentStoreEditorViewModel();

        public DocumentStoreEditorViewModel ProjectDocumentStoreEditorViewModel { get; } = new DocumentStoreEditorViewModel();

        public DocumentStoreEditorViewModel TaskDocumentStoreEditorViewModel { get; } = new DocumentStoreEditorViewModel();

        public DocumentStoreEditorViewModel CustomerDocumentStoreEditorViewModel { get; } = new DocumentStoreEditorViewModel();

        public DocumentStoreEditorViewModel TimeEntryDocumentStoreEditorViewModel { get; } = new DocumentStoreEditorViewModel();

        public DocumentStoreEditorViewModel TeamDocumentStoreEditorViewModel { get; } = new DocumentStoreEditorViewModel();

        public DocumentStoreEditorViewModel DepartmentDocumentStoreEditorViewModel { get; } = new DocumentStoreEditorViewModel();

        public DocumentStoreEditorViewModel BranchDocumentStoreEditorViewModel { get; } = new DocumentStoreEditorViewModel();

        public DocumentStoreEditorViewModel MonthlySummaryDocumentStoreEditorViewModel { get; } = new DocumentStoreEditorViewModel();

        public DocumentServiceDelegate DocumentService { get { return documentService(); } }

        #endregion

        #region Fields

        #region Hidden fields

        private readonly Func<DocumentServiceDelegate> documentService;

        #endregion

        #endregion

        #region Methods

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            // For a payload of any other type, or null, nothing is loaded.
            var store = extraData as NavigateToDocumentStore;
            if (store != null)
            {
                // This must be set before LoadDocumentTypes, because the request and the fault
                // evaluation read the Authentication property. The editors get
                // store.Authentication directly.
                Authentication = store.Authentication;
                LoadDocumentTypes(
                    documentTypes =>
                    {
                        // The same list instance is passed to all nine editors, so a change one
                        // editor makes to it is seen by the others. SourceData.Work goes to the
                        // time entry editor.
                        EmployeeDocumentStoreEditorViewModel.InitializePage(
                            new NavigateToDocumentStoreEditor(store.Authentication, SourceData.Employee, documentTypes));
                        ProjectDocumentStoreEditorViewModel.InitializePage(
                            new NavigateToDocumentStoreEditor(store.Authentication, SourceData.Project, documentTypes));
                        TaskDocumentStoreEditorViewModel.InitializePage(
                            new NavigateToDocumentStoreEditor(store.Authentication, SourceData.Task, documentTypes));
                        CustomerDocumentStoreEditorViewModel.InitializePage(
                            new NavigateToDocumentStoreEditor(store.Authentication, SourceData.Customer, documentTypes));
                        TimeEntryDocumentStoreEditorViewModel.InitializePage(
                            new NavigateToDocumentStoreEditor(store.Authentication, SourceData.Work, documentTypes));
                        TeamDocumentStoreEditorViewModel.InitializePage(
                            new NavigateToDocumentStoreEditor(store.Authentication, SourceData.Team, documentTypes));
                        DepartmentDocumentStoreEditorViewModel.InitializePage(
                            new NavigateToDocumentStoreEditor(store.Authentication, SourceData.Department, documentTypes));
                        BranchDocumentStoreEditorViewModel.InitializePage(
                            new NavigateToDocumentStoreEditor(store.Authentication, SourceData.Branch, documentTypes));
                        MonthlySummaryDocumentStoreEditorViewModel.InitializePage(
                            new NavigateToDocumentStoreEditor(store.Authentication, SourceData.MonthlySummary, documentTypes));
                    });
            }
        }

        /// <summary>
        /// okAction receives the fetched types and runs only after EvaluateFault accepts the call;
        /// on failure it is not run.
        /// </summary>
        private void LoadDocumentTypes(Action<List<DocumentTypeDto>> okAction)
        {
            // Set before the request and cleared in the callback after the End call, whatever its
            // outcome.
            IsLoading = true;
            DocumentService(service => service.BeginGetDocumentTypes(
                    Authentication,
                    async =>
                        {
                            List<DocumentTypeDto> documentTypes = null;
                            TpFault fault = null;
                            // Inside SecuredWebCall, the End call fills documentTypes and the
                            // fault out-parameter.
                            var call = SecuredWebCall(
                                service, () => documentTypes = service.EndGetDocumentTypes(out fault, async));
                            IsLoading = false;
                            // The DynamicCommand calls LoadDocumentTypes again with the same
                            // okAction. Whatever EvaluateFault does with it therefore repeats the
                            // full request and, on success, the editor setup.
                            if (EvaluateFault(
                                call, fault, new DynamicCommand(x => LoadDocumentTypes(okAction)), Authentication))
                            {
                                okAction(documentTypes);
                            }
                        }));
        }

        #endregion
    }
}
