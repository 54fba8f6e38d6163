/*
 * Backs a two-list picker that moves user profiles between an available collection and an assigned
 * collection. InitializeProfiles fills both lists, leaving out of the available list any profile
 * whose Id is already assigned. It also sets IsInitialized, which enables the assign-all command
 * registered in Initialize. Selecting a profile in either list moves it to the other list and
 * clears the selection, and the assign-all command moves every available profile at once. Each
 * collection has a default collection view, rebuilt on the dispatcher when the collection is
 * replaced, and the two filter texts narrow those views by SaveAsName.
 */
namespace TellaLin.Wpf.Common.UI.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Input;
    using System.Windows.Data;
    using PrilaVia.Utils;
    using TellaLin.Core.Services.AuthenticationService.Dto;
    using TellaLin.Wpf.Common.UI.Core;
    using System.Collections.Generic;

    public class UserSelectionViewModel : TpViewModelBase
    {
        public UserSelectionViewModel() : base()
        {
            // Starting with two empty collections means the setters already create both views
            // before InitializeProfiles replaces the collections.
            this.AvailableUserProfiles = new ObservableCollection<UserProfileDto>();
            this.AssignedUserProfiles = new ObservableCollection<UserProfileDto>();
        }

        public static UserSelectionViewModel CreateVm
        {
            get
            {
                var result = new UserSelectionViewModel();
                if (!IsDesignMode)
                {
                    // Initialize registers the assign-all command; a view model built with new has
                    // no EnableAllUserProfilesCommand until its caller runs Initialize.
                    result.Initialize();
                }

                return result;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            EnableAllUserProfilesCommand = RegisterCommand(ExecuteEnableAllUserProfilesCommand, CanExecuteEnableAllUserProfilesCommand);
        }

        public void InitializeProfiles(IEnumerable<UserProfileDto> availableProfiles, IEnumerable<UserProfileDto> selectedProfiles)
        {
            // Keeps only the available profiles whose Id matches no selected one. For example,
            // available A, B, C and selected B give available A, C and assigned B. Selected
            // profiles are assigned even when they are absent from the available list.
            this.AvailableUserProfiles = availableProfiles.Where(ap => selectedProfiles.All(sp => sp.Id != ap.Id)).ToObservableCollection();
            this.AssignedUserProfiles = selectedProfiles.ToObservableCollection();
            // This is what enables the assign-all command through its CanExecute handler.
            IsInitialized = true;
        }


        public ObservableCollection<UserProfileDto> AvailableUserProfiles
        {
            get { return (ObservableCollection<UserProfileDto>)GetPropertyValue(() => this.AvailableUserProfiles); }
            set
            {
                if (SetPropertyValue(() => this.AvailableUserProfiles, value))
                {
                    // Runs only when a different collection instance is set; GetDefaultView
                    // returns the view WPF uses for that instance, and the filter setters work on
                    // whichever view is current.
                    Dispatch(() => { this.AvailableUserProfilesView = CollectionViewSource.GetDefaultView(this.AvailableUserProfiles); });
                }
            }
        }

        private Boolean firstAvailableChange;
        public UserProfileDto CurrentAvailableProfile
        {
            get { return (UserProfileDto)GetPropertyValue(() => this.CurrentAvailableProfile); }
            set
            {
                SetPropertyValue(() => CurrentAvailableProfile, value);

                if (firstAvailableChange)
                {
                    firstAvailableChange = false;

                    return;
                }

                // A non-null selection moves the profile. The property is first reset to null,
                // which re-enters this setter and does nothing more, so the same profile can be
                // selected again after it returns. For example, with available A, B and assigned
                // C, selecting A leaves available B and assigned C, A.
                if (value != null)
                {
                    CurrentAvailableProfile = null;
                    AssignedUserProfiles.Add(value);
                    AvailableUserProfiles.Remove(value);

                    OnPropertyChanged(() => AssignedUserProfiles,true);
                    OnPropertyChanged(() => AvailableUserProfiles,true);
                }
            }
        }

        public ObservableCollection<UserProfileDto> AssignedUserProfiles
        {
            get { return (ObservableCollection<UserProfileDto>)GetPropertyValue(() => this.AssignedUserProfiles); }
            set
            {
                if (SetPropertyValue(() => this.AssignedUserProfiles, value))
                {
                    Dispatch(() => { this.AssignedUserProfilesView = CollectionViewSource.GetDefaultView(this.AssignedUserProfiles); });
                }
            }
        }
        
        Boolean firstEnabledChange;
        public UserProfileDto CurrentAssignedProfile
        {
            get { return (UserProfileDto)GetPropertyValue(() => this.CurrentAssignedProfile); }
            set
            {
                SetPropertyValue(() => CurrentAssignedProfile, value);

                if (firstEnabledChange)
                {
                    firstEnabledChange = false;
                    return;
                }

                // This mirrors CurrentAvailableProfile: a selected assigned profile goes back to
                // the end of the available list.
                if (value != null)
                {
                    CurrentAssignedProfile = null;
                    AvailableUserProfiles.Add(value);
                    AssignedUserProfiles.Remove(value);

                    OnPropertyChanged(() => AssignedUserProfiles,true);
                    OnPropertyChanged(() => AvailableUserProfiles,true);
                }
            }
        }
        
        public Boolean IsInitialized
        {
            get { return (Boolean)GetPropertyValue(() => this.IsInitialized); }
            set { SetPropertyValue(() => this.IsInitialized, value); }
        }
        
        public ICommand EnableAllUserProfilesCommand
        {
            get { return (ICommand)GetPropertyValue(() => this.EnableAllUserProfilesCommand); }
            set { SetPropertyValue(() => this.EnableAllUserProfilesCommand, value); }
        }

        public void CanExecuteEnableAllUserProfilesCommand(Object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // The command stays disabled until InitializeProfiles has run.
            eventArgs.CanExecute = IsInitialized;
        }

        public void ExecuteEnableAllUserProfilesCommand(Object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Profiles are copied in list order and cleared only after the loop, since removing
            // items while enumerating the collection would throw.
            foreach (UserProfileDto user in AvailableUserProfiles)
            {
                AssignedUserProfiles.Add(user);
            }
            AvailableUserProfiles.Clear();
            
            OnPropertyChanged(() => AssignedUserProfiles,true);
            OnPropertyChanged(() => AvailableUserProfiles,true);
        }

        public String FilterAvailableMembersText
        {
            get { return (String)GetPropertyValue(() => this.FilterAvailableMembersText); }
            set
            {
                if (SetPropertyValue(() => this.FilterAvailableMembersText, value))
                {
                    // The filter reads the current text each time it is evaluated. A match is a
                    // case-insensitive substring of SaveAsName, so "ann" keeps "Joanna". A profile
                    // without SaveAsName never passes, because the null result is not >= 0. Empty
                    // text keeps every other profile, because IndexOf of an empty string is 0.
                    AvailableUserProfilesView.Filter = item =>
                    {
                        var user = item as UserProfileDto;
                        return user != null && user.SaveAsName?.IndexOf(this.FilterAvailableMembersText, StringComparison.InvariantCultureIgnoreCase) >= 0;
                    };
                }
            }
        }

        public String FilterAssignedMembersText
        {
            get { return (String)GetPropertyValue(() => this.FilterAssignedMembersText); }
            set
            {
                if (SetPropertyValue(() => this.FilterAssignedMembersText, value))
                {
                    // Applies the same matching rule to the assigned view, using
                    // FilterAssignedMembersText.
                    AssignedUserProfilesView.Filter = item =>
                    {
                        var user = item as UserProfileDto;
                        return user != null && user.SaveAsName?.IndexOf(this.FilterAssignedMembersText, StringComparison.InvariantCultureIgnoreCase) >= 0;
                    };
                }
            }
        }

        /// <summary>
        /// Set on the dispatcher by the AvailableUserProfiles setter.
        /// </summary>
        public ICollectionView AvailableUserProfilesView
        {
            get { return (ICollectionView)GetPropertyValue(() => this.AvailableUserProfilesView); }
            set { SetPropertyValue(() => this.AvailableUserProfilesView, value); }
        }

        public ICollectionView AssignedUserProfilesView
        {
            get { return (ICollectionView)GetPropertyValue(() => this.AssignedUserProfilesView); }
            set { SetPropertyValue(() => this.AssignedUserProfilesView, value); }
        }
    }
}
