/*
 * Result step of an assistant: it shows the time entries that a marker change will affect, and
 * then applies that change. InitializePage reads the navigation data, narrows the filter to
 * working time, stores the flags to set and remove, and asynchronously loads the matching report
 * entries with colors. ApplyMarker first sets SetMarker on the loaded entries. Only after that
 * call succeeds does it remove DeleteMarker, and then it runs the caller's action. Services come
 * from factory delegates, using IoC unless the constructor is given its own.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core;
using TellaLin.Core.Services;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.TimeEntries;
using TellaLin.TelviLia.Controls.NavigationEvents.Marker;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.TelviLia.Controls.Utils;
using TellaLin.Wpf.Common.UI.Assistent;

namespace TellaLin.TelviLia.Controls.ViewModels.Marker
{
    public class ShowMarkerResultViewModel : TpAssistantViewModel
    {
        /// <summary>
        /// These are factories rather than instances, so the service is resolved again each time
        /// the TimeEntryService or ReportingService property is read.
        /// </summary>
        private readonly Func<TimeEntryServiceDelegate> timeEntryService;
        private readonly Func<ReportingServiceDelegate> reportingService;

        #region CTOR

        public ShowMarkerResultViewModel()
            : this(null, null)
        {
        }

        public ShowMarkerResultViewModel(
            Func<TimeEntryServiceDelegate> timeEntryServiceFunc = null,
            Func<ReportingServiceDelegate> reportingServiceFunc = null)
        {
            timeEntryService = timeEntryServiceFunc ?? (() => IoC.Kernel.Get<TimeEntryServiceDelegate>());
            reportingService = reportingServiceFunc ?? (() => IoC.Kernel.Get<ReportingServiceDelegate>());
        }

        #endregion

        public TimeEntryServiceDelegate TimeEntryService => timeEntryService();
        public ReportingServiceDelegate ReportingService => reportingService();

        #region Navigation

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);

            var navigationData = extraData as NavigateToShowMarkerResultPage;
            if (navigationData != null)
            {
                Authentication = navigationData.Authentication;
                TimeEntryFilter = navigationData.TimeEntryFilter.BinaryClone<TimeEntrySearchDto>();
                // The filter flags are overwritten so the report query asks for working time only,
                // with weekends, missing days, public holidays and weekdays switched off.
                TimeEntryFilter.ShowWeekends = false;
                TimeEntryFilter.ShowMissingdays = false;
                TimeEntryFilter.ShowPublicHolidays = false;
                TimeEntryFilter.ShowWeekdays = false;
                TimeEntryFilter.ShowWorkingTime = true;
                DeleteMarker = navigationData.DeleteMarker;
                SetMarker = navigationData.SetMarker;
                // The two display strings are derived from the marker flags, so their change is
                // announced after both flags have been assigned.
                OnPropertyChanged(() => DeleteMarkerFor, true);
                OnPropertyChanged(() => SetMarkerFor, true);
                IsLoading = true;
                // If the navigation data is not of this type, nothing is loaded. In the callback,
                // IsLoading is cleared whatever the outcome, and only a successful result fills
                // TimeEntries with color-enhanced entries and sets SuccessfullyFinished.
                ReportingService(report => report.BeginGetReportTimeEntriesUserBased(
                    Authentication,
                    TimeEntryFilter,
                    async =>
                    {
                        List<ReportTimeEntryDto> timeEntries = null;
                        TpFault fault = null;

                        var success = SecuredWebCall(report, () => timeEntries = report.EndGetReportTimeEntriesUserBased(out fault, async));
                        IsLoading = false;
                        if (EvaluateFault(success, fault, null, Authentication))
                        {
                            TimeEntries = TimeEntryColorEncoding.EnhanceWithColors(timeEntries).ToObservableCollection();
                            SuccessfullyFinished = true;
                        }
                    },
                    null));
            }
        }

        public TimeEntrySearchDto TimeEntryFilter { get; private set; }


        /// <summary>
        /// This is the last page: Next is disabled and NextStep does nothing, so the user can only
        /// go back.
        /// </summary>
        public override bool IsNextStepEnabled => false;

        public override bool IsPreviousStepEnabled => true;

        public override void NextStep()
        {
            
        }


        public ObservableCollection<ReportTimeEntryDto> TimeEntries
        {
            get { return GetPropertyValue(() => TimeEntries); }
            set { SetPropertyValue(() => TimeEntries, value); }
        }

        #endregion


        #region Actions

        /// <summary>
        /// Runs two chained service calls over the ids of the currently loaded TimeEntries, so the
        /// entries must already be loaded. The local function is declared first but runs only from
        /// the mark callback after that call succeeds. A failure in either call stops the chain,
        /// and afterAction is then not invoked.
        /// </summary>
        public void ApplyMarker(Action afterAction)
        {
            void action()
            {
                IsLoading = true;
                TimeEntryService(service => service.BeginUnmarkTimeEntries(
                    Authentication,
                    TimeEntries.Select(t => t.Id).ToList(),
                    DeleteMarker,
                    async =>
                    {
                        TpFault fault = null;
                        // Unlike the report call, this end method returns the fault directly
                        // instead of through an out parameter.
                        var success = SecuredWebCall(service, () => fault = service.EndUnmarkTimeEntries(async));
                        IsLoading = false;
                        if (EvaluateFault(success, fault, OkDialogCommand, Authentication))
                        {
                            afterAction();
                        }
                    },
                    null));

            }
            // Marking starts here. Unmarking follows only from the callback below.
            IsLoading = true;
            TimeEntryService(service => service.BeginMarkTimeEntries(
                Authentication,
                TimeEntries.Select(t => t.Id).ToList(),
                SetMarker,
                async =>
                {
                    TpFault fault = null;
                    var success = SecuredWebCall(service, () => fault = service.EndMarkTimeEntries(async));
                    IsLoading = false;
                    if (EvaluateFault(success, fault, OkDialogCommand, Authentication))
                    {
                        action();
                    }
                },
                null));
        }

       



        #endregion




        /// <summary>
        /// Builds a comma-separated list of labels from the set flags, always in the order Paid,
        /// NotInvoiced, Important, OnSite. For example, Payed | OnSite gives the Paid and OnSite
        /// labels joined by ", ", and no flags gives an empty string.
        /// </summary>
        public string SetMarkerFor
        {
            get
            {
                var result = new List<string>();
                if ((SetMarker & TimeEntryMarkAs.Payed) == TimeEntryMarkAs.Payed)
                {
                    result.Add(ChangeMarkerView.Paid);
                }
                if ((SetMarker & TimeEntryMarkAs.Unbilled) == TimeEntryMarkAs.Unbilled)
                {
                    result.Add(ChangeMarkerView.NotInvoiced);
                }
                if ((SetMarker & TimeEntryMarkAs.Important) == TimeEntryMarkAs.Important)
                {
                    result.Add(ChangeMarkerView.Important);
                }
                if ((SetMarker & TimeEntryMarkAs.OnSite) == TimeEntryMarkAs.OnSite)
                {
                    result.Add(ChangeMarkerView.OnSite);
                }
                return string.Join(", ", result);

            }
        }

        /// <summary>
        /// Uses the same flag-to-label mapping and order as SetMarkerFor, applied to the flags
        /// being removed.
        /// </summary>
        public string DeleteMarkerFor
        {
            get
            {
                var result = new List<string>();
                if ((DeleteMarker & TimeEntryMarkAs.Payed) == TimeEntryMarkAs.Payed)
                {
                    result.Add(ChangeMarkerView.Paid);
                }
                if ((DeleteMarker & TimeEntryMarkAs.Unbilled) == TimeEntryMarkAs.Unbilled)
                {
                    result.Add(ChangeMarkerView.NotInvoiced);
                }
                if ((DeleteMarker & TimeEntryMarkAs.Important) == TimeEntryMarkAs.Important)
                {
                    result.Add(ChangeMarkerView.Important);
                }
                if ((DeleteMarker & TimeEntryMarkAs.OnSite) == TimeEntryMarkAs.OnSite)
                {
                    result.Add(ChangeMarkerView.OnSite);
                }
                return string.Join(", ", result);
            }
        }

        /// <summary>
        /// Assigned only in InitializePage from the navigation data, and used by ApplyMarker and
        /// the display strings.
        /// </summary>
        public TimeEntryMarkAs DeleteMarker { get; private set; }

        public TimeEntryMarkAs SetMarker { get; private set; }
    }
}
