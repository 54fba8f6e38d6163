/*
 * A client options view model that, when the server is the TellaLin Ten version, loads and saves
 * logging settings through its own settings service instead of the base class path. Initialize
 * builds the pick lists for transponder ID lengths and grace times. LoadLoggingSettings fetches a
 * settings DTO asynchronously, maps each value onto the matching list entry and keeps the DTO in
 * datafoxSettings. SaveLoggingSettings writes the current selections back into that same DTO and
 * sends it, so fields this screen does not edit keep their loaded values. Both paths set IsLoading
 * before the call and clear it in the completion callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils.IoC;
using Ninject;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Datafox.Entities;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.MVVM.EventAggregation;
using TellaLin.TelviLia.Controls.DataFoxService;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Entities;
using TellaLin.Wpf.Common.UI.Resources;
using TellaLin.Wpf.Common.UI.ViewModels;
using PrilaVia.Utils.Logging;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    public class ClientOptionsWithDatafoxViewModel : ClientOptionsViewModel
    {
        /// <summary>
        /// Passes null for every dependency; for the settings service, the constructor below then
        /// falls back to resolving the delegate from the container.
        /// </summary>
        public ClientOptionsWithDatafoxViewModel()
            : this(null, null, null, null, null, null, null, null, null)
        {
        }

        /// <summary>
        /// Factory rather than an instance: it is invoked on every read of DatafoxService, so the
        /// fallback resolves a fresh delegate each time.
        /// </summary>
        private readonly Func<Core.DatafoxServiceDelegate> datafoxService;

        /// <summary>
        /// Holds the most recently loaded settings. A save mutates and resends this object, so if
        /// no load has succeeded, only the fields set during the save differ from a default DTO.
        /// </summary>
        private DatafoxSettingsDto datafoxSettings = new DatafoxSettingsDto();

        public ClientOptionsWithDatafoxViewModel(Func<ProjectServiceDelegate> projectServiceFunc, Func<CommonTaskServiceDelegate> commonTaskServiceFunc, Func<TimeEntryLoggingServiceDelegate> loggingServiceFunc, Func<AuthenticationServiceDelegate> authenticationServiceFunc,
                                                 Func<ConfigurationServiceDelegate> configurationServiceFunc, Func<Core.DatafoxServiceDelegate> datafoxServiceFunc, IClientRegistry clientRegistry, ITechLogService techLogService, IEventAggregator eventAggregator)
            : base(projectServiceFunc, commonTaskServiceFunc, loggingServiceFunc, authenticationServiceFunc, configurationServiceFunc, clientRegistry, techLogService, eventAggregator)
        {
            // The lambda defers the container lookup until the service is first used, not when the
            // object is constructed.
            datafoxService = datafoxServiceFunc ?? (() => IoC.Kernel.Get<Core.DatafoxServiceDelegate>());
        }

        public Core.DatafoxServiceDelegate DatafoxService
        {
            get { return datafoxService(); }
        }

        public override void Initialize()
        {
            base.Initialize();

            // Each entry's value equals its digit count, from 4 to 16 (13 entries). The label is
            // List_Digits formatted with that count, for example the entry with value 7 gets the
            // format filled with 7.
            TransponderLengths = new List<Resource<int>>
                                 {
                                     new Resource<int>(String.Format(LoggingConfigurationStrings.List_Digits, 4), 4),
                                     new Resource<int>(String.Format(LoggingConfigurationStrings.List_Digits, 5), 5),
                                     new Resource<int>(String.Format(LoggingConfigurationStrings.List_Digits, 6), 6),
                                     new Resource<int>(String.Format(LoggingConfigurationStrings.List_Digits, 7), 7),
                                     new Resource<int>(String.Format(LoggingConfigurationStrings.List_Digits, 8), 8),
                                     new Resource<int>(String.Format(LoggingConfigurationStrings.List_Digits, 9), 9),
                                     new Resource<int>(String.Format(LoggingConfigurationStrings.List_Digits, 10), 10),
                                     new Resource<int>(String.Format(LoggingConfigurationStrings.List_Digits, 11), 11),
                                     new Resource<int>(String.Format(LoggingConfigurationStrings.List_Digits, 12), 12),
                                     new Resource<int>(String.Format(LoggingConfigurationStrings.List_Digits, 13), 13),
                                     new Resource<int>(String.Format(LoggingConfigurationStrings.List_Digits, 14), 14),
                                     new Resource<int>(String.Format(LoggingConfigurationStrings.List_Digits, 15), 15),
                                     new Resource<int>(String.Format(LoggingConfigurationStrings.List_Digits, 16), 16)
                                 };

            // Each grace-time list gets 16 entries. Value 0 comes first with the "none" label,
            // then 1 to 15 minutes. The load fallback First() therefore picks the value-0 entry.
            KarenzzeitBeiAnmeldung = new List<Resource<int>>();
            KarenzzeitBeiAbmeldung = new List<Resource<int>>();
            KarenzzeitBeiAnmeldung.Add(new Resource<int>(LoggingConfigurationStrings.List_Karenzzeit_keine, 0));
            KarenzzeitBeiAbmeldung.Add(new Resource<int>(LoggingConfigurationStrings.List_Karenzzeit_keine, 0));
            // Both lists are filled in the same loop so that they always contain the same values
            // in the same order.
            for (int i = 1; i <= 15; i++)
            {
                KarenzzeitBeiAnmeldung.Add(new Resource<int>(string.Format(LoggingConfigurationStrings.List_KarenzzeitXMinutes, i), i));
                KarenzzeitBeiAbmeldung.Add(new Resource<int>(string.Format(LoggingConfigurationStrings.List_KarenzzeitXMinutes, i), i));
            }
        }

        protected override void LoadLoggingSettings(Action okAction = null)
        {
            // The load check uses IsNotTellaLinTen while the save check uses !IsTellaLinTen; both
            // must select the same server versions, or the terminal options are loaded by one path
            // and saved by the other.
            if (IsNotTellaLinTen)
            {
                base.LoadLoggingSettings(okAction);
                return;
            }
            IsLoading = true;
            // The completion callback runs when the asynchronous begin call finishes. IsLoading is
            // cleared there whatever the outcome.
            DatafoxService(
                s => s.BeginLoadDatafoxSettings(Authentication, _ =>
                                                                {
                                                                    TpFault fault = null;
                                                                    DatafoxSettingsDto settings = null;
                                                                    // settings stays null if the End call does not
                                                                    // complete. The block below reads it only when
                                                                    // EvaluateFault reports success.
                                                                    bool result = SecuredWebCall(s, () => settings = s.EndLoadDatafoxSettings(out fault, _));
                                                                    IsLoading = false;
                                                                    if (EvaluateFault(result, fault, null, Authentication))
                                                                    {
                                                                        // Guid.Empty is how the save path encodes "use the
                                                                        // last booked project", so it is mapped back to that
                                                                        // mode here. Any other id selects the user-defined
                                                                        // mode.
                                                                        if (settings.DefaultProjectId == Guid.Empty)
                                                                            IsLastUsedProject = true;
                                                                        else
                                                                            IsUserDefinedProject = true;
                                                                        // A stored value that matches no list entry falls
                                                                        // back to the first entry. For example, a stored
                                                                        // transponder length of 20 shows as the 4-digit
                                                                        // entry.
                                                                        SetPropertyValue(() => SelectedRoundTo, RoundTo.FirstOrDefault(r => r.Value == settings.TimeRecordingPrecision) ?? RoundTo.First());
                                                                        SetPropertyValue(() => TransponderLengthOfId, TransponderLengths.FirstOrDefault(r => r.Value == settings.TransponderLengthOfId) ?? TransponderLengths.First());

                                                                        // CurrentProject may become null when the id is
                                                                        // unknown, since there is no fallback here. Tasks
                                                                        // are refreshed before the task is selected, so the
                                                                        // task lookup below searches the new project's
                                                                        // tasks.
                                                                        bool projectChanged = SetPropertyValue(() => CurrentProject, Projects.FirstOrDefault(p => p.Id == settings.DefaultProjectId));
                                                                        UpdateTasks(projectChanged);

                                                                        // Tasks may be null after the refresh, hence the
                                                                        // null-conditional lookup, which then leaves
                                                                        // CurrentTask null.
                                                                        SetPropertyValue(() => CurrentTask, Tasks?.FirstOrDefault(t => t.Id == settings.DefaultTaskId));
                                                                        SetPropertyValue(() => CurrentShortBusinessTrip, Projects.FirstOrDefault(p => p.Id == settings.ShortBusinessTripProjectId));
                                                                        // An unknown grace time, for example 20 minutes,
                                                                        // falls back to the value-0 "none" entry.
                                                                        SetPropertyValue(() => CurrentKarenzzeitBeiAnmeldung, KarenzzeitBeiAnmeldung.FirstOrDefault(r => r.Value == settings.KarenzzeitBeiAnmeldung) ?? KarenzzeitBeiAnmeldung.First());
                                                                        SetPropertyValue(() => CurrentKarenzzeitBeiAbmeldung, KarenzzeitBeiAbmeldung.FirstOrDefault(r => r.Value == settings.KarenzzeitBeiAbmeldung) ?? KarenzzeitBeiAbmeldung.First());
                                                                        // Cleared only after every assignment above, so the
                                                                        // freshly loaded values count as unchanged.
                                                                        LoggingSettingChanged = false;
                                                                        // Kept so that a later save starts from the server's
                                                                        // values, including fields this view does not show.
                                                                        datafoxSettings = settings;

                                                                        // Runs only on success; on a fault the caller's
                                                                        // continuation is skipped.
                                                                        okAction?.Invoke();
                                                                    }
                                                                }, null), ClientSetting.TimeRecordingPrecision);
        }

        public List<Resource<int>> TransponderLengths
        {
            get { return GetPropertyValue(() => TransponderLengths); }
            set { SetPropertyValue(() => TransponderLengths, value); }
        }

        /// <summary>
        /// Hier wird die aktuell ausgewählt Transponder-Länge angezeigt.
        /// </summary>
        public Resource<int> TransponderLengthOfId
        {
            get { return GetPropertyValue(() => TransponderLengthOfId); }
            set
            {
                // The change flag is raised only when SetPropertyValue reports that the value
                // actually changed, so setting the same entry again does not mark the settings
                // dirty.
                if (SetPropertyValue(() => TransponderLengthOfId, value))
                    LoggingSettingChanged = true;
            }
        }

        public ProjectItem CurrentShortBusinessTrip
        {
            get { return GetPropertyValue(() => CurrentShortBusinessTrip); }
            set
            {
                if (SetPropertyValue(() => CurrentShortBusinessTrip, value))
                    LoggingSettingChanged = true;
            }
        }

        /// <summary>
        /// Hier werden die verschiedenen Karenzzeiten für die Anmeldung angezeigt
        /// </summary>
        public List<Resource<int>> KarenzzeitBeiAnmeldung
        {
            get { return GetPropertyValue(() =>KarenzzeitBeiAnmeldung); }
            set { SetPropertyValue(() =>KarenzzeitBeiAnmeldung, value); }
        }

        /// <summary>
        /// Hier werden die verschiedenen Karenzzeiten für die Abmeldung angezeigt
        /// </summary>
        public List<Resource<int>> KarenzzeitBeiAbmeldung
        {
            get { return GetPropertyValue(() => KarenzzeitBeiAbmeldung); }
            set { SetPropertyValue(() => KarenzzeitBeiAbmeldung, value); }
        }

        /// <summary>
        /// Hier wird die aktuell ausgewählte Karenzzeit für die Anmeldung angezeigt
        /// </summary>
        public Resource<int> CurrentKarenzzeitBeiAnmeldung
        {
            get { return GetPropertyValue(() => CurrentKarenzzeitBeiAnmeldung); }
            // Unlike TransponderLengthOfId and CurrentShortBusinessTrip, this setter does not set
            // LoggingSettingChanged.
            set { SetPropertyValue(() => CurrentKarenzzeitBeiAnmeldung, value); }
        }

        /// <summary>
        /// Hier wird die aktuell ausgewählte Karenzzeit für die Abmeldung angezeigt
        /// </summary>
        public Resource<int> CurrentKarenzzeitBeiAbmeldung
        {
            get { return GetPropertyValue(() => CurrentKarenzzeitBeiAbmeldung); }
            set { SetPropertyValue(() => CurrentKarenzzeitBeiAbmeldung, value); }
        }

        /// <summary>
        /// Hier wird festegelegt, ob das zuletzt gebuchte Projekt als Defaultprojekt angezeigt wird
        /// </summary>
        public bool IsLastUsedProject
        {
            get { return GetPropertyValue(() => IsLastUsedProject); }
            set { SetPropertyValue(() => IsLastUsedProject, value); }
        }

        /// <summary>
        /// Hier wird festgelegt, ob ein Projekt als Default-Projekt angezeigt werden soll, das der Anwender selbst kontrolliert.
        /// </summary>
        public bool IsUserDefinedProject
        {
            get { return GetPropertyValue(() => IsUserDefinedProject); }
            set { SetPropertyValue(() => IsUserDefinedProject, value); }
        }

        protected override void SaveLoggingSettings(Action okAction)
        {
            if (!IsTellaLinTen)
            {
                base.SaveLoggingSettings(okAction);
                return;
            }
            // Without the settings permission, nothing is sent, but okAction still runs, so the
            // caller continues exactly as after a successful save.
            if (!Authentication.Permissions.Contains("logging@settings"))
            {
                okAction();
                return;
            }
            // In last-used mode, or with no project selected, Guid.Empty is stored, which the load
            // path reads back as last-used mode.
            datafoxSettings.DefaultProjectId = IsLastUsedProject ? Guid.Empty : CurrentProject?.Id ?? Guid.Empty;
            // DefaultTaskId is nullable. Last-used mode stores Guid.Empty, while user-defined mode
            // with no task selected stores null.
            datafoxSettings.DefaultTaskId = IsLastUsedProject ? Guid.Empty : CurrentTask?.Id;
            // A null selection keeps the value already in the DTO, from the last load or the
            // default instance.
            datafoxSettings.TimeRecordingPrecision = SelectedRoundTo?.Value ?? datafoxSettings.TimeRecordingPrecision;
            datafoxSettings.TransponderLengthOfId = TransponderLengthOfId?.Value ?? datafoxSettings.TransponderLengthOfId;
            datafoxSettings.ShortBusinessTripProjectId = CurrentShortBusinessTrip?.Id ?? datafoxSettings.ShortBusinessTripProjectId;
            datafoxSettings.KarenzzeitBeiAnmeldung = CurrentKarenzzeitBeiAnmeldung?.Value ?? datafoxSettings.KarenzzeitBeiAnmeldung;
            datafoxSettings.KarenzzeitBeiAbmeldung = CurrentKarenzzeitBeiAbmeldung?.Value ?? datafoxSettings.KarenzzeitBeiAbmeldung;
            IsLoading = true;
            DatafoxService(s =>
                           {
                               s.BeginSaveDatafoxSettings(Authentication, datafoxSettings, async =>
                                                                                           {
                                                                                               TpFault fault = null;
                                                                                               // Here the End call returns the fault directly,
                                                                                               // unlike the load path, which receives it through an
                                                                                               // out parameter.
                                                                                               bool result = SecuredWebCall(s, () => fault = s.EndSaveDatafoxSettings(async));
                                                                                               IsLoading = false;
                                                                                               // okAction runs only when the save succeeded; on a
                                                                                               // fault it is not invoked.
                                                                                               if (EvaluateFault(result, fault, null, Authentication))
                                                                                                   okAction();
                                                                                           }, null);
                           }, ClientSetting.TimeRecordingPrecision);
        }
    }
}
