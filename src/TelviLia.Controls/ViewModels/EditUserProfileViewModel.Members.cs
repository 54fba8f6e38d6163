/*
 * Loads one user's profile into the editor and keeps what was loaded. Initialize registers the
 * commands and builds the fixed option lists. InitializePage then runs the loaders in a fixed
 * sequence, because each later loader is started only from inside the continuation handed to the
 * one before. The Original… properties hold the data as loaded, and the set helpers store them
 * while copying their values into the bound selection properties. The set helpers look values up
 * in the option lists, so Initialize must have run before any load completes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using Ninject;
using PrilaVia.Utils.IoC;
using TellaLin.Business.Client;
using TellaLin.Core.Services.CustomFieldService.Dto;
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.Groups;
using TellaLin.Enums.Users;
using TellaLin.TelviLia.Controls.Controls.SalaryExportFields;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Entities;
using TellaLin.Wpf.Extensions.Entities;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    public partial class EditUserProfileViewModel : TpViewModelBase
    {
        /// <summary>
        /// Backing field for SalaryExportFields. It stays null until the property is first read.
        /// </summary>
        private SalaryExportFieldsViewModel salaryExportFields;

        /// <summary>
        /// Each service delegate is resolved from the Ninject kernel on every access and not
        /// cached. Callers invoke the returned delegate with a callback that receives the service.
        /// </summary>
        private UserProfileServiceDelegate UserProfileService => IoC.Kernel.Get<UserProfileServiceDelegate>();
        private AuthenticationServiceDelegate AuthenticationService => IoC.Kernel.Get<AuthenticationServiceDelegate>();
        private CustomFieldServiceDelegate CustomFieldService => IoC.Kernel.Get<CustomFieldServiceDelegate>();
        private UserGroupServiceDelegate UserGroupService => IoC.Kernel.Get<UserGroupServiceDelegate>();
        private WorkModelServiceDelegate WorkModelService => IoC.Kernel.Get<WorkModelServiceDelegate>();
        private HolidayServiceDelegate HolidayService => IoC.Kernel.Get<HolidayServiceDelegate>();

        /// <summary>The profile as loaded; the save steps send only what differs from it.</summary>
        private UserProfileDetailsDto OriginalUserProfileDetails { get; set; }
        /// <summary>
        /// The rights, sensitive data, defaults, image bytes and group assignments as loaded, kept
        /// beside the details for the same comparison.
        /// </summary>
        private UserProfileRightsDto OriginalUserProfileRights { get; set; }
        private UserProfileSensitiveDto OriginalUserProfileSensitives { get; set; }
        private UserProfileDefaultsDto OriginalUserProfileDefaults { get; set; }
        private byte[] OriginalImageData { get; set; }
        private List<UserGroupAssignmentDto> OriginalUserGroupAssignments { get; set; }

        /// <summary>
        /// The option lists built here must exist before the loaders finish, since
        /// SetUserProfileRights searches UserRights and SetUserProfileDefaults searches
        /// PreviousLeaveCalculationTypes.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            FireUserProfileCommand = RegisterCommand(ExecuteFireUserProfileCommand, CanExecuteFireUserProfileCommand);
            ActivateUserProfileCommand = RegisterCommand(ExecuteActivateUserProfileCommand, CanExecuteActivateUserProfileCommand);
            DeleteUserProfileCommand = RegisterCommand(ExecuteDeleteUserProfileCommand, CanExecuteDeleteUserProfileCommand);
            // The choices the loaders select from, under their localized texts. The leave lists are those of
            // the yearly summary: days or hours; carry forward at the beginning of a month; expiry instantly,
            // at the end of a month or never. Contracts, overtime limitations and rights are the profile
            // export's lists (the rights with Deleted, which the delete command selects), the wage payments
            // those of the monthly analysis (034 AnalyseFrame).
            LeaveCalculationTypes = LeaveCalculationResources();
            // Registers IsLeaveCalculationPerHour as depending on SelectedLeaveCalculation.
            AddPropertyChangedNotification(() => SelectedLeaveCalculation, () => IsLeaveCalculationPerHour);
            // LeaveCalculationResources returns a new collection on each call, so the current and
            // previous leave selectors never share Resource instances.
            PreviousLeaveCalculationTypes = LeaveCalculationResources();
            AddPropertyChangedNotification(() => SelectedPreviousLeaveCalculation, () => IsPreviousLeaveCalculationPerHour);
            WorkContracts = ResourcesOf(UserProfileExportImportService.workContractList);
            // The text for a fixed quota until the limit selects the value
            // BasedOnChangingQuotaOfHoursUntilLimit.
            WagePayments = new ObservableCollection<Resource<WagePayment>>
            {
                new Resource<WagePayment>(WagePaymentRes.BasedOnWorkingTimeModel, WagePayment.BasedOnWorkingTimeModel),
                new Resource<WagePayment>(WagePaymentRes.BasedOnFixedQuotaOfHours, WagePayment.BasedOnFixedQuotaOfHours),
                new Resource<WagePayment>(WagePaymentRes.BasedOnFixedQuotaOfHoursUntilLimit, WagePayment.BasedOnChangingQuotaOfHoursUntilLimit),
                new Resource<WagePayment>(WagePaymentRes.BasedOnMaxQuotaOfHours, WagePayment.BasedOnMaxQuotaOfHours)
            };
            // All five flags are registered as depending on the wage payment selection,
            // CanCalculateSurplusTime among them.
            AddPropertyChangedNotification(() => SelectedWagePayment, () => IsWageBasedOnFixedHourQuota, () => IsWageBasedOnMaxQuotaOfHours,
                () => IsWageBasedOnMaxQuotaOfHoursUntilLimit, () => IsWageBasedOnFixedOrMaxHourQuota, () => CanCalculateSurplusTime);
            OvertimeLimitations = ResourcesOf(UserProfileExportImportService.overtimeCutModeList);
            // Month names come from the current culture's date format, so the texts follow the
            // user's language.
            var monthNames = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
            // Month numbers 1 to 12 are cast directly to the enum. For example, month 3 gives the
            // third month's name with value (LeaveCarryForward)3.
            LeaveCarryForwards = new ObservableCollection<Resource<LeaveCarryForward>>(Enumerable.Range(1, 12).Select(month =>
                new Resource<LeaveCarryForward>(string.Format(LeaveCarryForwardRes.Item, monthNames.GetMonthName(month)), (LeaveCarryForward)month)));
            // The result has 14 entries: Instantly first, then the twelve months in order, then
            // Never last.
            LeaveExpirations = new ObservableCollection<Resource<LeaveExpiration>>(Enumerable.Range(1, 12).Select(month =>
                    new Resource<LeaveExpiration>(string.Format(LeaveExpirationRes.Item, monthNames.GetMonthName(month)), (LeaveExpiration)month))
                .Prepend(new Resource<LeaveExpiration>(LeaveExpirationRes.Instantly, LeaveExpiration.Instantly))
                .Append(new Resource<LeaveExpiration>(LeaveExpirationRes.Never, LeaveExpiration.Never)));
            // Deleted is appended after the export list's rights, so it appears last.
            UserRights = ResourcesOf(UserProfileExportImportService.userRightsList.Append(Tuple.Create(TellaLin.Enums.Users.UserRights.Deleted, UserRightsRes.Deleted)));
            // Lists the time zones known to the local system.
            TimeZones = new ObservableCollection<TimeZoneInfo>(TimeZoneInfo.GetSystemTimeZones());
        }

        /// <summary>Takes the authentication and user of the message and loads the profile: countries and groups first, which the details select from.</summary>
        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            // For any other message, nothing is set and nothing is loaded.
            if (extraData is NavigateToEditUserProfile message)
            {
                Authentication = message.Authentication;
                UserId = message.UserId;
                // Every step starts from inside the previous step's callback, so the order is
                // fixed. The salary export fields take a success and an error callback. On error,
                // their Error is copied here and the current work model is not loaded.
                LoadCountryDefinition(() => ComposeSearchResources(() => LoadUserProfileDetails(() => LoadUserGroupAssignments(() =>
                    LoadUserProfileRights(() => LoadUserProfileDefaults(() => LoadUserProfileImage(() =>
                        SalaryExportFields.LoadSalaryExportFields(UserId, () => LoadCurrentWorkmodel(() => { }), () => Error = SalaryExportFields.Error))))))));
            }
        }

        /// <summary>
        /// The tuples are (value, text), and Resource takes the text first, so the items are
        /// swapped when mapped.
        /// </summary>
        private static ObservableCollection<Resource<T>> ResourcesOf<T>(IEnumerable<Tuple<T, string>> texts) =>
            new ObservableCollection<Resource<T>>(texts.Select(t => new Resource<T>(t.Item2, t.Item1)));

        /// <summary>
        /// Returns a fresh collection each call. Days comes first, then Hours.
        /// </summary>
        private static ObservableCollection<Resource<LeaveCalculation>> LeaveCalculationResources() => new ObservableCollection<Resource<LeaveCalculation>>
        {
            new Resource<LeaveCalculation>(LeaveCalculationRes.Days, LeaveCalculation.Days),
            new Resource<LeaveCalculation>(LeaveCalculationRes.Hours, LeaveCalculation.Hours)
        };

        /// <summary>Salary export fields of the edited user, created with the authentication at first use.</summary>
        public SalaryExportFieldsViewModel SalaryExportFields => salaryExportFields ??= new SalaryExportFieldsViewModel(Authentication);

        public ObservableCollection<CustomFieldContentDto> CustomFieldContent
        {
            // While nothing is set, each read returns a new empty collection that is not stored.
            // Readers never see null, but that collection is discarded.
            get { return GetPropertyValue(() => CustomFieldContent) ?? new ObservableCollection<CustomFieldContentDto>(); }
            set { SetPropertyValue(() => CustomFieldContent, value); }
        }

        /// <summary>The lower overtime limit applies to partially paid overtime only.</summary>
        public bool CanCalculateSurplusTime => SelectedWagePayment?.Value == WagePayment.PartialPaid;

        /// <summary>
        /// Only the first image is used. A null or empty list sets OriginalImageData to null and
        /// leaves ProfileImage as it was.
        /// </summary>
        private void SetUserProfileImage(List<UserProfileImageDto> images)
        {
            OriginalImageData = images?.FirstOrDefault()?.ImageData;
            if (OriginalImageData != null)
            {
                // OnLoad decodes the whole image during creation, so the memory stream is no
                // longer needed afterwards. Freezing makes the bitmap immutable, which lets WPF
                // use it from a thread other than the one that created it.
                var image = BitmapFrame.Create(new MemoryStream(OriginalImageData), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                image.Freeze();
                ProfileImage = image;
            }
        }

        private void SetUserProfileRights(List<UserProfileRightsDto> rights)
        {
            // Only the first rights entry counts. With none, both the original and
            // SelectedUserRight become null.
            OriginalUserProfileRights = rights?.FirstOrDefault();
            SelectedUserRight = UserRights.FirstOrDefault(ur => ur.Value == OriginalUserProfileRights?.UserRights);
        }

        /// <summary>
        /// The data argument is dereferenced directly, so it must not be null.
        /// </summary>
        private void SetUserProfileDefaults(UserProfileDefaultsDto data)
        {
            OriginalUserProfileDefaults = data;
            DefaultsAreLocked = data.IsLocked;
            PreviousOvertime = data.PreviousOvertime;
            PreviousSickdays = data.PreviousSickdays;
            PreviousLeaveAvailable = data.LeaveSettting == LeaveSettting.Available;
            PreviousLeavePerDay = data.LeavePerDay;
            // Before Initialize, PreviousLeaveCalculationTypes is null and the selection becomes
            // null.
            SelectedPreviousLeaveCalculation = PreviousLeaveCalculationTypes?.FirstOrDefault(lc => lc.Value == data.LeaveCalculation);
            // The available setting shows additional leave; any other setting shows remaining
            // leave. For example, Available with AdditionalLeave 5 and RemainingLeave 3 gives
            // PreviousLeave 5.
            PreviousLeave = PreviousLeaveAvailable ? data.AdditionalLeave : data.RemainingLeave;
            PreviousLeaveAsDays = PreviousLeaveAvailable ? data.AdditionalLeaveAsDays : data.RemainingLeaveAsDays;
        }

        /// <summary>Marks and selects the primary team, department and branch of the loaded assignments.</summary>
        private void InitializeGroupInfoCollections()
        {
            SelectedTeam = SelectPrimaryGroup(Teams, GroupType.Team);
            SelectedDepartment = SelectPrimaryGroup(Departments, GroupType.Department);
            SelectedBranch = SelectPrimaryGroup(Branches, GroupType.Branch);
        }

        private SelectedResource<UserGroupDto> SelectPrimaryGroup(IEnumerable<SelectedResource<UserGroupDto>> groups, GroupType groupType)
        {
            // Takes the first assignment of the given type flagged as primary. If no assignments
            // are stored, primaryId is null.
            var primaryId = OriginalUserGroupAssignments?.FirstOrDefault(a => a.GroupType == groupType && a.IsPrimaryGroup)?.GroupId;
            var primary = groups?.FirstOrDefault(g => g.Value.Id == primaryId);
            if (primary != null)
            {
                // The match is also marked selected within its list, so the list and the returned
                // selection agree.
                primary.IsSelected = true;
            }
            return primary;
        }
    }
}
