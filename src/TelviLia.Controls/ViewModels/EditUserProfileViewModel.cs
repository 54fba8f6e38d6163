/*
 * Backs the user profile edit dialog. It loads the user's image, rights and defaults from the
 * profile service, and offers fire, reactivate and delete commands that each set a user right and
 * then run the dialog's OK handler. It also holds the editable profile fields, each stored through
 * GetPropertyValue/SetPropertyValue with a lambda naming the property itself. Some setters
 * cascade: picking a country rebuilds Regions, and changing leave hours or hours per day
 * recomputes the leave in days.
 */
using PrilaVia.Utils;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Core.Services.HolidayService.Dto;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.Groups;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Entities;
using TellaLin.Wpf.Extensions.Entities;
using TellaLin.Wpf.Common.UI.Events;
using EstablishmentView = TellaLin.TelviLia.Controls.Resources.UserProfileView;
using UserRight = TellaLin.Enums.Users.UserRights;

namespace TellaLin.TelviLia.Controls.ViewModels
{
     public partial class EditUserProfileViewModel : TpViewModelBase
     {
         #region Service Members

         /// <summary>
         /// Sets IsLoading, then asks the profile service for the user's image in original format.
         /// The result goes to SetUserProfileImage, and okAction runs only after that, inside the
         /// invoked lambda, so a caller can chain further loads or UI steps after the image is set.
         /// </summary>
         protected void LoadUserProfileImage(Action okAction)
         {
             IsLoading = true;
             UserProfileService.Invoke(s =>
             {
                 // The service takes a list of user ids, so UserId is wrapped in a one-element
                 // list; the out result is discarded.
                 SetUserProfileImage(s.DownloadProfileImages(out _, Authentication, ImageFormat.Original, new[] { UserId }.ToList()));
                 if (okAction != null)
                 {
                     okAction();
                 }
             }, ClientSetting.None);
         }

         /// <summary>
         /// Follows the image loader's pattern: the rights returned for the single UserId go to
         /// SetUserProfileRights, and then the optional callback runs.
         /// </summary>
         protected void LoadUserProfileRights(Action okAction)
         {
             IsLoading = true;
             UserProfileService.Invoke(s =>
             {
                 SetUserProfileRights(s.LoadUserProfileRights(out _, Authentication, new[] { UserId }.ToList()));
                 if (okAction != null)
                 {
                     okAction();
                 }
             }, ClientSetting.None);
         }

         /// <summary>
         /// Only the first defaults record for this user is used. If the service returns null or an
         /// empty list, SetUserProfileDefaults is skipped, but okAction still runs.
         /// </summary>
         protected void LoadUserProfileDefaults(Action okAction)
         {
             IsLoading = true;
             UserProfileService.Invoke(s =>
             {
                 // The null-conditional call keeps a null list from throwing, so FirstOrDefault
                 // yields null for both a null list and an empty one.
                 var defaultData = s.LoadUserProfileDefaults(out _, Authentication, new[] { UserId }.ToList())?.FirstOrDefault();
                 if (defaultData != null)
                 {
                     SetUserProfileDefaults(defaultData);
                 }
                 if (okAction != null)
                 {
                     okAction();
                 }
             }, ClientSetting.None);
         }

         #endregion Service Members

         #region Command

         #region Fire UserProfile Command

         public ICommand FireUserProfileCommand
         {
             get { return GetPropertyValue(() => FireUserProfileCommand); }
             set { SetPropertyValue(() => FireUserProfileCommand, value); }
         }

         public void CanExecuteFireUserProfileCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
         {
             // Enabled only when the current user may manage permissions, is not editing their own
             // login (Authentication.TpUser equal to LogonName blocks it), and a right is selected
             // whose numeric value is zero or more.
             eventArgs.CanExecute = CanManagePermissions && Authentication.TpUser != LogonName && SelectedUserRight != null && SelectedUserRight.Value >= 0;
         }

