namespace TellaLin.TelviLia.Controls.ViewModels {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;
    using System.Collections.ObjectModel;
    using PrilaVia.Utils;
    using TellaLin.Enums.Configuration;
    using TellaLin.Enums.Users;
    using TellaLin.UIDataModel.WebUpdate;
    using TellaLin.Wpf.Common.UI.Core;
    using TellaLin.Wpf.Common.UI.Entities;
    using TellaLin.Wpf.Common.UI.Events;
    using TellaLin.Wpf.Common.UI.ViewModels;

    public partial class ClientOptionsViewModel : ProjectTaskSelectionViewModel {

        #region - Properties -

        /// <summary>
        /// Gets or sets the salary export targets.
        /// </summary>
        /// <value>
        /// The salary export targets.
        /// </value>
        public List<Resource<SalaryExportTarget>> SalaryExportTargets {
            get { return GetPropertyValue(() => SalaryExportTargets); }
            set { SetPropertyValue(() => SalaryExportTargets, value); }
        }

        /// <summary>
        /// Gets or sets the selected salary export target.
        /// </summary>
        /// <value>
        /// The selected salary export target.
        /// </value>
        public Resource<SalaryExportTarget> SelectedSalaryExportTarget {
            get { return GetPropertyValue(() => SelectedSalaryExportTarget); }
            set {
                // The type list and the selection are rebuilt only when the target really changes.
                // Setting the same target again leaves a type the user picked untouched.
                if (SetPropertyValue(() => SelectedSalaryExportTarget, value)) {
                    // Any change to the export target enables the Apply command.
                    LoggingSettingChanged = true;
                    // Every target needs a case here. An unlisted enum value throws
                    // ArgumentOutOfRangeException from inside the setter, and a null value throws
                    // at value.Value, after the new value has already been stored.
                    switch (value.Value) {
                        case SalaryExportTarget.Datev:
                            // A new collection is built each time the target changes, so the view
                            // is bound to a fresh list rather than to the shared source list.
                            SalaryExportTypes = DatevLodasExportTypes.ToObservableCollection();
                            break;
                        case SalaryExportTarget.DatevLuG:
                            SalaryExportTypes = DatevLohnUndGehaltExportTypes.ToObservableCollection();
                            break;
                        case SalaryExportTarget.Easy:
                        case SalaryExportTarget.Kusi:
                        case SalaryExportTarget.Other:
                            SalaryExportTypes = OtherExportTypes.ToObservableCollection();
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    // Keeps the previously chosen export type if the new target's list offers the
                    // same value, otherwise falls back to the first entry. First() throws on an
                    // empty list, so every export type list must hold at least one entry. Example:
                    // switching from Datev to DatevLuG keeps the selected type only when
                    // DatevLohnUndGehaltExportTypes contains it.
                    SelectedSalaryExportType = SalaryExportTypes.FirstOrDefault(et => et.Value == SelectedSalaryExportType?.Value) ?? SalaryExportTypes.First();
                }
            }
        }


        /// <summary>
        /// Gets a value indicating whether the client properties are visible.
        /// </summary>
        /// <value>
        /// <c>true</c> if the client properties are visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsClientVisible {
            // Client fields are shown for Datev, DatevLuG and Other. They are hidden for Easy,
            // Kusi, and when no target is selected.
            get { return SelectedSalaryExportTarget?.Value == SalaryExportTarget.Datev || SelectedSalaryExportTarget?.Value == SalaryExportTarget.DatevLuG || SelectedSalaryExportTarget?.Value == SalaryExportTarget.Other; }
        }

