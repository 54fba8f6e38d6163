/*
 * Holds the employment, working-time, overtime, leave, password and permission properties of the
 * profile-editing view model, as one part of a partial class. Stored values are read and written
 * through the base class's GetPropertyValue and SetPropertyValue, each keyed by an expression
 * naming the property. Each option collection is paired with a Selected property that holds the
 * chosen entry. The read-only flags are computed fresh on every read from those selections, from
 * Authentication and from IsTellaLinMultiUser. Setting PreviousLeave also derives
 * PreviousLeaveAsDays whenever PreviousLeavePerDay is positive.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;

using UI = TellaLin.Wpf.Common.UI.Core;
using UIE = TellaLin.Wpf.Common.UI.Entities;
using TpEnums = TellaLin.Enums;

using TpDtoAuth = TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    public partial class EditUserProfileViewModel : UI.TpViewModelBase
    {
        #region --- Properties ---

        public ObservableCollection<UIE.Resource<TpEnums.Users.LeaveCalculation>> LeaveCalculationTypes {
            get => GetPropertyValue(() => LeaveCalculationTypes);
            set => SetPropertyValue(() => LeaveCalculationTypes, value);
        }

        /// <summary>
        /// The chosen previous leave calculation, picked from PreviousLeaveCalculationTypes rather
        /// than from LeaveCalculationTypes.
        /// </summary>
        public UIE.Resource<TpEnums.Users.LeaveCalculation> SelectedPreviousLeaveCalculation {
            get => GetPropertyValue(() => SelectedPreviousLeaveCalculation);
            set => SetPropertyValue(() => SelectedPreviousLeaveCalculation, value);
        }

        public ObservableCollection<UIE.Resource<TpEnums.Users.LeaveCalculation>> PreviousLeaveCalculationTypes {
            get => GetPropertyValue(() => PreviousLeaveCalculationTypes);
            set => SetPropertyValue(() => PreviousLeaveCalculationTypes, value);
        }

        public ObservableCollection<UIE.Resource<TpEnums.Users.WorkContract>> WorkContracts {
            get => GetPropertyValue(() => WorkContracts);
            set => SetPropertyValue(() => WorkContracts, value);
        }

        public double PaidTime {
            get => GetPropertyValue(() => PaidTime);
            set => SetPropertyValue(() => PaidTime, value);
        }

        public UIE.Resource<TpEnums.Users.WorkContract> SelectedWorkContract {
            get => GetPropertyValue(() => SelectedWorkContract);
            set => SetPropertyValue(() => SelectedWorkContract, value);
        }

        public ObservableCollection<UIE.Resource<TpEnums.Users.WagePayment>> WagePayments {
            get => GetPropertyValue(() => WagePayments);
            set => SetPropertyValue(() => WagePayments, value);
        }

        public UIE.Resource<TpEnums.Users.WagePayment> SelectedWagePayment {
            get => GetPropertyValue(() => SelectedWagePayment);
            set => SetPropertyValue(() => SelectedWagePayment, value);
        }

        public double LowerOvertimeLimit {
            get => GetPropertyValue(() => LowerOvertimeLimit);
            set => SetPropertyValue(() => LowerOvertimeLimit, value);
        }

        /// <summary>
        /// Copies SelectedWagePayment into a local once, so the null check and the comparison read
        /// the same value. A null selection yields false.
        /// </summary>
        public bool IsWageBasedOnMaxQuotaOfHours {
            get {
                var wagePayment = SelectedWagePayment;

                return wagePayment != null &&
                    wagePayment.Value == TpEnums.Users.WagePayment.MaxQuotaOfHours;
            }
        }

        public bool IsWageBasedOnFixedHourQuota {
            get {
                var wagePayment = SelectedWagePayment;

                return wagePayment != null &&
                    wagePayment.Value == TpEnums.Users.WagePayment.FixedHourQuota;
            }
        }

        /// <summary>
        /// True for any of the three quota-based wage payment kinds. When nothing is selected, each
        /// part returns false because each checks for null.
        /// </summary>
        public bool IsWageBasedOnFixedOrMaxHourQuota {
            get => IsWageBasedOnFixedHourQuota || IsWageBasedOnMaxQuotaOfHours || IsWageBasedOnMaxQuotaOfHoursUntilLimit;
        }

        public bool IsWageBasedOnMaxQuotaOfHoursUntilLimit {
            get {
                var wagePayment = SelectedWagePayment;

                return wagePayment != null &&
                    wagePayment.Value == TpEnums.Users.WagePayment.MaxQuotaOfHoursUntilLimit;
            }
        }

        public bool WorkingTimeModelShortTimeWork {
            get => GetPropertyValue(() => WorkingTimeModelShortTimeWork);
            set => SetPropertyValue(() => WorkingTimeModelShortTimeWork, value);
        }

        public DateTime WorkingTimeModelValidSince {
            get => GetPropertyValue(() => WorkingTimeModelValidSince);
            set => SetPropertyValue(() => WorkingTimeModelValidSince, value);
        }

        public double WorkingTimeModelDaysPerWeek {
            get => GetPropertyValue(() => WorkingTimeModelDaysPerWeek);
            set => SetPropertyValue(() => WorkingTimeModelDaysPerWeek, value);
        }

        public double WorkingTimeModelHoursPerWeek {
            get => GetPropertyValue(() => WorkingTimeModelHoursPerWeek);
            set => SetPropertyValue(() => WorkingTimeModelHoursPerWeek, value);
        }

        public ObservableCollection<UIE.Resource<TpEnums.Users.OvertimeCutMode>> OvertimeLimitations {
            get => GetPropertyValue(() => OvertimeLimitations);
            set => SetPropertyValue(() => OvertimeLimitations, value);
        }

        public UIE.Resource<TpEnums.Users.OvertimeCutMode> SelectedOvertimeLimitation {
            get => GetPropertyValue(() => SelectedOvertimeLimitation);
            set => SetPropertyValue(() => SelectedOvertimeLimitation, value);
        }

        public double OvertimeLimitStartsAt {
            get => GetPropertyValue(() => OvertimeLimitStartsAt);
            set => SetPropertyValue(() => OvertimeLimitStartsAt, value);
        }

        public bool ExceptionForMinusWorkingTimeAccount {
            get => GetPropertyValue(() => ExceptionForMinusWorkingTimeAccount);
            set => SetPropertyValue(() => ExceptionForMinusWorkingTimeAccount, value);
        }

        public double OvertimeLimitThrough {
            get => GetPropertyValue(() => OvertimeLimitThrough);
            set => SetPropertyValue(() => OvertimeLimitThrough, value);
        }

        public bool AdditionalOvertimeGetsPaid {
            get => GetPropertyValue(() => AdditionalOvertimeGetsPaid);
            set => SetPropertyValue(() => AdditionalOvertimeGetsPaid, value);
        }

        public ObservableCollection<UIE.Resource<TpEnums.Users.LeaveCarryForward>> LeaveCarryForwards {
            get => GetPropertyValue(() => LeaveCarryForwards);
            set => SetPropertyValue(() => LeaveCarryForwards, value);
        }

        public UIE.Resource<TpEnums.Users.LeaveCarryForward> SelectedLeaveCarryForward {
            get => GetPropertyValue(() => SelectedLeaveCarryForward);
            set => SetPropertyValue(() => SelectedLeaveCarryForward, value);
        }

        public ObservableCollection<UIE.Resource<TpEnums.Users.LeaveExpiration>> LeaveExpirations {
            get => GetPropertyValue(() => LeaveExpirations);
            set => SetPropertyValue(() => LeaveExpirations, value);
        }

        public UIE.Resource<TpEnums.Users.LeaveExpiration> SelectedLeaveExpiration {
            get => GetPropertyValue(() => SelectedLeaveExpiration);
            set => SetPropertyValue(() => SelectedLeaveExpiration, value);
        }

        public double AnnualLeaveAsDays {
            get => GetPropertyValue(() => AnnualLeaveAsDays);
            set => SetPropertyValue(() => AnnualLeaveAsDays, value);
        }

        public double PreviousSickdays {
            get => GetPropertyValue(() => PreviousSickdays);
            set => SetPropertyValue(() => PreviousSickdays, value);
        }

        public double PreviousOvertime {
            get => GetPropertyValue(() => PreviousOvertime);
            set => SetPropertyValue(() => PreviousOvertime, value);
        }

        public bool PreviousLeaveAvailable {
            get => GetPropertyValue(() => PreviousLeaveAvailable);
            set => SetPropertyValue(() => PreviousLeaveAvailable, value);
        }

        /// <summary>
        /// Entering previous leave also fills in PreviousLeaveAsDays. The conversion runs in this
        /// direction only, since the PreviousLeaveAsDays setter does not write back here.
        /// </summary>
        public double? PreviousLeave {
            get => GetPropertyValue(() => PreviousLeave);
            set {
                // The days conversion runs only when SetPropertyValue returns true.
                if (SetPropertyValue(() => PreviousLeave, value)) {
                    // A per-day value of zero or less, or a cleared (null) PreviousLeave, leaves
                    // PreviousLeaveAsDays at its last value. This also rules out a division by
                    // zero.
                    if (PreviousLeavePerDay > 0.0) {
                        if (PreviousLeave.HasValue) {
                            // For example, PreviousLeave 16 with PreviousLeavePerDay 8 gives
                            // PreviousLeaveAsDays 2.
                            PreviousLeaveAsDays = PreviousLeave.Value / PreviousLeavePerDay;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// It can also be set on its own. That change does not alter PreviousLeave.
        /// </summary>
        public double PreviousLeaveAsDays {
            get => GetPropertyValue(() => PreviousLeaveAsDays);
            set => SetPropertyValue(() => PreviousLeaveAsDays, value);
        }

        public ObservableCollection<UIE.Resource<TpEnums.Users.UserRights>> UserRights {
            get => GetPropertyValue(() => UserRights);
            set => SetPropertyValue(() => UserRights, value);
        }

        public UIE.Resource<TpEnums.Users.UserRights> SelectedUserRight {
            get {
                var selectedUserRight = GetPropertyValue(() => SelectedUserRight);

                // With no explicit selection, falls back to the Inactive entry of UserRights, so
                // dependants such as IsTellaLinMultiUserAndActive read an unset profile as
                // inactive. UserRights must be populated before this getter is read, because a
                // null collection throws here; if it has no Inactive entry, the result is null.
                return
                    selectedUserRight ??
                    UserRights.FirstOrDefault((ur) => ur.Value == TpEnums.Users.UserRights.Inactive);
            }
            // Storing null does not make the getter return null: the next read falls back to the
            // Inactive entry again.
            set => SetPropertyValue(() => SelectedUserRight, value);
        }

        /// <summary>
        /// Counts Employee, Wage and Occasional contracts as employed. Freelancer, any other
        /// contract value, and a missing selection give false.
        /// </summary>
        public bool IsTellaLinMultiUserAndEmployed {
            get => IsTellaLinMultiUser &&
                SelectedWorkContract is not null &&
                (SelectedWorkContract.Value == TpEnums.Users.WorkContract.Employee ||
                SelectedWorkContract.Value == TpEnums.Users.WorkContract.Wage ||
                SelectedWorkContract.Value == TpEnums.Users.WorkContract.Occasional);
        }

        /// <summary>
        /// Reads the SelectedUserRight getter twice, so its Inactive fallback runs on each read.
        /// Because of the short-circuit, UserRights must be non-null only when IsTellaLinMultiUser
        /// is true. If no right is selected and UserRights has no Inactive entry, the result is
        /// false.
        /// </summary>
        public bool IsTellaLinMultiUserAndActive {
            get => IsTellaLinMultiUser &&
                SelectedUserRight is not null &&
                SelectedUserRight.Value != TpEnums.Users.UserRights.Inactive;
        }

        /// <summary>
        /// The null-conditional operator turns a missing contract into a null that matches neither
        /// Wage nor Occasional, so the result is false.
        /// </summary>
        public bool IsTellaLinMultiUserAndWageWorker {
            get {
                return
                    IsTellaLinMultiUser &&
                    (SelectedWorkContract?.Value == TpEnums.Users.WorkContract.Wage ||
                    SelectedWorkContract?.Value == TpEnums.Users.WorkContract.Occasional);
            }
        }

        /// <summary>
        /// Authentication is checked for null before Permissions is read. Permissions itself is
        /// dereferenced without a check.
        /// </summary>
        public bool IsTellaLinMultiUserAndCanAccessSalaryExportTypes {
            get => IsTellaLinMultiUser &&
                Authentication is not null &&
                Authentication.Permissions.Contains("salaryExport@access");
        }

        /// <summary>
        /// Outside multi-user mode this is false without reading the contract or the permissions.
        /// Inside it, the contract must be Employee and CanAccessUserProfileSensitives must hold.
        /// </summary>
        public bool IsTellaLinMultiUserAndEmployeeAndCanAccessSensitiveData {
            get {
                if (IsTellaLinMultiUser) {
                    return
                        SelectedWorkContract?.Value == TpEnums.Users.WorkContract.Employee &&
                        CanAccessUserProfileSensitives;
                }

                return false;
            }
        }

        /// <summary>
        /// Same rule as the employee variant, but it requires a Freelancer contract.
        /// </summary>
        public bool IsTellaLinMultiUserAndFreelancerAndCanAccessSensitiveData {
            get {
                if (IsTellaLinMultiUser) {
                    return
                        SelectedWorkContract?.Value == TpEnums.Users.WorkContract.Freelancer &&
                        CanAccessUserProfileSensitives;
                }

                return false;
            }
        }

        /// <summary>
        /// PasswordRepeat is a separate stored property, and the two are not compared to each other
        /// here.
        /// </summary>
        public string Password {
            get => GetPropertyValue(() => Password);
            set => SetPropertyValue(() => Password, value);
        }

        public string PasswordRepeat {
            get => GetPropertyValue(() => PasswordRepeat);
            set => SetPropertyValue(() => PasswordRepeat, value);
        }

        /// <summary>
        /// Builds a new TpAuthentication from the current Authentication on every read. Identity is
        /// set to the edited profile's original logon name only when that name differs from the
        /// signed-in TpUser. When the user is editing their own profile, Identity is the empty
        /// string. Authentication and OriginalUserProfileDetails are both dereferenced without a
        /// null check.
        /// </summary>
        private TpDtoAuth.TpAuthentication IdentityAuthentication => new TpDtoAuth.TpAuthentication(Authentication) {
            Identity = Authentication.TpUser != OriginalUserProfileDetails.LogonName ? OriginalUserProfileDetails.LogonName : string.Empty,
        };

        /// <summary>
        /// Access and manage are checked against separate permission strings, and neither flag
        /// implies the other here.
        /// </summary>
        public bool CanAccessUserProfile {
            get => Authentication is not null && Authentication.Permissions.Contains("userProfiles@access");
        }

        public bool CanManageUserProfile {
            get => Authentication is not null && Authentication.Permissions.Contains("userProfiles@manage");
        }

        /// <summary>
        /// Unlike the plain profile permissions, both sensitive-data flags also require
        /// IsTellaLinMultiUser, so outside multi-user mode they are false even when the permission
        /// is granted.
        /// </summary>
        public bool CanAccessUserProfileSensitives {
            get => Authentication is not null && Authentication.Permissions.Contains("userSensitive@access") && IsTellaLinMultiUser;
        }

        public bool CanManageUserProfileSensitives {
            get => Authentication is not null && Authentication.Permissions.Contains("userSensitive@manage") && IsTellaLinMultiUser;
        }

        public bool CanManagePermissions {
            get => Authentication is not null && Authentication.Permissions.Contains("permissions@manage");
        }

        /// <summary>
        /// Requires the currently selected right to be active and the original stored right to be
        /// Unknown. When OriginalUserProfileRights is null, the lifted comparison is false, so
        /// deactivation is not offered.
        /// </summary>
        public bool CanDeactivateUser {
            get => IsTellaLinMultiUserAndActive &&
                OriginalUserProfileRights?.UserRights == TpEnums.Users.UserRights.Unknown;
        }
        #endregion
    }
}
