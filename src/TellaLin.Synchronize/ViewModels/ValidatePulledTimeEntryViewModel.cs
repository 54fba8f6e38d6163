/*
 * Checks pulled time entries before they are synchronised. It loads the user profiles the current
 * authentication covers, requires all entries to belong to a single logon name, picks a profile
 * for that user, and fills summary counts and a date span for display. InitializePage keeps the
 * navigation message, sets IsLoading and starts an asynchronous service call; everything after
 * that runs in the call's completion callback, which clears IsLoading and either sets Error or
 * fills the properties. NextStep forwards the entries and referenced items as DTOs together with
 * the chosen profile's logon name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.AuthenticationService;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Synchronize.Core;
using TellaLin.Synchronize.Mappings;
using TellaLin.Synchronize.NavigationEvents;
using TellaLin.Synchronize.Resources;
using TellaLin.Wpf.Common.UI.Assistent;
using TellaLin.Wpf.Common.UI.Configuration;

namespace TellaLin.Synchronize.ViewModels
{
    public class ValidatePulledTimeEntryViewModel : TpAssistantViewModel
    {
        public ValidatePulledTimeEntryViewModel(IClientRegistry clientRegistry)
            : base(clientRegistry)
        {
        }

        /// <summary>
        /// AllowProfileSelection and IsNextStepEnabled are computed from other properties, so each
        /// is registered to be announced again when one of its inputs changes; selecting a profile
        /// is what can turn Next on.
        /// </summary>
        public override void Initialize()
        {
            AddPropertyChangedNotification(() => ValidUserProfiles, () => AllowProfileSelection);
            AddPropertyChangedNotification(() => IsDefective, () => IsNextStepEnabled);
            AddPropertyChangedNotification(() => IsLoading, () => IsNextStepEnabled);
            AddPropertyChangedNotification(() => SelectedUserProfile, () => IsNextStepEnabled);
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);

            if (extraData == null)
                return;

            InitializationData = (NavigateToValidatePulledTimeEntryPage) extraData;

            // A defective page keeps the data but never starts the profile call, so no profile is
            // chosen and Next stays disabled.
            if (IsDefective)
                return;

            IsLoading = true;

            IoC.Kernel.Get<AuthenticationServiceDelegate>()
                .Invoke(syncService =>
                {
                    syncService
                        .BeginGetCoveredUserProfiles(MelneTixServiceLocator.Authentication, result =>
                        {
                            // fault is assigned through the out parameter inside the lambda passed
                            // to SecuredWebCall and is read after it. IsLoading is cleared before
                            // the check, so a failed call also ends the loading state.
                            TpFault fault = null;

                            SecuredWebCall(syncService, () => ValidUserProfiles = syncService.EndGetCoveredUserProfiles(out fault, result));

                            IsLoading = false;

                            if (fault != null)
                            {
                                Error = fault.Message;
                                return;
                            }

                            var entries = InitializationData.TimeEntries;
                            // Distinct logon names across all entries: for entries logged by a, a
                            // and b the list holds a and b, its count is 2 and the multi-user
                            // error is set, leaving no profile selected.
                            ReferencedUsers = entries.Select(entry => entry.LogonName).Distinct().ToList();

                            if (ReferencedUsers.Count() > 1)
                            {
                                Error = Resource.ValidationTimeEntryPage_MultiUserSync;
                            }
                            else
                            {
                                ReferencedUser = ReferencedUsers.First();

                                // An empty logon name skips the pick, so SelectedUserProfile stays
                                // null and Next stays disabled.
                                if (!string.IsNullOrEmpty(ReferencedUser))
                                {
                                    // Profile pick runs in a fixed order: email match
                                    // (case-insensitive), then logon name, then a save-as name
                                    // containing the user, then the authenticated identity, then
                                    // the authenticated user, and last the first profile. An empty
                                    // profile list leaves no profile selected.
                                    SelectedUserProfile = ValidUserProfiles.FirstOrDefault(up => up.Email != null && up.Email.Equals(InitializationData.EmailAdress, StringComparison.InvariantCultureIgnoreCase))??
                                                          ValidUserProfiles.FirstOrDefault(up => up.LogonName.Equals(ReferencedUser, StringComparison.InvariantCultureIgnoreCase)) ??
                                                          ValidUserProfiles.FirstOrDefault(up => up.SaveAsName.Contains(ReferencedUser)) ??
                                                          ValidUserProfiles.FirstOrDefault(up => up.LogonName == MelneTixServiceLocator.Authentication.Identity) ??
                                                          ValidUserProfiles.FirstOrDefault(up => up.LogonName == MelneTixServiceLocator.Authentication.TpUser) ??
                                                          ValidUserProfiles.FirstOrDefault();
                                }
                            }

                            // The counts and dates below are filled even after the multi-user
                            // error. Deleted projects, common tasks and customers are left out of
                            // their counts: three referenced projects with one deleted give
                            // ProjectCount 2.
                            TimeEntryCount = entries.Count();
                            ProjectCount = InitializationData.ReferencedProjects.Count(p => !p.IsProjectDeleted);
                            CommonTaskCount = InitializationData.ReferencedCommonTasks.Count(t => !t.IsDeleted);
                            CustomerCount = InitializationData.ReferencedCustomers.Count(t => !t.IsCustomerDeleted);

                            // FirstDate is the day of the earliest logon and LastDate the day of
                            // the latest logoff, so an entry running past midnight can put
                            // LastDate a day after the last logon day. ReferencedDays counts
                            // distinct logon days only: two entries on one day and one on the next
                            // give 2.
                            FirstDate = entries.Min(t => t.LogonTime).Date;
                            LastDate = entries.Max(t => t.LogoffTime).Date;
                            ReferencedDays = entries.Select(t => t.LogonTime.Date).Distinct().Count();
                        }, null);
                });
        }

        #region Properties

        private NavigateToValidatePulledTimeEntryPage InitializationData { get; set; }

        /// <summary>
        /// Filled by the completion callback from the service result and still null before that.
        /// </summary>
        public List<UserProfileDto> ValidUserProfiles
        {
            get { return GetPropertyValue(() => ValidUserProfiles); }
            set { SetPropertyValue(() => ValidUserProfiles, value); }
        }

        /// <summary>
        /// A choice is offered only when more than one profile came back; null or a single profile
        /// hides it.
        /// </summary>
        public bool AllowProfileSelection => ValidUserProfiles != null && ValidUserProfiles.Count() > 1;

        public UserProfileDto SelectedUserProfile
        {
            get { return GetPropertyValue(() => SelectedUserProfile); }
            set { SetPropertyValue(() => SelectedUserProfile, value); }
        }

        public int TimeEntryCount
        {
            get { return GetPropertyValue(() => TimeEntryCount); }
            set { SetPropertyValue(() => TimeEntryCount, value); }
        }

        public int ProjectCount
        {
            get { return GetPropertyValue(() => ProjectCount); }
            set { SetPropertyValue(() => ProjectCount, value); }
        }

        public int CommonTaskCount
        {
            get { return GetPropertyValue(() => CommonTaskCount); }
            set { SetPropertyValue(() => CommonTaskCount, value); }
        }

        public int CustomerCount
        {
            get { return GetPropertyValue(() => CustomerCount); }
            set { SetPropertyValue(() => CustomerCount, value); }
        }

        public DateTime FirstDate
        {
            get { return GetPropertyValue(() => FirstDate); }
            set { SetPropertyValue(() => FirstDate, value); }
        }
        
        public DateTime LastDate
        {
            get { return GetPropertyValue(() => LastDate); }
            set { SetPropertyValue(() => LastDate, value); }
        }

        public int ReferencedDays
        {
            get { return GetPropertyValue(() => ReferencedDays); }
            set { SetPropertyValue(() => ReferencedDays, value);}
        }

        /// <summary>
        /// Set from ReferencedUsers only when the entries do not name several users; it feeds the
        /// logon-name and save-as-name steps of the profile pick.
        /// </summary>
        public string ReferencedUser
        {
            get { return GetPropertyValue(() => ReferencedUser); }
            set { SetPropertyValue(() => ReferencedUser, value); }
        }

        public IEnumerable<string> ReferencedUsers
        {
            get { return GetPropertyValue(() => ReferencedUsers); }
            set { SetPropertyValue(() => ReferencedUsers, value); }
        }

        #endregion

        #region Commands

        /// <summary>
        /// A selected profile is required because NextStep reads its LogonName.
        /// </summary>
        public override bool IsNextStepEnabled => !IsDefective && !IsLoading && SelectedUserProfile != null;

        public override bool IsPreviousStepEnabled => true;

        /// <summary>
        /// Sends every entry and referenced item mapped to DTOs, including the deleted ones left
        /// out of the displayed counts, along with the access code, email address and the selected
        /// profile's logon name.
        /// </summary>
        public override void NextStep()
        {
            EventAggregator.PublishMessage(
                new NavigateToSynchronizeTimeEntryPage(InitializationData.AccessCode, InitializationData.EmailAdress, SelectedUserProfile.LogonName,
                    InitializationData.TimeEntries
                        .Select(t => t.ToTimeEntrySaveDto())
                        .ToList(),
                    InitializationData.ReferencedProjects
                        .Select(p => p.ToProjectDto())
                        .ToList(),
                    InitializationData.ReferencedCommonTasks
                        .Select(t => t.ToTaskDto())
                        .ToList(),
                    InitializationData.ReferencedCustomers
                        .Select(t => t.ToCustomerDto())
                        .ToList()));
        }

        #endregion
    }
}