         public void ExecuteFireUserProfileCommand(object sender, ExecutedRoutedEventArgs eventArgs)
         {
             // Only a Yes answer goes on; No and Cancel leave the selected right and the leaving
             // date as they were.
             var eventMessage = new MessageBoxEvent(EstablishmentView.FireQuestion, EstablishmentView.FireUserProfile, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
             if (EventAggregator.PublishMessage(eventMessage).MessageBoxResult == MessageBoxResult.Yes)
             {
                 // FirstOrDefault leaves SelectedUserRight null if UserRights has no Fired entry.
                 SelectedUserRight = UserRights.FirstOrDefault(ur => ur.Value == UserRight.Fired);
                 // An existing leaving date is kept, and only a missing one is filled with today's
                 // date.
                 DateOfLeaving = DateOfLeaving ?? TimeHelper.Today;
                 // Calling the OK handler directly makes the new right and date go through the
                 // same save-and-close path as a normal OK press.
                 ExecuteOkDialogCommand(sender, eventArgs);// this isn't a common command
             }
         }

         #endregion Fire UserProfile Command

          #region Activate UserProfile Command

         public ICommand ActivateUserProfileCommand
         {
             get { return GetPropertyValue(() => ActivateUserProfileCommand); }
             set { SetPropertyValue(() => ActivateUserProfileCommand, value); }
         }

         public void CanExecuteActivateUserProfileCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
         {
             // Reactivation is offered only for a profile whose selected right is currently
             // Deleted or Fired, and never for one's own login.
             eventArgs.CanExecute = CanManagePermissions && Authentication.TpUser != LogonName && SelectedUserRight != null && (SelectedUserRight.Value == UserRight.Deleted || SelectedUserRight.Value == UserRight.Fired);
         }

         public void ExecuteActivateUserProfileCommand(object sender, ExecutedRoutedEventArgs eventArgs)
         {
             var eventMessage = new MessageBoxEvent(EstablishmentView.RehireQuestion, EstablishmentView.RehireUserProfile, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
             if (EventAggregator.PublishMessage(eventMessage).MessageBoxResult == MessageBoxResult.Yes)
             {
                 // Only the right changes to Normal; DateOfLeaving is not cleared here, so a date
                 // set when firing stays in the data passed to the OK handler.
                 SelectedUserRight = UserRights.FirstOrDefault(ur => ur.Value == UserRight.Normal);
                 ExecuteOkDialogCommand(sender, eventArgs);// this isn't a common command
             }
         }

          #endregion Activate UserProfile Command

          #region Delete UserProfile Command

         public ICommand DeleteUserProfileCommand
         {
             get { return GetPropertyValue(() => DeleteUserProfileCommand); }
             set { SetPropertyValue(() => DeleteUserProfileCommand, value); }
         }

         public void CanExecuteDeleteUserProfileCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
         {
            // Unlike fire and reactivate, delete needs no selected right, only permission and a
            // profile other than one's own.
            eventArgs.CanExecute = CanManagePermissions && Authentication.TpUser != LogonName;
         }

         public void ExecuteDeleteUserProfileCommand(object sender, ExecutedRoutedEventArgs eventArgs)
         {
             var eventMessage = new MessageBoxEvent(EstablishmentView.DeleteQuestion, EstablishmentView.DeleteUserProfile, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
             if (EventAggregator.PublishMessage(eventMessage).MessageBoxResult == MessageBoxResult.Yes)
             {
                 // As with firing, FirstOrDefault leaves the right null if UserRights has no
                 // Deleted entry.
                 SelectedUserRight = UserRights.FirstOrDefault(ur => ur.Value == UserRight.Deleted);
                 ExecuteOkDialogCommand(sender, eventArgs);// this isn't a common command
             }
         }
         #endregion Delete UserProfile Command

         #endregion Command

        #region Properties

        public string CurrentCurrency
        {
            get { return GetPropertyValue(() => CurrentCurrency); }
            set { SetPropertyValue(() => CurrentCurrency, value); }
        }

        public string UserProfileTitle
        {
            get
            {
                // The resource string is formatted with SaveAsName, so the title shows the user
                // name or falls back to the logon name.
                return string.Format(Resources.UserProfileView.UserProfileTitle, SaveAsName);
            }
        }

        // The user name if defined (this is used for display in the title, etc.)
        public string SaveAsName
        {
            get
            {
                // An empty or null UserName falls back to LogonName, for example UserName "" and
                // LogonName "user1" give "user1".
                return string.IsNullOrEmpty(UserName) ? LogonName : UserName;
            }
        }

        public string LogonName
        {
            get { return GetPropertyValue(() => LogonName); }
            set { SetPropertyValue(() => LogonName, value); }
        }

        public string UserCode
        {
            get { return GetPropertyValue(() => UserCode); }
            set { SetPropertyValue(() => UserCode, value); }
        }

        public string PersonnelNumber
        {
            get
            {
                return GetPropertyValue(() => PersonnelNumber);
            }
            set
            {
                SetPropertyValue(() => PersonnelNumber, value);
            }
        }

        public string UserName
        {
            get { return GetPropertyValue(() => UserName); }
            set { SetPropertyValue(() => UserName, value); }
        }

        public string EmailAddress
        {
            get { return GetPropertyValue(() => EmailAddress); }
            set { SetPropertyValue(() => EmailAddress, value); }
        }

        public ObservableCollection<CountryDto> Countries
        {
            get { return GetPropertyValue(() => Countries); }
            set { SetPropertyValue(() => Countries, value); }
        }
        public ObservableCollection<TimeZoneInfo> TimeZones
        {
            get { return GetPropertyValue(() => TimeZones); }
            set { SetPropertyValue(() => TimeZones, value); }
        }

        public TimeZoneInfo SelectedTimeZone
        {
            get { return GetPropertyValue(() => SelectedTimeZone); }
            set { SetPropertyValue(() => SelectedTimeZone, value); }
        }

        public double ChargingJourneyTime
        {
            get { return GetPropertyValue(() => ChargingJourneyTime); }
            set { SetPropertyValue(() => ChargingJourneyTime, value); }
        }

        public CountryDto SelectedCountry
        {
            get { return GetPropertyValue(() => SelectedCountry); }
            set
            {
                // The region list is rebuilt only when SetPropertyValue reports that the value
                // changed, so setting the same country again keeps the user's chosen region.
                if (SetPropertyValue(() => SelectedCountry, value))
                {
                    // A null country leaves the previous Regions and SelectedRegion in place.
                    if (value != null)
                    {
                        if (value.Regions != null)
                        {
                            Regions = new ObservableCollection<RegionDto>(value.Regions);
                            // The first region is preselected, and an empty region list leaves no
                            // selection.
                            SelectedRegion = Regions.Any() ? Regions.First() : null;
                        }
                        else
                        {
                            // An empty collection rather than null gives bindings a list to show
                            // when the country has no regions.
                            Regions = new ObservableCollection<RegionDto>();
                            SelectedRegion = null;
                        }
                    }
                }
            }
        }

        public ObservableCollection<RegionDto> Regions
        {
            get { return GetPropertyValue(() => Regions); }
            set { SetPropertyValue(() => Regions, value); }
        }

        public RegionDto SelectedRegion
        {
            get { return GetPropertyValue(() => SelectedRegion); }
            set { SetPropertyValue(() => SelectedRegion, value); }
        }

        /// <summary>
        /// Departments, branches and teams are wrapped in SelectedResource so each group entry can
        /// carry its own selection state in the view.
        /// </summary>
        public ObservableCollection<SelectedResource<UserGroupDto>> Departments
        {
            get { return GetPropertyValue(() => Departments); }
            set { SetPropertyValue(() => Departments, value); }
        }
        public ObservableCollection<SelectedResource<UserGroupDto>> Branches
        {
            get { return GetPropertyValue(() => Branches); }
            set { SetPropertyValue(() => Branches, value); }
        }
        public SelectedResource<UserGroupDto> SelectedDepartment
        {
            get { return GetPropertyValue(() => SelectedDepartment); }
            set { SetPropertyValue(() => SelectedDepartment, value); }
        }
        public SelectedResource<UserGroupDto> SelectedBranch
        {
            get { return GetPropertyValue(() => SelectedBranch); }
            set { SetPropertyValue(() => SelectedBranch, value); }
        }
        public ObservableCollection<SelectedResource<UserGroupDto>> Teams
        {
            get { return GetPropertyValue(() => Teams); }
            set { SetPropertyValue(() => Teams, value); }
        }
        public SelectedResource<UserGroupDto> SelectedTeam
        {
            get { return GetPropertyValue(() => SelectedTeam); }
            set { SetPropertyValue(() => SelectedTeam, value); }
        }

        public double? AnnualLeave
        {
            // Returns null unless the leave calculation is per hour; the stored hours stay in the
            // property store and reappear when the mode switches back to per hour.
            get { return SelectedLeaveCalculation?.Value == LeaveCalculation.PerHour ? GetPropertyValue(() => AnnualLeave) : null; }
            set
            {
                if (SetPropertyValue(() => AnnualLeave, value))
                {
                    // Guards the division below: with zero or negative hours per day,
                    // AnnualLeaveAsDays keeps its last value.
                    if (LeavePerDay > 0)
                    {
                        if (AnnualLeave.HasValue)
                        {
                            // Example: 200 hours of annual leave at 8 hours per day gives 25 days.
                            AnnualLeaveAsDays = AnnualLeave.Value / LeavePerDay;
                        }
                    }
                }
            }
        }

        public double LeavePerDay
        {
            get { return GetPropertyValue(() => LeavePerDay); }
            set
            {
                // Changing hours per day recomputes the days from the current AnnualLeave. Because
                // that getter is null outside per-hour mode, nothing is recomputed then.
                if (SetPropertyValue(() => LeavePerDay, value))
                {
                    if (LeavePerDay > 0)
                    {
                        if (AnnualLeave.HasValue)
                        {
                            AnnualLeaveAsDays = AnnualLeave.Value / LeavePerDay;
                        }
                    }
                }
            }
        }

        public double PreviousLeavePerDay
        {
            get { return GetPropertyValue(() => PreviousLeavePerDay); }
            set
            {
                if (SetPropertyValue(() => PreviousLeavePerDay, value))
                {
                    // Same zero guard as for annual leave. For example, 16 previous hours at 8
                    // hours per day gives 2 days.
                    if (PreviousLeavePerDay > 0)
                    {
                        if (PreviousLeave.HasValue)
                        {
                            PreviousLeaveAsDays = PreviousLeave.Value / PreviousLeavePerDay;
                        }
                    }
                }
            }
        }

        public bool IsLeaveCalculationPerHour
        {
            // Computed on each read from SelectedLeaveCalculation and not stored; a null selection
            // counts as not per hour.
            get { return SelectedLeaveCalculation?.Value == LeaveCalculation.PerHour; }
        }

        public bool IsPreviousLeaveCalculationPerHour
        {
            // Follows the same rule for the previous period, read from
            // SelectedPreviousLeaveCalculation.
            get { return SelectedPreviousLeaveCalculation?.Value == LeaveCalculation.PerHour; }
        }

        /// <summary>
        /// This selection also decides whether AnnualLeave returns its stored hours or null.
        /// </summary>
        public Resource<LeaveCalculation> SelectedLeaveCalculation
        {
            get { return GetPropertyValue(() => SelectedLeaveCalculation); }
            set { SetPropertyValue(() => SelectedLeaveCalculation, value); }
        }

        #endregion Properties

    }
}
