/*
 * Base view model for a password dialog. InitializePage takes an authentication object and a
 * callback from the event. The user can pick a logon from a filtered list of user profiles. On OK
 * the password is hashed, checked by the authentication service, and then the database is checked
 * before the chained callback runs. Each service call is an asynchronous Begin/End pair: IsLoading
 * is set to true before the call and back to false in its completion. InitializePage must run
 * before OK or Cancel, because it supplies Authentication.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using PrilaVia.Utils;
using IxriTra;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.AuthenticationService;
using TellaLin.Enums.Core;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Entities;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using TellaLin.Wpf.Common.UI.Resources;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.Core.Dto;
using System.Collections.ObjectModel;
using TellaLin.MVVM.EventAggregation;
using System.Linq;
using System.Security.Cryptography;


namespace TellaLin.Wpf.Common.UI.ViewModels
{
	public abstract class EnterPasswordViewModel : TpViewModelBase
	{		
		/// <summary>
		/// Chained result callback. InitializePage sets it to a no-op first, so AddAfterAction
		/// always has a previous action to wrap.
		/// </summary>
		private Action<TpAuthentication, bool?> afterAction;
		private readonly Func<AuthenticationServiceDelegate> authenticationService;
		private readonly Func<UserProfileServiceDelegate> userProfileService;
		
		protected EnterPasswordViewModel()
			:this(null, null, null, null)
		{			
		}

		/// <summary>
		/// When a function argument is null, the service delegate is looked up in the IoC kernel
		/// instead.
		/// </summary>
		protected internal EnterPasswordViewModel(Func<AuthenticationServiceDelegate> authenticationServiceFunc, Func<UserProfileServiceDelegate> userProfileServiceFunc, IClientRegistry clientRegistry, ITechLogService techLogService)
			: base(clientRegistry, techLogService)
		{
			this.authenticationService = authenticationServiceFunc ?? (() => IoC.Kernel.Get<AuthenticationServiceDelegate>());
			this.userProfileService = userProfileServiceFunc ?? (() => IoC.Kernel.Get<UserProfileServiceDelegate>());
		}

		protected internal AuthenticationServiceDelegate AuthenticationService
		{
			// The function runs on every access, so with the default it asks the kernel again each
			// time.
			get { return authenticationService(); }
		}

		protected internal UserProfileServiceDelegate UserProfileService
		{
			get { return userProfileService(); }
		}

		#region IViewModel Members

		public override void Initialize()
		{
			base.Initialize();
			// Changes to Password or LogonName also raise a notification for OkDialogCommand, so
			// its CanExecute is checked again.
			this.AddPropertyChangedNotification(() => Password, () => OkDialogCommand);
			this.AddPropertyChangedNotification(() => LogonName, () => OkDialogCommand);
			this.UserProfiles = new ObservableCollection<UserProfileDto>();
		}

		public override void InitializePage(object extraData)
		{
			// The no-op is installed even when extraData is not an EnterPasswordEvent.
			if(afterAction == null)
				afterAction = (x, y) => { };
			
			var evt = extraData as EnterPasswordEvent;
			if(evt == null)
				return;

			this.Authentication = evt.Authentication;
			// Replaces any actions chained earlier with the event's action. The permissions
			// publisher below is then wrapped around it.
			this.afterAction = evt.Action;
			this.LogonName = Authentication.TpUser;

			// For automatic logon the stored hash is copied into Password.
			if(evt.IsAutomaticLogon)			
				this.Password = Authentication.TpHashedPwd;			
			
			RememberUser = evt.IsAutomaticLogon;

			// This action is added last, so it runs before the event's action. It publishes the
			// authentication only for a true result; false and the cancel result (null) both
			// publish null.
			AddAfterAction((auth, result) => EventAggregator.PublishMessage(new PermissionsChangedEvent(result == true ? auth : null)));			
		}

		#endregion

		#region Properties
		
		public virtual string LogonName
		{
			get { return GetPropertyValue(() => LogonName); }
			set { SetPropertyValue(() => LogonName, value); }
		}

		public String Password
		{
			get { return GetPropertyValue(() => Password); }
			set { SetPropertyValue(() => Password, value); }
		}

		public String HashedPassword
		{
			get { return GetPropertyValue(() => HashedPassword); }
			set { SetPropertyValue(() => HashedPassword, value); }
		}

		public bool AllowEmptyPassword
		{
			get { return GetPropertyValue(() => AllowEmptyPassword); }
			set { SetPropertyValue(() => AllowEmptyPassword, value); }
		}

		protected void RevalidateEmptyPassword()
		{
			// An empty password is allowed only in Login or Migrate mode and only when LogonName
			// equals the environment's logon name. For example, Login mode with a matching name
			// gives true; any other mode gives false.
			AllowEmptyPassword = (LoginMode == LoginModeType.Login || LoginMode == LoginModeType.Migrate) && LogonName == EnvironmentHelper.LogonName;
		}
		
		public bool RememberUser
		{
			get { return GetPropertyValue(() => RememberUser); }
			set { SetPropertyValue(() => RememberUser, value); }
		}

		public virtual LoginModeType LoginMode
		{
			get { return GetPropertyValue(() => LoginMode); }
			set
			{				
				SetPropertyValue(() => LoginMode, value);
				// AllowEmptyPassword is recomputed on every LoginMode assignment, including the
				// switch to Migrate in ValidateDatabase.
				RevalidateEmptyPassword();
			}
		}

		public virtual ObservableCollection<UserProfileDto> UserProfiles
		{
			get { return GetPropertyValue(() => UserProfiles); }
			set
			{
				// Each item is wrapped in an ExtendedUserProfileDto, and the stored collection is
				// a new one rather than the instance passed in. The filter's cast below depends on
				// this wrapping.
				SetPropertyValue(
					property: () => UserProfiles,
					value: value == null ? null : value.Select(up => (UserProfileDto)new ExtendedUserProfileDto(up)).ToObservableCollection(),
					notifyChangeType: NotifyChangeType.Auto);
				// The view is built on the dispatcher. Its filter reads UserProfileFilter each
				// time the view applies it.
				Dispatch(() =>
				{
					UserProfilesFilterView = CollectionViewSource.GetDefaultView(UserProfiles);
					UserProfilesFilterView.Filter = up => (up as ExtendedUserProfileDto).IsValueAccepted(UserProfileFilter);					
				});
			}
		}

		public String UserProfileFilter
		{
			get { return GetPropertyValue(() => UserProfileFilter); }
			set { SetPropertyValue(() => UserProfileFilter, value); }
		}

		public ICollectionView UserProfilesFilterView
		{
			get { return GetPropertyValue(() => UserProfilesFilterView); }
			set { SetPropertyValue(() => UserProfilesFilterView, value); }
		}

		public UserProfileDto SelectedUser
		{
			get { return GetPropertyValue(() => SelectedUser); }
			set
			{
				// LogonName follows the selection only when the value actually changed and is not
				// null.
				if (SetPropertyValue(() => SelectedUser, value) && SelectedUser != null)
				{
					LogonName = SelectedUser.LogonName;
				}
			}
		}

		
		/// <summary>
		/// Asks for licensed profiles and keeps the ones whose name starts with searchValue. If
		/// none match, it falls back to the server-side user search.
		/// </summary>
		public virtual void UpdateUserProfiles(string searchValue, List<string> applicationKeys, Action resultAction)
		{
			IsLoading = true;
			this.AuthenticationService(s => s.BeginGetLicensedUserProfiles(Authentication, applicationKeys, asnyc =>
				{
					var foundUserProfiles = new List<UserProfileDto>();
					TpFault fault = null;

					var wcfSuccessful = this.SecuredWebCall(s, () => foundUserProfiles = s.EndGetLicensedUserProfiles(out fault, asnyc));
					IsLoading = false;

					// A database check failure reported here only sets the flag; it does not
					// change LoginMode.
					this.IsDatabaseUpdateNeeded = (fault as TpAuthenticationFault)?.Failure == AuthenticationFailure.DatabaseCheckFailed;

					// Continues when the fault check passes, or when profiles came back despite a
					// fault.
					if (EvaluateFault(wcfSuccessful, fault, null, Authentication) || (foundUserProfiles != null && foundUserProfiles.Any()))
					{
						// Matches a prefix of LogonName or SaveAsName, ignoring case under the
						// current culture. For example, "ab" matches "Abel". An empty searchValue
						// matches every profile.
						UserProfiles = (foundUserProfiles ?? new List<UserProfileDto>())
							.Where(up => up.LogonName.StartsWith(searchValue, StringComparison.CurrentCultureIgnoreCase)
							|| up.SaveAsName.StartsWith(searchValue, StringComparison.CurrentCultureIgnoreCase))
							.ToObservableCollection();
						if (UserProfiles.Any())
						{
							// If no profile matches the current LogonName, the existing selection
							// is kept.
							SelectedUser = UserProfiles.FirstOrDefault(up => up.LogonName == LogonName) ?? SelectedUser;

							resultAction();
						}
						else
						{
							// When nothing survives the prefix filter, a generic search is run on
							// the server instead.
							LegacyWayToUpdateUserProfiles(searchValue, resultAction);							
						}						
					}
					else
					{
						// On failure LogonName is cleared and resultAction is not called.
						LogonName = String.Empty;						
					}
				}));
		}


		private void LegacyWayToUpdateUserProfiles(string searchValue, Action resultAction)
		{
			// The search is unpaged and includes service users.
			var searchDto = new UserSearchDto 
			{ 
				GenericSearch = searchValue, 
				UsePaging = false,
				UserFiltering = UserFiltering.IncludeServiceUser
			};

			this.IsLoading = true;
			this.AuthenticationService(s => s.BeginSearchAuthorizedUsers(Authentication, searchDto, asnyc =>
				{
					var foundUserProfiles = new List<UserProfileDto>();
					TpFault fault = null;

					var wcfSuccessful = this.SecuredWebCall(s, () => foundUserProfiles = s.EndSearchAuthorizedUsers(out fault, asnyc));
					IsLoading = false;

					if (EvaluateFault(wcfSuccessful, fault, null, Authentication) || (foundUserProfiles != null && foundUserProfiles.Any()))
					{
						// No client-side prefix filter is applied here; matching is left to
						// GenericSearch on the server.
						UserProfiles = (foundUserProfiles ?? new List<UserProfileDto>()).ToObservableCollection();
						SelectedUser = UserProfiles.FirstOrDefault(up => up.LogonName == LogonName) ?? SelectedUser;
						resultAction();
					}
					else
					{
						LogonName = String.Empty;
					}
				}));

		}

		#endregion

		#region Dialog Commands
		public override void CanExecuteOkDialogCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
		{
			// OK is enabled when LogonName is not blank and there is an allowed empty password, a
			// Password, or a HashedPassword.
			eventArgs.CanExecute = (AllowEmptyPassword || !String.IsNullOrEmpty(Password) || !String.IsNullOrEmpty(HashedPassword)) && !String.IsNullOrWhiteSpace(LogonName);
		}

		public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
		{
			try
			{
				// Published first so that bound inputs push their values into these properties
				// before they are read.
				EventAggregator.PublishMessage(new TpForceBindingUpdateEvent());

				ClientRegistry.RememberUser = RememberUser;
				// The plain password is stored only when RememberUser is set; otherwise an empty
				// string is stored.
				ClientRegistry.Password = RememberUser ? this.Password : String.Empty;
				ClientRegistry.UserName = LogonName;

				Authentication.TpUser = LogonName;
				// HashedPassword is used when set; otherwise the hash is computed from Password.
				Authentication.TpHashedPwd = HashedPassword ?? Md5Crypt.ComputeHash(Password);
				Authentication.Identity = String.Empty;
			}
			catch (CryptographicException ex)
			{
				// Both catch paths log the exception, set Error and return before any service
				// call, and AfterAction is not invoked.
				TechLogService.LogException(GetType(), ex);
				this.Error = LoggingConfigurationStrings.RSACrypt_Invalid;
				return;
			}
			catch (Exception ex)
			{
				TechLogService.LogException(GetType(), ex);
				this.Error = ex.Message;
				return;
			}
			
			this.IsLoading = true;

			AuthenticationService(service => service.BeginValidateAuthenticationWithProductLine(Authentication, ApplicationKeys, async =>
			{
				TpFault fault = null;
				ValidatedAuthenticationDto validated = null;
				ProductLine licensedProductLine = ProductLine.ProductLineUndefined;

				var wcfSuccessful = this.SecuredWebCall(service, () => validated = service.EndValidateAuthenticationWithProductLine(out fault, out licensedProductLine, async));
				IsLoading = false;

				if (EvaluateFault(wcfSuccessful, fault, OkDialogCommand, Authentication))
				{
					// An undefined product line leaves the registry value unchanged.
					if (licensedProductLine != ProductLine.ProductLineUndefined)
					{
						ClientRegistry.ProductLine = licensedProductLine;
					}
					// Permissions, the callback and DialogResult are applied only after the
					// database check passes.
					ValidateDatabase(licensedProductLine,
						() =>
						{
							// If validated is null, an empty permission set is used.
							Authentication.Permissions = validated != null ? new HashSet<string>(validated.ValidatedPermissions) : new HashSet<string>();
							Authentication.CustomerToken = validated?.CustomerToken;
							
							AfterAction(Authentication, true);
							DialogResult = true;
						},
						() => { AfterAction(null, false); });					
				}
				else
				{
					AfterAction(null, false);
				}
			}));
		}

		protected void ValidateDatabase(ProductLine licensedProductLine, Action okAction, Action faultAction)
		{
			// Uses the registry's product line when the licensed one is undefined. TpCoreDb is
			// always checked, and Datafox is added for that product line.
			var productLine = licensedProductLine != ProductLine.ProductLineUndefined ? licensedProductLine : ClientRegistry.ProductLine;
			var modulesToCheck = new List<string>();
			modulesToCheck.Add("TpCoreDb");
			if(productLine == ProductLine.Datafox)
				modulesToCheck.Add("Datafox");
			
			IsLoading = true;
			AuthenticationService(service => service.BeginIsDatabaseValid(Authentication, modulesToCheck, async =>
			{
				TpFault fault = null;
				var wcfSuccessful = this.SecuredWebCall(service, () => fault = service.EndIsDatabaseValid(async));
				IsLoading = false;
				
				// A database check failure switches to Migrate mode, which also recomputes
				// AllowEmptyPassword through the LoginMode setter.
				if ((fault as TpAuthenticationFault)?.Failure == AuthenticationFailure.DatabaseCheckFailed)
				{
					IsDatabaseUpdateNeeded = true;
					LoginMode = LoginModeType.Migrate;
				}
				if (EvaluateFault(wcfSuccessful, fault, null, Authentication))
					okAction();
				else
					faultAction();
			}));
		}

		public virtual UserProfileDto SelectedUserProfile
		{
			get { return GetPropertyValue(() => SelectedUserProfile); }
			set
			{
				if (SetPropertyValue(() => SelectedUserProfile, value))
				{
					// LogonName is assigned only when it differs; a null profile clears it to an
					// empty string.
					if(LogonName != value?.LogonName)
						LogonName = value != null ? value.LogonName : String.Empty;
				}
			}
		}

		public List<string> ApplicationKeys { get; protected set; }

		public virtual bool IsDatabaseUpdateNeeded
		{
			get { return GetPropertyValue(() => IsDatabaseUpdateNeeded); }
			set { SetPropertyValue(() => IsDatabaseUpdateNeeded, value); }
		}

		#endregion

		#region ISupportAfterActionSetter Members

		public Action<TpAuthentication, bool?> AfterAction
		{
			get { return afterAction; }
		}

		/// <summary>
		/// Each new action runs before the one it wraps. For example, after adding A and then B, an
		/// invocation runs B, then A, then the earlier chain.
		/// </summary>
		public void AddAfterAction(Action<TpAuthentication, bool?> newAction)
		{
			var currentAction = afterAction;
			this.afterAction = (a, r) =>
			{
				newAction(a, r);
				currentAction(a, r);
			};
		}

		public override void ExecuteCancelDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
		{
			// AfterAction is null only if InitializePage never ran. Cancel clears the hash and the
			// error, then reports a null result.
			if (AfterAction != null)
			{
				Authentication.TpHashedPwd = null;
				Error = null;
				AfterAction(null, null);
			}
		}

		#endregion
	}
}