        /// <summary>
        /// Gets a value indicating whether the mailing properties are visible.
        /// </summary>
        /// <value>
        /// <c>true</c> if the mailing properties are visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsMailingVisible {
            get {
                // This always returns false, so the mailing section is never shown, whatever the
                // other settings hold.
                return false;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user receives core time mails.
        /// </summary>
        /// <value>
        /// <c>true</c> if the user receives notifications; otherwise, <c>false</c>.
        /// </value>
        public bool MailCoreTimeUser {
            get { return GetPropertyValue(() => MailCoreTimeUser); }
            set { SetPropertyValue(() => MailCoreTimeUser, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether core time mails are sent to self defined recipients.
        /// </summary>
        /// <value>
        /// <c>true</c> if the recipients receive notifications; otherwise, <c>false</c>.
        /// </value>
        public bool MailCoreTimeSelfDefined {
            get { return GetPropertyValue(() => MailCoreTimeSelfDefined); }
            set { SetPropertyValue(() => MailCoreTimeSelfDefined, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the manager receives core time mails.
        /// </summary>
        /// <value>
        /// <c>true</c> if the manager receives notifications; otherwise, <c>false</c>.
        /// </value>
        public bool MailCoreTimeManager {
            get { return GetPropertyValue(() => MailCoreTimeManager); }
            set { SetPropertyValue(() => MailCoreTimeManager, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the manager for all receives core time mails.
        /// </summary>
        /// <value>
        /// <c>true</c> if the manager receives notifications; otherwise, <c>false</c>.
        /// </value>
        public bool MailCoreTimeManagerAll {
            get { return GetPropertyValue(() => MailCoreTimeManagerAll); }
            set { SetPropertyValue(() => MailCoreTimeManagerAll, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether fire/hire mails are sent to self defined recipients.
        /// </summary>
        /// <value>
        /// <c>true</c> if the recipients receive notifications; otherwise, <c>false</c>.
        /// </value>
        public bool MailFireHireSelfDefined {
            get { return GetPropertyValue(() => MailFireHireSelfDefined); }
            set { SetPropertyValue(() => MailFireHireSelfDefined, value); }
        }

        /// <summary>
        /// Gets or sets the mail recipients in a semicolon separated list.
        /// </summary>
        /// <value>
        /// The mail recipients.
        /// </value>
        public string MailCoreTimeAddress {
            // Recipients are stored as a single string with addresses separated by semicolons.
            get { return GetPropertyValue(() => MailCoreTimeAddress); }
            set { SetPropertyValue(() => MailCoreTimeAddress, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user receives user fire/hire mails.
        /// </summary>
        /// <value>
        /// <c>true</c> if the user receives notifications; otherwise, <c>false</c>.
        /// </value>
        public bool MailFireHireUser {
            get { return GetPropertyValue(() => MailFireHireUser); }
            set { SetPropertyValue(() => MailFireHireUser, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user receives manager fire/hire mails.
        /// </summary>
        /// <value>
        /// <c>true</c> if the user receives notifications; otherwise, <c>false</c>.
        /// </value>
        public bool MailFireHireManager {
            get { return GetPropertyValue(() => MailFireHireManager); }
            set { SetPropertyValue(() => MailFireHireManager, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user receives manager for all fire/hire mails.
        /// </summary>
        /// <value>
        /// <c>true</c> if the user receives notifications; otherwise, <c>false</c>.
        /// </value>
        public bool MailFireHireManagerAll {
            get { return GetPropertyValue(() => MailFireHireManagerAll); }
            set { SetPropertyValue(() => MailFireHireManagerAll, value); }
        }

        /// <summary>
        /// Gets or sets the fire/hire mail recipients in a semicolon separated list.
        /// </summary>
        /// <value>
        /// The mail recipients.
        /// </value>
        public string MailFireHireAddress {
            // This field uses the same semicolon-separated format as the other recipient fields.
            get { return GetPropertyValue(() => MailFireHireAddress); }
            set { SetPropertyValue(() => MailFireHireAddress, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user receives month end closing mails.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the user receives notifications; otherwise, <c>false</c>.
        /// </value>
        public bool MailMonthEndClosingUser {
            get { return GetPropertyValue(() => MailMonthEndClosingUser); }
            set { SetPropertyValue(() => MailMonthEndClosingUser, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the manager receives month end closing mails.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the manager receives notifications; otherwise, <c>false</c>.
        /// </value>
        public bool MailMonthEndClosingManager {
            get { return GetPropertyValue(() => MailMonthEndClosingManager); }
            set { SetPropertyValue(() => MailMonthEndClosingManager, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user receives manager for all Month end closing mails.
        /// </summary>
        /// <value>
        /// <c>true</c> if the user receives notifications; otherwise, <c>false</c>.
        /// </value>
        public bool MailMonthEndClosingManagerAll {
            get { return GetPropertyValue(() => MailMonthEndClosingManagerAll); }
            set { SetPropertyValue(() => MailMonthEndClosingManagerAll, value); }
        }
        /// <summary>
        /// Gets or sets a value indicating whether month end closing mails are sent to self defined recipients.
        /// </summary>
        /// <value>
        /// <c>true</c> if the recipients receive notifications; otherwise, <c>false</c>.
        /// </value>
        public bool MailMonthEndClosingSelfDefined {
            get { return GetPropertyValue(() => MailMonthEndClosingSelfDefined); }
            set { SetPropertyValue(() => MailMonthEndClosingSelfDefined, value); }
        }

        /// <summary>
        /// Gets or sets the mail recipients in a semicolon separated list.
        /// </summary>
        /// <value>
        /// The mail recipients.
        /// </value>
        public string MailMonthEndClosingAddress {
            get { return GetPropertyValue(() => MailMonthEndClosingAddress); }
            set { SetPropertyValue(() => MailMonthEndClosingAddress, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user receives time entry audit mails.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the user receives notifications; otherwise, <c>false</c>.
        /// </value>
        public bool MailTimeEntryAuditUser {
            get { return GetPropertyValue(() => MailTimeEntryAuditUser); }
            set { SetPropertyValue(() => MailTimeEntryAuditUser, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the manager receives time entry audit mails.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the manager receives notifications; otherwise, <c>false</c>.
        /// </value>
        public bool MailTimeEntryAuditManager {
            get { return GetPropertyValue(() => MailTimeEntryAuditManager); }
            set { SetPropertyValue(() => MailTimeEntryAuditManager, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user receives manager for all Time entry audit mails.
        /// </summary>
        /// <value>
        /// <c>true</c> if the user receives notifications; otherwise, <c>false</c>.
        /// </value>
        public bool MailTimeEntryAuditManagerAll {
            get { return GetPropertyValue(() => MailTimeEntryAuditManagerAll); }
            set { SetPropertyValue(() => MailTimeEntryAuditManagerAll, value); }
        }
        /// <summary>
        /// Gets or sets a value indicating whether time entry audit mails are sent to self defined recipients.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the recipients receive notifications; otherwise, <c>false</c>.
        /// </value>
        public bool MailTimeEntryAuditSelfDefined {
            get { return GetPropertyValue(() => MailTimeEntryAuditSelfDefined); }
            set { SetPropertyValue(() => MailTimeEntryAuditSelfDefined, value); }
        }

        /// <summary>
        /// Gets or sets the mail recipients in a semicolon separated list.
        /// </summary>
        /// <value>
        /// The mail recipients.
        /// </value>
        public string MailTimeEntryAuditAddress {
            get { return GetPropertyValue(() => MailTimeEntryAuditAddress); }
            set { SetPropertyValue(() => MailTimeEntryAuditAddress, value); }
        }


        /// <summary>
        /// Gets a value indicating whether the account properties is visible.
        /// </summary>
        /// <value>
        /// <c>true</c> if the account properties is visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsAccountVisible {
            // Account fields are shown only for the two Datev targets, which makes them a subset
            // of the cases where client fields are shown.
            get { return SelectedSalaryExportTarget?.Value == SalaryExportTarget.Datev || SelectedSalaryExportTarget?.Value == SalaryExportTarget.DatevLuG; }
        }

        /// <summary>
        /// Gets or sets the salary export types.
        /// </summary>
        /// <value>
        /// The salary export types.
        /// </value>
        public ObservableCollection<Resource<SalaryExportType>> SalaryExportTypes {
            get { return GetPropertyValue(() => SalaryExportTypes); }
            set { SetPropertyValue(() => SalaryExportTypes, value); }
        }

        /// <summary>
        /// Gets or sets the selected salary export type.
        /// </summary>
        /// <value>
        /// The selected salary export type.
        /// </value>
        public Resource<SalaryExportType> SelectedSalaryExportType {
            get { return GetPropertyValue(() => SelectedSalaryExportType); }
            set {
                // Only a real change to the export type sets the changed flag. Assigning the same
                // value again does not enable Apply.
                if (SetPropertyValue(() => SelectedSalaryExportType, value))
                    LoggingSettingChanged = true;
            }
        }

        /// <summary>
        /// Gets or sets the installation build versions of the dialog.
        /// </summary>
        /// <value>
        /// The installation build versions of the dialog.
        /// </value>
        public List<Resource<WebUpdateCheckEnum>> BuildVersions {
            get { return GetPropertyValue(() => BuildVersions); }
            set { SetPropertyValue(() => BuildVersions, value); }
        }

        /// <summary>
        /// Gets or sets the selected build version of the dialog.
        /// </summary>
        /// <value>
        /// The selected build version of the dialog.
        /// </value>
        public Resource<WebUpdateCheckEnum> SelectedBuildVersion {
            get { return GetPropertyValue(() => SelectedBuildVersion); }
            set {
                // A change to the update channel is tracked for Apply, and the registry and
                // logging saves run on Apply as well.
                if (SetPropertyValue(() => SelectedBuildVersion, value))
                    LoggingSettingChanged = true;
            }
        }
        #region ControlStyles
        /// <summary>
        /// select Control styles for touch
        /// </summary>
        /// <value>
        /// The Control Style (touch enabled / disabled).
        /// </value>
        public List<Resource<bool>> ControlStyles {
            get { return GetPropertyValue(() => ControlStyles); }
            set { SetPropertyValue(() => ControlStyles, value); }
        }
        /// <summary>
        ///  currently selected ControlStyle with touch/without touch
        /// </summary>
        /// <value>
        /// The selected ControlStyle.
        /// </value>
        public Resource<bool> CurrentIsTouchSelectionEnabled {
            get { return GetPropertyValue(() => CurrentIsTouchSelectionEnabled); }
            set {
                // Each entry's bool value is the touch setting itself, so the list holds the
                // enabled and disabled choices.
                if (SetPropertyValue(() => CurrentIsTouchSelectionEnabled, value))
                    LoggingSettingChanged = true;
            }
        }



        #endregion

        #region MaxSearchResults Section

        /// <summary>
        /// the available variant of Max search results
        /// </summary>
        /// <value>
        /// The available maximum search result counts.
        /// </value>
        public ObservableCollection<Resource<int>> MaxSearchResultsList {
            get { return GetPropertyValue(() => MaxSearchResultsList); }
            set { SetPropertyValue(() => MaxSearchResultsList, value); }
        }

        /// <summary>
        /// the current variant of Max search results
        /// </summary>
        /// <value>
        /// The selected maximum search result count.
        /// </value>
        public Resource<int> CurrentMaxSearchResults {
            get { return GetPropertyValue(() => CurrentMaxSearchResults); }
            set {
                // A change to the result limit enables Apply in the same way as the other tracked
                // settings.
                if (SetPropertyValue(() => CurrentMaxSearchResults, value))
                    LoggingSettingChanged = true;
            }
        }
        #endregion

        #region IOkCommand
        public override void CanExecuteOkDialogCommand(object sender, CanExecuteRoutedEventArgs eventArgs) {
            // OK is allowed only while the view model reports itself as valid.
            eventArgs.CanExecute = IsValid;
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs) {
            try {
                // Bindings are forced to push pending edits into the view model before anything is
                // read for saving.
                EventAggregator.PublishMessage(new TpForceBindingUpdateEvent());
                // The registry settings are saved synchronously and before the chain starts, so
                // they are already stored when the chained steps run.
                SaveClientRegistrySettings(); // no asnycronous mode for Validation
                // The saves are chained through callbacks, so each step starts only after the
                // previous one has called back. If a step never calls back, the later steps and
                // the closing of the dialog never run.
                SaveCostCenterSettings(() => {
                    SaveDatevExportSettings(() => {
                        SaveCalculationInternals(() => {
                            SaveAutomatedMailSettings(() => {
                                SaveUserSettings(() => {
                                    SaveLoggingSettings(() => {
                                        // The dialog is closed through the base command only at
                                        // the end of the chain, after every save step has
                                        // completed.
                                        SaveAutoregistration(() => base.ExecuteOkDialogCommand(sender, eventArgs));
                                    });
                                });
                            });
                        });
                    });
                });
            } catch (Exception exception) {
                // The message is placed in Error so that it shows in the dialog, and the dialog
                // stays open.
                Error = exception.Message;
            }
        }
        /// <summary>
        /// Validation to display Validation Errors in the UI
        /// </summary>
        /// <returns>Dictionary of the error</returns>
        public override Dictionary<string, string> ValidateViewModel() {
            var returnDict = new Dictionary<string, string>();
            // Errors from the project and task selection are included only in default project
            // mode. Otherwise this view model reports no errors at all.
            if (DefaultProjectMode)
                foreach (var error in base.ValidateViewModel()) returnDict.Add(error.Key, error.Value);
            return returnDict;
        }

        #endregion

        #region IApplyCommand
        /// <summary>
        /// Gets or sets the ApplyCommand.
        /// </summary>
        /// <value>
        /// The ApplyCommand.
        /// </value>
        public ICommand ApplyCommand {
            get { return GetPropertyValue(() => ApplyCommand); }
            set { SetPropertyValue(() => ApplyCommand, value); }
        }

        public void CanExecuteApplyCommand(object sender, CanExecuteRoutedEventArgs eventArgs) {
            // Apply is enabled only while LoggingSettingChanged is true. Only the export target,
            // export type, build version, touch style and search limit setters raise this flag;
            // the mail settings do not.
            eventArgs.CanExecute = LoggingSettingChanged;
        }
        /// <summary>
        /// Apply command execution
        /// </summary>
        public virtual void ExecuteApplyCommand(object sender, ExecutedRoutedEventArgs eventArgs) {
            // Apply saves only a subset of the settings: registry, calculation internals and
            // logging. Cost center, export, mail, user and autoregistration settings are written
            // only by OK.
            EventAggregator.PublishMessage(new TpForceBindingUpdateEvent());
            SaveClientRegistrySettings(); // no asnycronous mode for Validation
            SaveCalculationInternals(() =>
                SaveLoggingSettings(() => {
                    // The changed flag is cleared only after the last Apply step has called back.
                    // This disables Apply until another tracked setting changes.
                    LoggingSettingChanged = false;
                }));
        }
        #endregion

        /// <summary>
        /// Gets or sets a value indicating whether a setting has changed since the last save.
        /// </summary>
        /// <value>
        /// <c>true</c> if a setting has changed; otherwise, <c>false</c>.
        /// </value>
        public bool LoggingSettingChanged {
            // Despite its name, this flag tracks changes to several settings, not only logging.
            // Apply depends on it.
            get { return GetPropertyValue(() => LoggingSettingChanged); }
            set { SetPropertyValue(() => LoggingSettingChanged, value); }
        }

        public bool CanManageInternals {
            get { return GetPropertyValue(() => CanManageInternals); }
            set { SetPropertyValue(() => CanManageInternals, value); }
        }

        public bool IsAutoregistrationVisible {
            get { return GetPropertyValue(() => IsAutoregistrationVisible); }
            set { SetPropertyValue(() => IsAutoregistrationVisible, value); }
        }

        public bool IsAutoregistrationAllowed {
            get { return GetPropertyValue(() => IsAutoregistrationAllowed); }
            set { SetPropertyValue(() => IsAutoregistrationAllowed, value); }
        }

        public bool IsAutomaticLicensingAllowed {
            get { return GetPropertyValue(() => IsAutomaticLicensingAllowed); }
            set { SetPropertyValue(() => IsAutomaticLicensingAllowed, value); }
        }


        public ObservableCollection<Resource<UserRights>> UserRights {
            get { return GetPropertyValue(() => UserRights); }
            set { SetPropertyValue(() => UserRights, value); }
        }
        #endregion
    }
}
