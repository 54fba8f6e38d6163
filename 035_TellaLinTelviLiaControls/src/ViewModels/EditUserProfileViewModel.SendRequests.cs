/*
 * Sends the edited user profile to the services in separate saves: the new password through
 * ITpAuthenticationService, and rights, sensitive data, details, defaults and the profile image
 * through IUserProfileService. Each public method copies the view model's current properties into
 * a DTO inside SecuredWpfCall and starts the Begin call. Its callback finishes the call through
 * SecuredWebCall, clears IsLoading and passes the result to EvaluateFault. EvaluateFault also gets
 * a DynamicCommand that calls the same method again with the same okAction, so a retry rebuilds
 * the request from the properties as they are at that time. okAction runs only when EvaluateFault
 * returns true.
 */
using System;
using System.Collections.Generic;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Core.Wcf.Client.AuthenticationService;
using TellaLin.Core.Wcf.Client.UserProfileService;
using TellaLin.Enums.Users;
using TellaLin.MVVM.Commands;
using TellaLin.Wpf.Common.UI.Core;
using PrilaVia.Utils;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    public partial class EditUserProfileViewModel : TpViewModelBase
    {
        #region SendRequests

        //Save new password
        public void SaveNewPassword(Action okAction)
        {
            SecuredWpfCall<ITpAuthenticationService>(service =>
            {
                // The authentication object is captured before the call, so the callback checks
                // and updates the same object the request was sent with, even if
                // IdentityAuthentication returns another one by then.
                TpAuthentication tempAuthentication = IdentityAuthentication;
                // The password is sent as the value Md5Crypt.ComputeHash returns for Password. The
                // same value is stored back into Authentication after success.
                var newPassword = Md5Crypt.ComputeHash(Password);

                service.BeginSetPassword(
                    tempAuthentication,
                    newPassword,
                    @async =>
                    {
                        TpFault fault = null;

                        // EndSetPassword returns the fault, while the profile saves below hand it
                        // out through an out parameter. In both cases the local fault stays null
                        // unless the End call assigns it.
                        bool completed = SecuredWebCall(service, () => fault = service.EndSetPassword(@async));

                        // IsLoading is cleared before the outcome is evaluated, so it is reset on
                        // success and on failure alike.
                        IsLoading = false;

                        if (EvaluateFault(completed, fault, new DynamicCommand((x) => SaveNewPassword(okAction)), tempAuthentication))
                        {
                            // When the captured authentication has an empty or whitespace
                            // Identity, the new hash replaces Authentication.TpHashedPwd. When
                            // Identity is set, Authentication is left unchanged.
                            if (string.IsNullOrWhiteSpace(tempAuthentication.Identity))
                            {
                                Authentication.TpHashedPwd = newPassword;
                            }
                            okAction();
                        }
                    },
                    null
                );
            });
        }

        //Save user profile rights
        public void SaveUserProfileRights(Action okAction)
        {
            // A freshly constructed DTO whose UserRights value is what gets sent when
            // SelectedUserRight is null.
            UserProfileRightsDto data = new UserProfileRightsDto();
            SecuredWpfCall<IUserProfileService>(service =>
            {
                TpAuthentication authentication = Authentication;
                // The rights of UserId are sent as a one-element list. For example, with no right
                // selected, UserRights carries whatever a new UserProfileRightsDto holds.
                UserProfileRightsDto rights = new UserProfileRightsDto
                {
                    Id = UserId,
                    LogonName = LogonName,
                    UserName = UserName,
                    Email = EmailAddress,
                    UserRights = SelectedUserRight == null ? data.UserRights : SelectedUserRight.Value,
                };
                service.BeginSaveUserProfileRights(
                    authentication,
                    new List<UserProfileRightsDto> { rights },
                    @async =>
                    {
                        TpFault fault = null;

                        // The fault comes back through the out parameter into the local variable
                        // that EvaluateFault reads.
                        bool completed = SecuredWebCall(service, () => service.EndSaveUserProfileRights(out fault, @async));

                        IsLoading = false;

                        if (EvaluateFault(completed, fault, new DynamicCommand((x) => SaveUserProfileRights(okAction)), authentication))
                            okAction();
                    },
                    null);
            });
        }

        //Save user profile sensitive
        public void SaveUserProfileSensitives(Action okAction)
        {
            SecuredWpfCall<IUserProfileService>(service =>
            {
                TpAuthentication authentication = Authentication;
                // Every sensitive field is copied exactly as the view model holds it, without
                // defaults, and only this user's DTO goes into the list.
                UserProfileSensitiveDto data = new UserProfileSensitiveDto
                {
                    Id = UserId,
                    LogonName = LogonName,
                    BirthName = BirthName,
                    PrivatePostalAddress = PrivatePostalAddress,
                    Birthday = Birthday,
                    Birthplace = Birthplace,
                    Nationality = Nationality,
                    DateOfJoining = DateOfJoining,
                    DateOfLeaving = DateOfLeaving,
                    InsurancePolicyNumber = InsurancePolicyNumber,
                    IsMainJob = IsMainJob,
                    HasOtherJobs = HasOtherJobs,
                    JobDescription = JobDescription,
                    BankingInstitut = BankingInstitut,
                    InternationalBankAccountNumber = InternationalBankAccountNumber,
                    BankIdentifierCode = BankIdentifierCode,
                    HourlyWage = HourlyWage,
                    Salary = Salary,
                    FurtherUserInformation = FurtherUserInformation
                };
                service.BeginSaveUserProfileSensitive(
                    authentication,
                    new List<UserProfileSensitiveDto> { data },
                    @async =>
                    {
                        TpFault fault = null;

                        bool completed = SecuredWebCall(service, () => service.EndSaveUserProfileSensitive(out fault, @async));

                        IsLoading = false;

                        if (EvaluateFault(completed, fault, new DynamicCommand((x) => SaveUserProfileSensitives(okAction)), authentication))
                            okAction();
                    },
                    null);
            });
        }

        //Save user profile details
        public void SaveUserProfileDetails(Action okAction)
        {
            // Supplies the fallback values for every selection below that is null, taken from a
            // new UserProfileDetailsDto.
            UserProfileDetailsDto data = new UserProfileDetailsDto();
            SecuredWpfCall<IUserProfileService>(service =>
            {
                TpAuthentication authentication = Authentication;
                // A null work contract, overtime limitation, leave carry forward, leave expiration
                // or leave calculation each falls back to the value in data. A null
                // SelectedTimeZone sends an empty string as TimeZone.
                UserProfileDetailsDto details = new UserProfileDetailsDto
                {
                    Id = UserId,
                    LogonName = LogonName,
                    PersonnelNumber = PersonnelNumber,
                    UserName = UserName,
                    Email = EmailAddress,
                    Country = SelectedCountry,
                    UserCode = UserCode,
                    Region = SelectedRegion,
                    WorkContract = SelectedWorkContract == null ? data.WorkContract : SelectedWorkContract.Value,
                    ChargingJourneyTime = ChargingJourneyTime,
                    OvertimeCutMode = SelectedOvertimeLimitation == null ? data.OvertimeCutMode : SelectedOvertimeLimitation.Value,
                    OvertimeStartsAt = OvertimeLimitStartsAt,
                    ExceptionForMinusWorkingTimeAccount = ExceptionForMinusWorkingTimeAccount,
                    MaximumOvertime = OvertimeLimitThrough,
                    IsOvertimeAboveLimitPaid = AdditionalOvertimeGetsPaid,
                    LeaveCarryForward = SelectedLeaveCarryForward == null ? data.LeaveCarryForward : SelectedLeaveCarryForward.Value,
                    LeaveExpiration = SelectedLeaveExpiration == null ? data.LeaveExpiration : SelectedLeaveExpiration.Value,
                    LeaveCalculation = SelectedLeaveCalculation == null ? data.LeaveCalculation : SelectedLeaveCalculation.Value,
                    LeavePerDay = LeavePerDay,
                    AnnualLeave = AnnualLeave,
                    AnnualLeaveAsDays = AnnualLeaveAsDays,
                    TimeZone = SelectedTimeZone?.Id ?? string.Empty,
                    LowerOvertimeLimit = LowerOvertimeLimit
                };
                // PaidTime is sent only when the work contract is Model or FreeWorker and the wage
                // payment is MonthlyFlatRate, HourlyWage or Salary; in every other case it is
                // null. For example, contract FreeWorker with HourlyWage sends PaidTime. Contract
                // FreeWorker with no wage payment selected, or no contract selected, sends null.
                details.PaidTime = (SelectedWorkContract == null || SelectedWorkContract.Value != WorkContract.Model && SelectedWorkContract.Value != WorkContract.FreeWorker)
                    || (SelectedWagePayment == null || SelectedWagePayment.Value != WagePayment.MonthlyFlatRate && SelectedWagePayment.Value != WagePayment.HourlyWage && SelectedWagePayment.Value != WagePayment.Salary)
                        ? null : (double?)PaidTime;
                // This line runs after PaidTime is set, but both read SelectedWagePayment
                // directly, so their order does not change the result.
                details.WagePayment = SelectedWagePayment == null ? data.WagePayment : SelectedWagePayment.Value;

                // newDetails refers to the same DTO as details. The callback reads its LogonName
                // to know which name was actually sent.
                UserProfileDetailsDto newDetails = details;
                service.BeginSaveUserProfileDetails(
                    authentication,
                    new List<UserProfileDetailsDto> { newDetails },
                    @async =>
                    {
                        TpFault fault = null;

                        bool completed = SecuredWebCall(service, () => service.EndSaveUserProfileDetails(out fault, @async));

                        IsLoading = false;

                        if (EvaluateFault(completed, fault, new DynamicCommand((x) => SaveUserProfileDetails(okAction)), authentication))
                        {
                            // This branch runs when the profile loaded was the signed-in user's,
                            // that is, its original LogonName equals Authentication.TpUser, and
                            // the sent logon name differs. Authentication.TpUser then follows the
                            // new name. For example, with original and TpUser both "old" and "new"
                            // sent, TpUser becomes "new". Editing another user leaves TpUser
                            // alone.
                            if (OriginalUserProfileDetails.LogonName == Authentication.TpUser && newDetails.LogonName != Authentication.TpUser)
                            {
                                Authentication.TpUser = newDetails.LogonName;
                            }
                            okAction();
                        }
                    },
                    null);
            });
        }

        //Save user profile defaults
        public void SaveUserProfileDefaults(Action okAction)
        {
            // Supplies LeaveCalculation when SelectedPreviousLeaveCalculation is null.
            UserProfileDefaultsDto data = new UserProfileDefaultsDto();
            SecuredWpfCall<IUserProfileService>(service =>
            {
                TpAuthentication authentication = Authentication;
                // PreviousLeaveAvailable decides which pair of fields carries the previous leave.
                // When true, PreviousLeave and PreviousLeaveAsDays go out as AdditionalLeave and
                // AdditionalLeaveAsDays with LeaveSettting.AdditionalLeave, and both Remaining
                // fields are 0. When false, they go out as RemainingLeave and RemainingLeaveAsDays
                // with LeaveSettting.ManualInput, AdditionalLeave is null and
                // AdditionalLeaveAsDays is 0. For example, with PreviousLeave 5 and the flag true,
                // AdditionalLeave is 5 and RemainingLeave is 0.
                UserProfileDefaultsDto defaults = new UserProfileDefaultsDto
                {
                    Id = UserId,
                    Email = EmailAddress,
                    LogonName = LogonName,
                    UserName = UserName,
                    SaveAsName = SaveAsName,
                    IsLocked = DefaultsAreLocked,
                    LeavePerDay = PreviousLeavePerDay,

                    LeaveCalculation = SelectedPreviousLeaveCalculation == null ? data.LeaveCalculation : SelectedPreviousLeaveCalculation.Value,
                    AdditionalLeaveAsDays = PreviousLeaveAvailable ? PreviousLeaveAsDays : 0,
                    AdditionalLeave = PreviousLeaveAvailable ? PreviousLeave : null,
                    LeaveSettting = PreviousLeaveAvailable ? LeaveSettting.AdditionalLeave : LeaveSettting.ManualInput,
                    PreviousOvertime = PreviousOvertime,
                    PreviousSickdays = PreviousSickdays,
                    RemainingLeaveAsDays = PreviousLeaveAvailable ? 0 : PreviousLeaveAsDays,
                    RemainingLeave = PreviousLeaveAvailable ? 0 : PreviousLeave,
                };

                service.BeginSaveUserProfileDefaults(
                    authentication,
                    new List<UserProfileDefaultsDto> { defaults },
                    @async =>
                    {
                        TpFault fault = null;

                        bool completed = SecuredWebCall(service, () => service.EndSaveUserProfileDefaults(out fault, @async));

                        IsLoading = false;

                        if (EvaluateFault(completed, fault, new DynamicCommand((x) => SaveUserProfileDefaults(okAction)), authentication))
                            okAction();
                    },
                    null);
            });
        }

        //Save profile image
        public void SaveProfileImage(Action okAction)
        {
            SecuredWpfCall<IUserProfileService>(service =>
            {
                TpAuthentication authentication = Authentication;

                // The image is addressed by LogonName rather than UserId. The upload sends the
                // _imageFile field as it stands when the method runs, and again on each retry.
                service.BeginUploadProfileImage(
                    authentication,
                    LogonName,
                    _imageFile,
                    @async =>
                    {
                        TpFault fault = null;

                        bool completed = SecuredWebCall(service, () =>
                        {
                            fault = service.EndUploadProfileImage(@async);
                        });

                        IsLoading = false;

                        if (EvaluateFault(completed, fault, new DynamicCommand(x => SaveProfileImage(okAction)), authentication))
                            okAction();
                    },
                    null
                );
            });
        }

        #endregion
    }
}
