/*
 * Saves an edited user profile when the dialog's OK command runs. Pending bindings are flushed and
 * the view model is validated, then a chain of save steps runs in a fixed order. Each step is an
 * asynchronous service call that receives the next step as its continuation and calls it only when
 * its own call succeeds, and the last step runs the base OK handling. A step passes straight to
 * its continuation when the user lacks the needed permission or when the edited values equal the
 * snapshot loaded into the matching Original… property. IsLoading is raised while a call is in
 * flight and cleared in its callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.Groups;
using TellaLin.Enums.Users;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Entities;
using TellaLin.Wpf.Common.UI.Events;
using TpCoreEnums = TellaLin.Enums;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    public partial class EditUserProfileViewModel : TpViewModelBase
    {
		#region public properties

		/// <summary>
		/// The image is uploaded only when OriginalImageData is non-null, so setting this alone
		/// does not cause an upload.
		/// </summary>
		public BitmapSource ProfileImage
		{
			get { return GetPropertyValue(() => ProfileImage); }
			set { SetPropertyValue(() => ProfileImage, value); }
		}

		/// <summary>
		/// Becomes the Id of every DTO the save steps send, and the key for custom fields, salary
		/// export fields and group memberships.
		/// </summary>
		public Guid UserId
		{
			get { return GetPropertyValue(() => UserId); }
			set { SetPropertyValue(() => UserId, value); }
		}

		/// <summary>
		/// All three flags are false when no mode is selected; for example, Monthly makes
		/// IsOvertimeLimited and IsMonthlyOvertimeLimited true and IsCumulatedOvertimeLimited
		/// false.
		/// </summary>
		public bool IsOvertimeLimited => (SelectedOvertimeLimitation != null) && (SelectedOvertimeLimitation.Value != OvertimeCutMode.NoLimit);
		public bool IsCumulatedOvertimeLimited => (SelectedOvertimeLimitation != null) && (SelectedOvertimeLimitation.Value == OvertimeCutMode.Cumulated);
		public bool IsMonthlyOvertimeLimited => (SelectedOvertimeLimitation != null) && (SelectedOvertimeLimitation.Value == OvertimeCutMode.Monthly);

		/// <summary>
		/// A null Authentication yields false. CanManageUserGroups gates SaveUserGroupAssignment,
		/// and CanSetPassword gates SaveNewPassword.
		/// </summary>
		public bool CanManageUserGroups => Authentication?.Permissions.Contains("userGroups@manage") ?? false;
		public bool CanSetPassword => Authentication?.Permissions.Contains("password@manage") ?? false;
		/// <summary>
		/// When no original rights are loaded, both comparisons are false, so activation is not
		/// offered.
		/// </summary>
		public bool CanActivateUser => IsTellaLinMultiUserAndActive && 
			   (OriginalUserProfileRights?.UserRights == TpCoreEnums.Users.UserRights.Pending || OriginalUserProfileRights?.UserRights == TpCoreEnums.Users.UserRights.Inactive);
		/// <summary>
		/// With no original rights loaded, the lifted comparison against null is false; otherwise
		/// only rights ordered above Inactive qualify.
		/// </summary>
		public bool CanFireUser => IsTellaLinMultiUserAndActive && OriginalUserProfileRights?.UserRights > TpCoreEnums.Users.UserRights.Inactive;


		/// <summary>
		/// These sensitive fields are compared one by one with OriginalUserProfileSensitives in
		/// SaveUserProfileSensitives; any difference sends all of them.
		/// </summary>
		public string BirthName
		{
			get { return GetPropertyValue(() => BirthName); }
			set { SetPropertyValue(() => BirthName, value); }
		}

		public string PrivatePostalAddress
		{
			get { return GetPropertyValue(() => PrivatePostalAddress); }
			set { SetPropertyValue(() => PrivatePostalAddress, value); }
		}

		public DateTime? Birthday
		{
			get { return GetPropertyValue(() => Birthday); }
			set { SetPropertyValue(() => Birthday, value); }
		}

		public string Birthplace
		{
			get { return GetPropertyValue(() => Birthplace); }
			set { SetPropertyValue(() => Birthplace, value); }
		}

		public string Nationality
		{
			get { return GetPropertyValue(() => Nationality); }
			set { SetPropertyValue(() => Nationality, value); }
		}

		public DateTime? DateOfJoining
		{
			get { return GetPropertyValue(() => DateOfJoining); }
			set { SetPropertyValue(() => DateOfJoining, value); }
		}

		public DateTime? DateOfLeaving
		{
			get { return GetPropertyValue(() => DateOfLeaving); }
			set { SetPropertyValue(() => DateOfLeaving, value); }
		}

		public string InsurancePolicyNumber
		{
			get { return GetPropertyValue(() => InsurancePolicyNumber); }
			set { SetPropertyValue(() => InsurancePolicyNumber, value); }
		}

		public bool IsMainJob
		{
			get { return GetPropertyValue(() => IsMainJob); }
			set { SetPropertyValue(() => IsMainJob, value); }
		}

		public bool HasOtherJobs
		{
			get { return GetPropertyValue(() => HasOtherJobs); }
			set { SetPropertyValue(() => HasOtherJobs, value); }
		}

		public string JobDescription
		{
			get { return GetPropertyValue(() => JobDescription); }
			set { SetPropertyValue(() => JobDescription, value); }
		}

		public string BankingInstitut
		{
			get { return GetPropertyValue(() => BankingInstitut); }
			set { SetPropertyValue(() => BankingInstitut, value); }
		}

		public string InternationalBankAccountNumber
		{
			get { return GetPropertyValue(() => InternationalBankAccountNumber); }
			set { SetPropertyValue(() => InternationalBankAccountNumber, value); }
		}

		public string BankIdentifierCode
		{
			get { return GetPropertyValue(() => BankIdentifierCode); }
			set { SetPropertyValue(() => BankIdentifierCode, value); }
		}

		/// <summary>
		/// Compared with exact equality against the loaded snapshot, so any change in the stored
		/// double counts as an edit.
		/// </summary>
		public double HourlyWage
		{
			get { return GetPropertyValue(() => HourlyWage); }
			set { SetPropertyValue(() => HourlyWage, value); }
		}

		public double Salary
		{
			get { return GetPropertyValue(() => Salary); }
			set { SetPropertyValue(() => Salary, value); }
		}

		public string FurtherUserInformation
		{
			get { return GetPropertyValue(() => FurtherUserInformation); }
			set { SetPropertyValue(() => FurtherUserInformation, value); }
		}

		public bool DefaultsAreLocked
		{
			get { return GetPropertyValue(() => DefaultsAreLocked); }
			set { SetPropertyValue(() => DefaultsAreLocked, value); }
		}

		#endregion

		#region UI custom actions

		/// <summary>
		/// The binding-update event goes out before validation, so that validation and every save
		/// step read the current property values.
		/// </summary>
		public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
		{
			EventAggregator.PublishMessage(new TpForceBindingUpdateEvent());
			// Any validation result aborts the whole save, and no service is called.
			if (ValidateViewModel().Any())
			{
				return;
			}

			// Order is image, password, rights, details, defaults, sensitives, custom fields,
			// salary export, groups, then the base handler. Each lambda runs only if the previous
			// call succeeded. A failure stops the chain: steps already saved stay saved, and later
			// ones are not attempted.
			SaveUserProfileImage(() => 
				SaveNewPassword(() => 
					SaveUserProfileRights(() => 
						SaveUserProfileDetails(() =>
							SaveUserProfileDefaults(() =>
								SaveUserProfileSensitives(() =>
									SaveCustomFields(() =>
										SaveSalaryExportFields(() =>
											SaveUserGroupAssignment(() => base.ExecuteOkDialogCommand(sender, eventArgs))
										))))))));
		}
		
		/// <summary>
		/// Without the salaryExport@manage permission this passes through. Otherwise
		/// SalaryExportFields does the saving, calling onOkAction on success and, on failure,
		/// copying its own Error into this view model's Error.
		/// </summary>
		private void SaveSalaryExportFields(Action onOkAction)
		{
			if (!Authentication.Permissions.Contains("salaryExport@manage"))
			{
				onOkAction();
				return;
			}
			SalaryExportFields.SaveSalaryExportFields(UserId, onOkAction, () => Error = SalaryExportFields.Error);
		}

		
		/// <summary>
		/// Uploads the current ProfileImage as a single DTO in Original format. It is skipped when
		/// OriginalImageData is null.
		/// </summary>
		private void SaveUserProfileImage(Action okAction)
		{
			if (OriginalImageData == null)
			{
				okAction();
				return;
			}

			// set visual loading aid
			IsLoading = true;
			UserProfileService.Invoke(service =>
			{
				service.BeginUploadProfileImage(Authentication, new List<UserProfileImageDto> { new UserProfileImageDto { Id = UserId, ImageFormat = ImageFormat.Original, ImageData = ProfileImage.ToBytes() } }, async =>
				{
					TpFault fault = null;
					// The fault is captured through the closure. EvaluateFault combines it with
					// SecuredWebCall's result to decide whether the chain continues.
					var success = SecuredWebCall(service, () => fault = service.EndUploadProfileImage(async));
					if (EvaluateFault(success, fault))
					{
						okAction();
					}
					// reset visual loading aid
					IsLoading = false;
				}, null);
			});
		}
		
		/// <summary>
		/// Skipped when the user may not set passwords or the field is blank or whitespace, so an
		/// empty password box never overwrites the stored one. The value sent is the
		/// IxriTra.Md5Crypt hash of Password, authorized with IdentityAuthentication rather than
		/// Authentication.
		/// </summary>
		private void SaveNewPassword(Action okAction)
		{
			if (!CanSetPassword || string.IsNullOrWhiteSpace(Password))
			{
				okAction();
				return;
			}
			IsLoading = true;
			AuthenticationService.Invoke(service =>
			{
				service.BeginSetPassword(IdentityAuthentication, IxriTra.Md5Crypt.ComputeHash(Password), async =>
				{
					TpFault fault = null;
					var success = SecuredWebCall(service, () => fault = service.EndSetPassword(async));
					// For a password-policy violation, the server's message is copied into Error
					// so the user sees the reason. EvaluateFault still decides whether the chain
					// continues.
					if (fault?.ErrorCode == (int)TpFaultCode.TpAuthenticationFaultCodePasswordViolation)
					{
						Error = fault.Message;
					}
					if (EvaluateFault(success, fault))
					{
						okAction();
					}
					// reset visual loading aid
					IsLoading = false;
				}, null);
			});
		}

		/// <summary>
		/// Saves only when no original rights were loaded or a different right is selected. For
		/// example, original Pending with Pending selected passes through, while selecting Inactive
		/// saves. With no selection and an existing original, nothing is sent.
		/// </summary>
		private void SaveUserProfileRights(Action okAction)
		{
			if (!CanManagePermissions)
			{
				okAction();
				return;
			}
			var data = OriginalUserProfileRights;
			if (data == null || (SelectedUserRight != null && SelectedUserRight.Value != data.UserRights))
			{
				IsLoading = true;
				UserProfileService.Invoke(service =>
				{
					// With no original loaded and nothing selected, the enum's default value is
					// sent.
					service.BeginSaveUserProfileRights(Authentication, new List<UserProfileRightsDto> { new UserProfileRightsDto { Id = UserId, UserRights = SelectedUserRight?.Value ?? default } }, async =>
					{
						var fault = default(TpFault);
						// This End method returns its fault through an out parameter rather than a
						// return value.
						var success = SecuredWebCall(service, () => service.EndSaveUserProfileRights(out fault, async));
						if (EvaluateFault(success, fault))
						{
							okAction();
						}
						IsLoading = false;
					}, null);
				});
			}
			else
			{
				okAction();
			}
		}
		
		/// <summary>
		/// Has no permission check and no change detection, so every save sends all
		/// CustomFieldContent entries for this user. IsLoading is cleared before the fault is
		/// evaluated. This EvaluateFault overload also receives OkDialogCommand and Authentication.
		/// </summary>
		private void SaveCustomFields(Action onOkAction)
		{
			IsLoading = true;
			CustomFieldService.Invoke(s =>
			{
				s.BeginSaveCustomFields(Authentication, SourceData.User, UserId, CustomFieldContent.ToList(), async =>
				{
					var fault = default(TpFault);
					var success = SecuredWebCall(s, () => fault = s.EndSaveCustomFields(async));
					base.IsLoading = false;

					if (EvaluateFault(success, fault, base.OkDialogCommand, Authentication))
					{
						onOkAction();
					}
				}, null);
			});
		}
		
		/// <summary>
		/// Skipped without CanManageUserProfileSensitives. A null snapshot or any single differing
		/// field sends the whole DTO. Strings use ordinal equality, so null versus an empty string
		/// counts as a change.
		/// </summary>
		private void SaveUserProfileSensitives(Action okAction)
		{
			if (!CanManageUserProfileSensitives)
			{
				okAction();
				return;
			}

			var data = OriginalUserProfileSensitives;
			if (data == null || BirthName != data.BirthName || PrivatePostalAddress != data.PrivatePostalAddress ||
				Birthday != data.Birthday || Birthplace != data.Birthplace || Nationality != data.Nationality ||
				DateOfJoining != data.DateOfJoining || DateOfLeaving != data.DateOfLeaving || 
				InsurancePolicyNumber != data.InsurancePolicyNumber || IsMainJob != data.IsMainJob ||
				HasOtherJobs != data.HasOtherJobs || JobDescription != data.JobDescription || 
				BankingInstitut != data.BankingInstitut || InternationalBankAccountNumber != data.InternationalBankAccountNumber ||
				BankIdentifierCode != data.BankIdentifierCode || FurtherUserInformation != data.FurtherUserInformation ||
				HourlyWage != data.HourlyWage || Salary != data.Salary)
			{
				IsLoading = true;
				UserProfileService.Invoke(service =>
				{
					var dto = new UserProfileSensitiveDto
					{
						Id = UserId,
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

					service.BeginSaveUserProfileSensitive(Authentication, new List<UserProfileSensitiveDto> { dto }, async =>
					{
						var fault = default(TpFault);
						var success = SecuredWebCall(service, () => service.EndSaveUserProfileSensitive(out fault, async));
						if (EvaluateFault(success, fault))
						{
							okAction();
						}
						IsLoading = false;
					}, null);
				});
			}
			else
			{
				okAction();
			}
		}

		/// <summary>
		/// The condition lists what counts as unchanged and returns early; anything else saves.
		/// Country and region match when both are null or both have the same Id, and a null on just
		/// one side is a change. An unselected enum matches any stored value. An unselected time
		/// zone matches only an empty stored zone.
		/// </summary>
		private void SaveUserProfileDetails(Action okAction)
		{
			if (!CanManageUserProfile)
			{
				okAction();
				return;
			}

			var data = OriginalUserProfileDetails;
			// Which wage clause applies depends on the selected payment. PaidTime is compared for
			// PartialPaid, FullyPaid and Unpaid, and PartialPaid also compares LowerOvertimeLimit.
			// Undefined requires the stored PaidTime to be null. For example, FullyPaid with
			// PaidTime changed from 40 to 38 fails its clause and saves.
			if (data != null && LogonName == data.LogonName && PersonnelNumber == data.PersonnelNumber && UserCode == data.UserCode && UserName == data.UserName &&
				EmailAddress == data.Email && ((SelectedCountry == null || data.Country == null || SelectedCountry.Id == data.Country.Id) && (SelectedCountry == null || data.Country != null) && (SelectedCountry != null || data.Country == null)) && 
				((SelectedRegion == null || data.Region == null || SelectedRegion.Id == data.Region.Id) && (SelectedRegion == null || data.Region != null) && (SelectedRegion != null || data.Region == null)) && 
				(SelectedWorkContract == null || SelectedWorkContract.Value == data.WorkContract) && ChargingJourneyTime == data.ChargingJourneyTime &&
				(SelectedOvertimeLimitation == null || SelectedOvertimeLimitation.Value == data.OvertimeCutMode) && OvertimeLimitStartsAt == data.OvertimeStartsAt &&
				ExceptionForMinusWorkingTimeAccount == data.ExceptionForMinusWorkingTimeAccount && OvertimeLimitThrough == data.MaximumOvertime &&
				(SelectedWagePayment == null || SelectedWagePayment.Value == data.WagePayment) &&
				(SelectedWagePayment?.Value != WagePayment.PartialPaid || (PaidTime == data.PaidTime && LowerOvertimeLimit == data.LowerOvertimeLimit)) &&
				(SelectedWagePayment?.Value != WagePayment.FullyPaid || PaidTime == data.PaidTime) &&
				(SelectedWagePayment?.Value != WagePayment.Unpaid || PaidTime == data.PaidTime) &&
				(SelectedWagePayment?.Value != WagePayment.Undefined || data.PaidTime == null) &&
				AdditionalOvertimeGetsPaid == data.IsOvertimeAboveLimitPaid &&
				(SelectedLeaveCarryForward == null || SelectedLeaveCarryForward.Value == data.LeaveCarryForward) && (SelectedLeaveExpiration == null || SelectedLeaveExpiration.Value == data.LeaveExpiration) &&
				(SelectedLeaveCalculation == null || SelectedLeaveCalculation.Value == data.LeaveCalculation) && (SelectedTimeZone == null || SelectedTimeZone.Id == data.TimeZone) && 
				((SelectedTimeZone != null || string.IsNullOrEmpty(data.TimeZone)) && LeavePerDay == data.LeavePerDay && AnnualLeave == data.AnnualLeave && AnnualLeaveAsDays == data.AnnualLeaveAsDays))
			{
				okAction();
				return;
			}
			IsLoading = true;
			UserProfileService.Invoke(service =>
			{
				// Unselected enums are sent as their default. PaidTime is sent as null for
				// Undefined wage payment, and LowerOvertimeLimit is sent as 0 unless
				// CanCalculateSurplusTime is true.
				var dto = new UserProfileDetailsDto
				{
					Id = UserId,
					LogonName = LogonName,
					PersonnelNumber = PersonnelNumber,
					UserCode = UserCode,
					UserName = UserName,
					Email = EmailAddress,
					Country = SelectedCountry,
					Region = SelectedRegion,
					WorkContract = SelectedWorkContract?.Value ?? default,
					ChargingJourneyTime = ChargingJourneyTime,
					OvertimeCutMode = SelectedOvertimeLimitation?.Value ?? default,
					OvertimeStartsAt = OvertimeLimitStartsAt,
					ExceptionForMinusWorkingTimeAccount = ExceptionForMinusWorkingTimeAccount,
					MaximumOvertime = OvertimeLimitThrough,
					WagePayment = SelectedWagePayment?.Value ?? default,
					PaidTime = SelectedWagePayment?.Value == WagePayment.Undefined ? null : (double?)PaidTime,
					LowerOvertimeLimit = CanCalculateSurplusTime ? LowerOvertimeLimit : 0,
					IsOvertimeAboveLimitPaid = AdditionalOvertimeGetsPaid,
					LeaveCarryForward = SelectedLeaveCarryForward?.Value ?? default,
					LeaveExpiration = SelectedLeaveExpiration?.Value ?? default,
					LeaveCalculation = SelectedLeaveCalculation?.Value ?? default,
					TimeZone = SelectedTimeZone?.Id,
					AnnualLeave = AnnualLeave,
					LeavePerDay = LeavePerDay,
					AnnualLeaveAsDays = AnnualLeaveAsDays,
				};
				service.BeginSaveUserProfileDetails(Authentication, new List<UserProfileDetailsDto> { dto }, async =>
				{
					var fault = default(TpFault);
					var success = SecuredWebCall(service, () => service.EndSaveUserProfileDetails(out fault, async));
					if (EvaluateFault(success, fault))
					{
						okAction();
					}
					IsLoading = false;
				}, null);
			});
		}

		/// <summary>
		/// PreviousLeaveAvailable decides which stored pair is compared: the Additional pair when
		/// true, the Remaining pair when false. A null SelectedPreviousLeaveCalculation always
		/// differs from the stored value, so it triggers a save.
		/// </summary>
		private void SaveUserProfileDefaults(Action okAction)
		{
			if (!CanManageUserProfile)
			{
				okAction();
				return;
			}

			var data = OriginalUserProfileDefaults;
			if (data == null || PreviousOvertime != data.PreviousOvertime || PreviousSickdays != data.PreviousSickdays ||
				PreviousLeaveAvailable != (data.LeaveSettting == LeaveSettting.Available) ||
			   (PreviousLeaveAvailable && (PreviousLeaveAsDays != data.AdditionalLeaveAsDays || PreviousLeave != data.AdditionalLeave)) ||
			   (!PreviousLeaveAvailable && (PreviousLeaveAsDays != data.RemainingLeaveAsDays || PreviousLeave != data.RemainingLeave)) ||
				PreviousLeavePerDay != data.LeavePerDay || SelectedPreviousLeaveCalculation?.Value != data.LeaveCalculation)
			{
				IsLoading = true;
				UserProfileService.Invoke(service =>
				{
					// Only the pair matching the setting carries values, and the other is cleared.
					// For example, available with PreviousLeave 5 sends LeaveSettting Available,
					// AdditionalLeave 5 and RemainingLeave 0. Manual input sends AdditionalLeave
					// null and RemainingLeave 5.
					var dto = new UserProfileDefaultsDto
					{
						Id = UserId,
						PreviousSickdays = PreviousSickdays,
						PreviousOvertime = PreviousOvertime,
						LeaveSettting = PreviousLeaveAvailable ? LeaveSettting.Available : LeaveSettting.ManualInput,
						AdditionalLeave = PreviousLeaveAvailable ? PreviousLeave : null,
						AdditionalLeaveAsDays = PreviousLeaveAvailable ? PreviousLeaveAsDays : 0,
						RemainingLeave = PreviousLeaveAvailable ? 0 : PreviousLeave,
						RemainingLeaveAsDays = PreviousLeaveAvailable ? 0 : PreviousLeaveAsDays,
						LeavePerDay = PreviousLeavePerDay,
						LeaveCalculation = SelectedPreviousLeaveCalculation?.Value ?? default
					};

					service.BeginSaveUserProfileDefaults(Authentication, new List<UserProfileDefaultsDto> { dto }, async =>
					{
						var fault = default(TpFault);
						var success = SecuredWebCall(service, () => service.EndSaveUserProfileDefaults(out fault, async));
						if (EvaluateFault(success, fault))
						{
							okAction();
						}
						IsLoading = false;
					}, null);
				});
			}
			else
			{
				okAction();
			}
		}
		
		/// <summary>
		/// Sends only changed primary memberships and passes through when none changed.
		/// </summary>
		private void SaveUserGroupAssignment(Action okAction)
		{
			if (!CanManageUserGroups)
			{
				okAction();
				return;
			}
			var toUpdate = new List<UserGroupSaveMemberDto>();

			// A primary team, department or branch chosen in place of the loaded one becomes the primary
			// membership; the loaded one stays a membership.
			Dispatch(() =>
			{
				// Team, department and branch are handled alike. For example, loaded primary team
				// A with team B selected adds A without the primary flag, then B as primary. With
				// no loaded primary, only B is added.
				foreach (var (selected, groupType) in new[] { (SelectedTeam, GroupType.Team), (SelectedDepartment, GroupType.Department), (SelectedBranch, GroupType.Branch) })
				{
					// A null assignment list leaves primary null, so any selection is added as a
					// new primary.
					var primary = OriginalUserGroupAssignments?.FirstOrDefault(a => a.GroupType == groupType && a.IsPrimaryGroup);
					// No selection, or the already-primary group, adds nothing for that type.
					if (selected == null || selected.Value.Id == primary?.GroupId)
						continue;
					if (primary != null)
						toUpdate.Add(new UserGroupSaveMemberDto { UserId = UserId, GroupId = primary.GroupId, GroupType = groupType });
					toUpdate.Add(new UserGroupSaveMemberDto { UserId = UserId, GroupId = selected.Value.Id, GroupType = groupType, IsPrimaryGroup = true });
				}
			});

			// The check runs right after Dispatch returns, so it sees only the entries added by
			// then. An empty list skips the service call.
			if (toUpdate.Any())
			{
				IsLoading = true;
				UserGroupService.Invoke(service =>
				{
					service.BeginSaveMembers(Authentication, toUpdate, async =>
					{
						var fault = default(TpFault);
						var success = SecuredWebCall(service, () => fault = service.EndSaveMembers(async));
						if (EvaluateFault(success, fault))
						{
							okAction();
						}
						IsLoading = false;
					}, null);
				});
			}
			else
			{
				okAction();
			}
		}
		#endregion
	}
}
