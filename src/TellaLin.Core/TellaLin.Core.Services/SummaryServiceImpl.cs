namespace TellaLin.Core.Services
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;

	using System.ServiceModel;
	using System.ServiceModel.Configuration;
	using System.ServiceModel.Dispatcher;
	using System.ServiceModel.Description;

	using PrilaVia.Model.PublicHolidays;
	using PrilaVia.Utils;
	using PrilaVia.Utils.IoC;

	using TellaLin.Dao;
	using TellaLin.Dao.AuditTrail;

	using TellaLin.Dao.Mails;
	using TellaLin.Dao.Security;
	using TellaLin.Dao.Settings;
	using TellaLin.Dao.Users;

	using TellaLin.Core.Services.AuthenticationService.Dto;
	using TellaLin.Core.Services.Core;
	using TellaLin.Core.Services.Core.Dto;
	using TellaLin.Core.Services.SummaryService;
	using TellaLin.Core.Services.SummaryService.Dto;
	using TellaLin.Core.Services.SummaryService.Mappings;
	using TellaLin.Core.Services.AuthenticationService.Mappings;

	using TellaLin.Module.Infrastructure;
	using TellaLin.Module.Infrastructure.Core;
	using TellaLin.Module.Infrastructure.Core.Backend;
	using TellaLin.Module.Infrastructure.DatabaseProvider;
	using TellaLin.Module.Infrastructure.InterModuleEvents;

	using TellaLin.Enums.CustomFields;
	using TellaLin.Enums.Mails;
	using TellaLin.Enums.Users;

	/// <summary>
	/// Provides the implementation of the <see cref="ISummaryService"/> interface.
	/// </summary>
	/// <remarks>
	/// In case the access concept ever changes we must adapt the access rights - for services and UI.
	/// </remarks>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Multiple, AddressFilterMode = AddressFilterMode.Any)]
	public class SummaryServiceImpl : BaseServiceImpl, ISummaryService
	{
		#region Private constants

		/// <summary>
		/// Overtime and its value are represented as double. Thus comparison is not stable. To be different we clamp the overtime above than 80%.
		/// </summary>
		private const double OVERTIME_WATERMARK = 0.8;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SummaryServiceImpl" /> class.
		/// </summary>
		/// <remarks>
		/// This constructor delegates to the constructor with all service implementations with
		/// parameters set to default ("null"). Defaults are resolved via IoC.
		/// </remarks>
		public SummaryServiceImpl()
			: this(null, null, null, null, null, null, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SummaryServiceImpl" /> class.
		/// </summary>
		/// <remarks>This constructor made accessible for unit tests.</remarks>
		public SummaryServiceImpl(
			IInternalAuthentication authenticationService = null,
			TellaLin.Interfaces.SummaryService.ISummaryService summaryService = null,
			TellaLin.Interfaces.UserService.IUserService userService = null,
			TellaLin.Interfaces.HolidayService.IHolidayService holidayService = null,
			TellaLin.Interfaces.MailingService.IMailingService mailingService = null,
			TellaLin.Interfaces.ConfigurationProvider.IConfigurationProvider configurationProvider = null,
			PrilaVia.Utils.Logging.ITechLogService techLogService = null)
			: base(
				authenticationService,
				configurationProvider,
				summaryService,
				userService,
				null,
				null,
				null,
				null,
				holidayService,
				mailingService,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				techLogService,
				null,
				null)
		{
		}

		#endregion

		#region ISummaryService Members

		/// <summary>
		/// Gets the summary locking information per user scoped on the current selected reference date.
		/// </summary>
		/// <param name="fault">A possible fault.</param>
		/// <param name="authentication"><see cref="TpAuthentication"/> session information.</param>
		/// <param name="userFilter">A user search DTO to filter the users to analyse.</param>
		/// <returns>
		/// A <see cref="List{SummaryLockDto}"/> instance representing the locking information per user.
		/// </returns>
		public List<SummaryLockDto> GetSummaryLocks(out TpFault fault, TpAuthentication authentication, UserSearchDto userFilter)
		{
			// Without a filter only the principal is analysed.
			userFilter = userFilter ?? new UserSearchDto() { UserFiltering = UserFiltering.Principal };

			var connection = this.Authentication.Evaluate(authentication, out fault, "monthend@access");
			if (fault != null)
			{
				return null;
			}

			var result = new List<SummaryLockDto>();

			using (new ProfileRegion("GetSummaryLocks"))
			{
				fault = ServiceHelper.ExecuteSafeCall(
					exc =>
					{
						this.TechLogService.LogException(typeof(SummaryServiceImpl), exc);
					},
					() =>
						{
							var coveredUsers = this.UserServiceBl.SearchCoveredUsers(
								connection,
								userFilter.ToUserSearch(this.Authentication.IdentityId));
							// Assumes one lock entry per user; ToDictionary throws on duplicate
							// user ids, which ExecuteSafeCall turns into a fault.
							var userMonthLocks = this.SummaryServiceBl.GetSummaryLocks(
								connection,
								coveredUsers.Select(u => u.Id))
								.ToDictionary(
									k => k.Item1,
									v => v.Item2);

							foreach (var coveredUser in coveredUsers)
							{
								DateTime? lockedUpTo;
								// Users without a lock entry are reported with a null LockedUpTo,
								// meaning no month has been closed.
								if (!userMonthLocks.TryGetValue(coveredUser.Id, out lockedUpTo))
								{
									result.Add(
										new SummaryLockDto()
										{
											User = coveredUser.ToUserProfileDto(),
											LockedUpTo = null
										});
								}
								else
								{
									result.Add(
										new SummaryLockDto()
										{
											User = coveredUser.ToUserProfileDto(),
											LockedUpTo = lockedUpTo
										});
								}
							}
						});
			}

			return result;
		}

		/// <summary>
		/// Locks the summaries until the given date. <paramref name="lockedUpTo"/> is taken into the account.
		/// </summary>
		/// <param name="fault">The fault.</param>
		/// <param name="authentication">The authentication.</param>
		/// <param name="lockedUpTo">The locked up to.</param>
		/// <param name="userIds">The users Ids, of which the summaries should be locked.</param>
		public List<Guid> SetSummaryLocks(out TpFault fault, TpAuthentication authentication, DateTime? lockedUpTo, List<Guid> userIds = null)
		{
			// A null date reopens all months and needs the reset right; any date closes months and
			// needs the manage right.
			var connection = this.Authentication.Evaluate(authentication, out fault, lockedUpTo == null ? "monthend@reset" : "monthend@manage");
			if (fault != null)
			{
				return null;
			}

			// Without a user list only the current identity is locked.
			userIds = userIds ?? new List<Guid>(1) { this.Authentication.IdentityId };

			// The rights fault is collected inside the safe call and takes priority over its
			// result at the end, because a plain return from the delegate leaves no fault.
			TpAuthenticationFault internalFault = null;
			var coveredUserIds = new List<Guid>();

			using (new ProfileRegion("SetSummaryLocks"))
			{
				fault = ServiceHelper.ExecuteSafeCall(
					exc =>
					{
						this.TechLogService.LogException(typeof(SummaryServiceImpl), exc);
					},
					() =>
						{
							var userSearch = new UserSearchDto()
								{
									UsePaging = false,
									UserFiltering = UserFiltering.Filtered,
									UserIds = userIds.ToArray()
								}.ToUserSearch(this.Authentication.IdentityId);

							var coveredUsers = this.UserServiceBl.SearchCoveredUsers(
								connection,
								userSearch);

							// Nothing is locked and no mail goes out when the caller covers none
							// of the requested users.
							if (coveredUsers.IsNullOrEmpty())
							{
								return;
							}

							var currentLocks = this.SummaryServiceBl.GetSummaryLocks(connection, coveredUsers.Select(u => u.Id));
							// A lower date than an existing lock reopens months for that user, so
							// it needs the "monthend@reset" role on top of "monthend@manage";
							// without it the call stops here before any lock, cutter run or mail
							// happens.
							if (currentLocks.Any(ul => ul.Item2.HasValue && lockedUpTo.HasValue && lockedUpTo < ul.Item2) &&
								!Thread.CurrentPrincipal.IsInRole("monthend@reset"))
							{
								internalFault = TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.InsufficientRights);
								return;
							}

							if (lockedUpTo != null)
							{
								// Users are grouped by the month of their first entry, so the
								// cutter runs once per starting month with all users of that
								// month. Users with no first entry are skipped.
								var closedMonths = this.UserServiceBl
									.SearchUserLogonViews(connection, userSearch)
									.Join(
										currentLocks,
										cu => cu.Id,
										ul => ul.Item1,
										(cu, ul) => new { User = cu, LockedUpTo = ul.Item2 })
										.Where(jl => jl.User.FirstEntry != null)
										.GroupBy(jl => jl.User.FirstEntry.Value.FirstDateInMonth());

								foreach (var userMonth in closedMonths)
								{
									List<UserProfileDto> closingUsers = new List<UserProfileDto>();
									foreach (var closingUser in userMonth)
									{
										// Users already locked beyond the new date are left out of
										// the cutter run.
										if (closingUser.LockedUpTo != null && lockedUpTo <
											closingUser.LockedUpTo)
										{
											continue;
										}

										closingUsers.Add(closingUser.User.ToUserLogonDto());
									}

									if (closingUsers.Count > 0)
									{
										var runCutterEvent = new RunCutterForUserEvent(authentication, closingUsers, userMonth.Key, (DateTime)lockedUpTo);
										runCutterEvent = Aggregator.PublishMessage(runCutterEvent);
										if (runCutterEvent.Fault != null)
										{
											// A cutter fault is raised as an exception so the safe
											// call turns it into the returned fault and the locks
											// below are not written.
											throw new Exception(runCutterEvent.Fault.Message);
										}
									}
								}
							}

							foreach (var coveredUser in coveredUsers)
							{
								if (this.SummaryServiceBl.SetSummaryLocking(
									connection,
									coveredUser.Id,
									lockedUpTo ?? DateTime.MinValue))
								{
									coveredUserIds.Add(coveredUser.Id);
								}
							}

							// Get the mail configuration to decide who and if we should send notifications.
							var mailConfig = this.ConfigurationProviderBl.LoadMailSettings(connection);

							// The custom address is only used when the flag is set and an address
							// is configured.
							if (mailConfig.MailMonthEndClosing.HasFlag(MailReceiver.CustomMailAddress) &&
							    !String.IsNullOrEmpty(mailConfig.MailMonthEndClosingCustomMailAddress))
							{
								this.SendLockingMessageToCustomMail(
									connection,
									coveredUsers,
									mailConfig.MailMonthEndClosingCustomMailAddress,
									lockedUpTo);
							}
							else
							{
								IoC.TechLogService.LogInformation(
									this.GetType(),
									"Did not send any month end to custom mail address, because no custom mail address is set.");
							}

							if (mailConfig.MailMonthEndClosing.HasFlag(MailReceiver.LoggedOnUser))
							{
								this.SendLockingMessageToUser(
									connection,
									coveredUsers,
									lockedUpTo);
							}
							else
							{
								IoC.TechLogService.LogInformation(
									this.GetType(),
									"Did not send any month end locking the users, because it's not selected in mail settings.");
							}

							if (mailConfig.MailMonthEndClosing.HasFlag(MailReceiver.Manager) ||
							    mailConfig.MailMonthEndClosing.HasFlag(MailReceiver.SupplementiveManager))
							{
								// The last argument is true when supplementive managers are not
								// selected.
								var leadingUsers =
									this.MailingServiceBl.GetManagersForMailing(
										connection,
										coveredUserIds,
										!mailConfig.MailMonthEndClosing.HasFlag(MailReceiver.SupplementiveManager));

								this.SendLockingMessageToManager(
									connection,
									leadingUsers,
									lockedUpTo);
							}
							else
							{
								IoC.TechLogService.LogInformation(
									this.GetType(),
									"Did not send any month end locking to manager, because it's not selected in mail settings.");
							}
						});
			}

			// A rights fault from inside the call replaces the safe call's result.
			fault = internalFault ?? fault;
			return coveredUserIds;
		}

		private void SendLockingMessageToCustomMail(
			ITellaLinConnection connection,
			List<IUser> coveredUsers,
			string mailReceiver,
			DateTime? lockedUpTo)
		{
			if (!coveredUsers.Any())
			{
				return;
			}

			// Mails are only sent for a TellaLinPrincipal; any other principal sends nothing.
			var principal = Thread.CurrentPrincipal as TellaLinPrincipal;
			if (principal != null)
			{
				// Set Identity to null so we won't run into cache refresh at this point.
				principal.Identity = null;
			}
			else
			{
				return;
			}

			var currentUser = this.UserServiceBl.GetCurrentUser(connection, principal.LogonName);

			bool isOpening = lockedUpTo == null;

			string mailSubject = string.Empty;
			string mailContent = string.Empty;

			if (isOpening)
			{
				mailSubject = string.Format(
					Resources.MonthEndClosing.MonthEndOpeningMailTitle,
					currentUser.SaveAsName);

				mailContent = string.Format(
					Resources.MonthEndClosing.MonthEndOpeningMultipleMailContent,
					currentUser.SaveAsName,
					BuildEmployeeList(coveredUsers.OrderBy(l => l.SaveAsName)));
			}
			else
			{
				mailSubject = string.Format(
					Resources.MonthEndClosing.MonthEndClosingMailTitle,
					currentUser.SaveAsName,
					lockedUpTo?.Month,
					lockedUpTo?.Year);

				mailContent = string.Format(
						Resources.MonthEndClosing.MonthEndClosingMultipleMailContent,
						currentUser.SaveAsName,
						lockedUpTo?.Month,
						lockedUpTo?.Year,
						BuildEmployeeList(coveredUsers.OrderBy(l => l.SaveAsName)));
			}

			try
			{
				this.MailingServiceBl.SendMail(
					connection,
					mailSubject,
					mailContent,
					new List<IUserMailAddress>()
						{
							new UserMailAddressStub()
								{
									MailAddressType = MailAddressType.ToAddressType,
									UserId = principal.LogonUserId
								}
						},
					mailReceiver.Split(',').Select(mr => new PlainMailAddressStub() { MailAddress = mr, MailAddressType = MailAddressType.CCAddressType }),
					null);
			}
			catch (InvalidOperationException)
			{
				//// nop
			}
			catch (Exception exc)
			{
				this.TechLogService.LogException(this.GetType(), exc);
			}
		}

		private void SendLockingMessageToUser(
			ITellaLinConnection connection,
			List<IUser> coveredUsers,
			DateTime? lockedUpTo)
		{
			if (!coveredUsers.Any())
			{
				return;
			}

			var principal = Thread.CurrentPrincipal as TellaLinPrincipal;
			if (principal != null)
			{
				// Set Identity to null so we won't run into cache refresh at this point.
				principal.Identity = null;
			}
			else
			{
				return;
			}

			var currentUser = this.UserServiceBl.GetCurrentUser(connection, principal.LogonName);

			foreach (var coveredUser in coveredUsers)
			{
				// The caller gets no separate mail about their own lock.
				if (principal.LogonName == coveredUser.LogonName)
				{
					continue;
				}

				bool isOpening = lockedUpTo == null;

				string mailSubject = string.Empty;
				string mailContent = string.Empty;

				if (isOpening)
				{
					mailSubject = string.Format(
						Resources.MonthEndClosing.MonthEndOpeningMailTitle,
						currentUser.SaveAsName);

					mailContent = string.Format(
						Resources.MonthEndClosing.MonthEndOpeningSingleMailContent,
						currentUser.SaveAsName);
				}
				else
				{
					mailSubject = string.Format(
						Resources.MonthEndClosing.MonthEndClosingMailTitle,
						currentUser.SaveAsName,
						lockedUpTo?.Month,
						lockedUpTo?.Year);

					mailContent = string.Format(
							Resources.MonthEndClosing.MonthEndClosingSingleMailContent,
							currentUser.SaveAsName,
							lockedUpTo?.Month,
							lockedUpTo?.Year);
				}

				try
				{
					this.MailingServiceBl.SendMail(
						connection,
						mailSubject,
						mailContent,
						new List<IUserMailAddress>()
							{
								new UserMailAddressStub()
									{
										MailAddressType = MailAddressType.ToAddressType,
										UserId = principal.LogonUserId
									},
								new UserMailAddressStub()
									{
										MailAddressType = MailAddressType.CCAddressType,
										UserId = coveredUser.Id
									}
							},
						null,
						null);
				}
				catch (InvalidOperationException)
				{
					// The first InvalidOperationException stops all remaining mails; other errors
					// are logged and the loop goes on.
					break;
				}
				catch (Exception exc)
				{
					this.TechLogService.LogException(this.GetType(), exc);
				}
			}
		}

		private void SendLockingMessageToManager(
			ITellaLinConnection connection,
			List<ILeadingUser> leadingUsers,
			DateTime? lockedUpTo)
		{
			if (!leadingUsers.Any())
			{
				return;
			}

			var principal = Thread.CurrentPrincipal as TellaLinPrincipal;
			if (principal != null)
			{
				// Set Identity to null so we won't run into cache refresh at this point.
				principal.Identity = null;
			}
			else
			{
				return;
			}

			var currentUser = this.UserServiceBl.GetCurrentUser(connection, principal.LogonName);

			// Rows are grouped per manager, so each manager gets one mail listing all of their
			// covered users.
			foreach (var leadingUser in leadingUsers.GroupBy(leader => new { leader.LeadingUser.Id, leader.LeadingUser.LogonName }))
			{
				// A manager who is the caller gets no mail.
				if (principal.LogonName == leadingUser.Key.LogonName)
				{
					continue;
				}

				// The single-person text is used only when the one covered user of this manager is
				// the caller.
				bool isSingle = leadingUser.Count() == 1 && principal.LogonName == leadingUser.First().CoveredUser.LogonName;
				bool isOpening = lockedUpTo == null;

				string mailSubject = string.Empty;
				string mailContent = string.Empty;

				if (isOpening)
				{
					mailSubject = string.Format(
						Resources.MonthEndClosing.MonthEndOpeningMailTitle,
						currentUser.SaveAsName);

					mailContent = isSingle
						? string.Format(
							Resources.MonthEndClosing.MonthEndOpeningSingleMailContent,
							currentUser.SaveAsName)
						: string.Format(
							Resources.MonthEndClosing.MonthEndOpeningMultipleMailContent,
							currentUser.SaveAsName,
							BuildEmployeeList(leadingUser.OrderBy(l => l.CoveredUser.SaveAsName)));
				}
				else
				{
					mailSubject = string.Format(
						Resources.MonthEndClosing.MonthEndClosingMailTitle,
						currentUser.SaveAsName,
						lockedUpTo?.Month,
						lockedUpTo?.Year);

					mailContent = isSingle
						? string.Format(
							Resources.MonthEndClosing.MonthEndClosingSingleMailContent,
							currentUser.SaveAsName,
							lockedUpTo?.Month,
							lockedUpTo?.Year)
						: string.Format(
							Resources.MonthEndClosing.MonthEndClosingMultipleMailContent,
							currentUser.SaveAsName,
							lockedUpTo?.Month,
							lockedUpTo?.Year,
							BuildEmployeeList(leadingUser.OrderBy(l => l.CoveredUser.SaveAsName)));
				}

				try
				{
					this.MailingServiceBl.SendMail(
						connection,
						mailSubject,
						mailContent,
						new List<IUserMailAddress>()
							{
								new UserMailAddressStub()
									{
										MailAddressType = MailAddressType.ToAddressType,
										UserId = principal.LogonUserId
									},
								new UserMailAddressStub()
									{
										MailAddressType = MailAddressType.CCAddressType,
										UserId = leadingUser.Key.Id
									}
							},
						null,
						null);
				}
				catch (InvalidOperationException)
				{
					// The first InvalidOperationException stops mailing the remaining managers.
					break;
				}
				catch (Exception exc)
				{
					this.TechLogService.LogException(this.GetType(), exc);
				}
			}
		}

		/// <summary>
		/// Gets the time accounts.
		/// </summary>
		/// <param name="fault">A possible fault.</param>
		/// <param name="authentication"><see cref="TpAuthentication"/> session information.</param>
		/// <param name="userFilter">A user search DTO to filter the users to analyse.</param>
		/// <param name="referenceDate">Reference date / reporting month for calculation.</param>
		/// <returns>
		/// A <see cref="TimeAccountDto"/> instance representing the summary of a time account.
		/// </returns>
		public List<TimeAccountDto> LoadTimeAccounts(out TpFault fault, TpAuthentication authentication, UserSearchDto userFilter, DateTime? referenceDate = null)
		{
			userFilter = userFilter ?? new UserSearchDto() { UserFiltering = UserFiltering.Principal };
			referenceDate = referenceDate ?? TimeHelper.Today;
			// AddMonths keeps the day where it can and clamps otherwise, e.g. 31 March gives 28 or
			// 29 February; only month and year of this value are used.
			var previousDate = referenceDate.Value.AddMonths(-1);

			var connection = this.Authentication.Evaluate(authentication, out fault, "timeAccounts@access");
			if (fault != null)
			{
				return null;
			}

			var result = new List<TimeAccountDto>();

			using (new ProfileRegion("LoadTimeAccounts"))
			{
				// Marks calls where the principal acts on behalf of another identity, so the audit
				// hint names that user.
				bool isDifferent = this.Authentication.PrincipalId != this.Authentication.IdentityId;

				using (AuditRegion audit = new AuditRegion(
					connection,
					authentication.Origin,
					AuditType.Read,
					referenceDate.Value,
					() => Resources.AuditResource.SS_LoadTimeAccounts,
					() => Resources.AuditResource.SS_LoadTimeAccounts_Hint + (isDifferent ? Resources.AuditResource.ForUser : string.Empty),
					this.Authentication.PrincipalId,
					this.Authentication.IdentityId,
					referenceDate))
				{
					audit.Fault = fault = ServiceHelper.ExecuteSafeCall(
						exc =>
						{
							this.TechLogService.LogException(typeof(SummaryServiceImpl), exc);
						},
						() =>
							{
								IUserSearch search = new UserSearchStub()
								{
									UserFiltering = userFilter.UserFiltering,
									FilteredUserIds = userFilter.UserIds,
								};

								var coveredUsers = this.UserServiceBl.SearchCoveredUsers(
									connection,
									search);

								List<ISummary> currentSummaries = this.GetMonthlySummaries(
									connection,
									coveredUsers.Select(u => u.Id),
									referenceDate.Value.Month,
									referenceDate.Value.Year,
									userFilter,
									false);

								List<ISummary> previousSummaries = this.GetMonthlySummaries(
									connection,
									coveredUsers.Select(u => u.Id),
									previousDate.Month,
									previousDate.Year,
									userFilter,
									true);

								var combinedUserSummaryList = coveredUsers.Join(
									currentSummaries,
									comb => comb.UserId,
									all => all.UserId,
									(user, cs) => new { User = user, Current = cs });

								var previousSummaryList = previousSummaries;

								// Users without a current or previous monthly summary drop out of
								// the inner joins and get no time account. Previous summaries are
								// created when missing, so normally only the current month can be
								// absent.
								result = combinedUserSummaryList.Join(
									previousSummaryList,
									comb => comb.User.UserId,
									cs => cs.UserId,
									(comb, cs) => new { User = comb.User, Current = comb.Current, Previous = cs, Daily = this.LoadSummarizedDailySummary(connection, comb.Current, cs, referenceDate.Value) }).AsParallel().Select(
									s =>
									{
										var yearlySummary = this.SummaryServiceBl.LoadYearlySummary(connection, s.User.Id, referenceDate.Value.Month, referenceDate.Value.Year);
										if (yearlySummary == null)
										{
											yearlySummary = this.SummaryServiceBl.CalculateYearlySummary(connection, s.User.Id, referenceDate.Value.Month, referenceDate.Value.Year);
										}

										// Before the leave expiration date the remaining leave
										// still covers the days carried over that expire; from
										// that date on only the new period's remaining leave
										// counts.
										var unplannedLeave = referenceDate < yearlySummary.LeaveExpirationDate ? yearlySummary.RemainingLeaveAsDaysUntilExpiration : yearlySummary.RemainingLeaveAsDaysNewPeriod;
										var annualLeave = referenceDate < yearlySummary.LeaveExpirationDate ? yearlySummary.RemainingLeaveUntilExpiration : yearlySummary.RemainingLeaveNewPeriod;

										var summaryDto = new TimeAccountDto()
										{
											User = s.User.ToUserProfileDto(),
											SickDaysInYear = yearlySummary.SickAsDaysInYear,
											TotalOvertimeUntilToday = s.Current.WorkContract == WorkContract.Self ? (double?)null : s.Previous.TotalOvertime + s.Daily.CalculatedOvertime,
											WorktimeInMonth = s.Daily.Worktime,
											WeeklyWorkingTime = PrilaVia.Utils.BasicExtensions.IsNotNull(connection)
												? SummaryServiceBl.LoadDailySummaries(connection, s.User.Id, TimeHelper.PreviousWeekday(DayOfWeek.Monday, referenceDate.Value), (DateTime)referenceDate).SelectMany(d => d.Item2).Sum(d => d.Worktime)
												: (double?)null,
											LeaveCalculation = yearlySummary.LeaveCalculation,
											AnnualLeaveDays = s.Current.WorkContract == WorkContract.Self ? (double?)null : yearlySummary.AnnualLeaveAsDays,
											PlannedLeaveDaysInYear = yearlySummary.LeaveAsDaysInYearUntilExpiration + yearlySummary.LeaveAsDaysInYearNewPeriod,
											UnplannedLeaveDaysInYear = s.Current.WorkContract == WorkContract.Self ? (double?)null : unplannedLeave,
											ConvertedLeaveAsDays = yearlySummary.ConvertedLeaveAsDays.GetValueOrDefault(),
											DefaultAnnualLeaveAsDays = yearlySummary.DefaultAnnualLeaveAsDays,
											AnnualLeave = s.Current.WorkContract == WorkContract.Self ? null : yearlySummary.AnnualLeave,
											PlannedLeaveInYear = yearlySummary.LeaveInYearUntilExpiration + yearlySummary.LeaveInYearNewPeriod,
											UnplannedLeaveInYear = s.Current.WorkContract == WorkContract.Self ? null : annualLeave,
											ConvertedLeave = new double?(yearlySummary.ConvertedLeave.GetValueOrDefault()),
											DefaultAnnualLeave = yearlySummary.DefaultAnnualLeave,
											TimeCutAnalyse = TimeCutAnalyse.Normal,
											WorkContract = s.Current.WorkContract
										};

										// Hourly contracts book bank holidays, leave and sick time
										// as worked hours in the month; the months-only variant
										// adds leave and sick time but no bank holidays.
										if (summaryDto.WorkContract == WorkContract.PerHour || summaryDto.WorkContract == WorkContract.PerHourDaysOnly)
										{
											summaryDto.WorktimeInMonth += s.Daily.BankHoliday + s.Daily.Leave + s.Daily.Sick;
										}

										if (summaryDto.WorkContract == WorkContract.PerHourMonthsOnly)
										{
											summaryDto.WorktimeInMonth += s.Daily.Leave + s.Daily.Sick;
										}

										if (s.Current.WorkContract != WorkContract.Self && s.Current.OvertimeCutMode != OvertimeCutMode.NonRelevant)
										{
											switch (s.Current.OvertimeCutMode)
											{
												case OvertimeCutMode.Monthly:
													// Monthly cut mode assesses only this month's gain,
													// the daily overtime minus the previous month's
													// total; summarized mode assesses the running total.
													summaryDto.TimeCutAnalyse = EvaluateTimeCutAnalyseValue(
														s.Current.PreviousMonthOvertime,
														s.Daily.Overtime - s.Previous.TotalOvertime,
														s.Current.MaximumOvertime,
														s.Current.OvertimeStartsAt,
														s.Current.ExceptionForMinusWorkingTimeAccount);
													break;
												case OvertimeCutMode.Summarized:
													summaryDto.TimeCutAnalyse = EvaluateTimeCutAnalyseValue(
														s.Current.PreviousMonthOvertime,
														s.Daily.Overtime,
														s.Current.MaximumOvertime,
														s.Current.OvertimeStartsAt,
														s.Current.ExceptionForMinusWorkingTimeAccount);
													break;
												default:
													break;
											}
										}

										return summaryDto;
									}).ToList();
							});
				}
			}

			return result;
		}

		/// <summary>
		/// Gets the monthly summary.
		/// </summary>
		/// <param name="fault">A possible fault.</param>
		/// <param name="authentication">Authentication information set after login.</param>
		/// <param name="referenceDate">Reference Date for calculation.</param>
		/// <returns>
		/// The monthly summary for the principal logged in user.
		/// </returns>
		public MonthlySummaryDto LoadMonthlySummary(out TpFault fault, TpAuthentication authentication, DateTime? referenceDate = null)
		{
			referenceDate = referenceDate ?? TimeHelper.Today;

			var connection = this.Authentication.Evaluate(authentication, out fault, "summary@access");

			if (fault != null)
			{
				return null;
			}

			MonthlySummaryDto result = null;

			using (new ProfileRegion("LoadMonthlySummary"))
			{
				fault = ServiceHelper.ExecuteSafeCall(
					exc =>
						{
							this.TechLogService.LogException(typeof(SummaryServiceImpl), exc);
						},
					() =>
						{
							// A stored summary is used when present; otherwise it is calculated
							// for the month.
							var summary = this.SummaryServiceBl.LoadSummary(connection, this.Authentication.IdentityId, referenceDate.Value.Month, referenceDate.Value.Year);
							if (summary == null)
							{
								summary = this.SummaryServiceBl.CalculateMonthlySummary(connection, this.Authentication.IdentityId, referenceDate.Value.Month, referenceDate.Value.Year);
							}

							result = this.EnhanceMonthlySummary(connection, summary);
						});
			}

			return result;
		}

		/// <summary>
		/// Gets all monthly summaries for the principal logged in user.
		/// </summary>
		/// <param name="fault">A possible fault.</param>
		/// <param name="authentication">Authentication information set after login.</param>
		/// <returns>
		/// All existing monthly summaries to the principal logged in user.
		/// </returns>
		public List<MonthlySummaryDto> LoadAllMonthlySummaries(out TpFault fault, TpAuthentication authentication)
		{
			var connection = this.Authentication.Evaluate(authentication, out fault, "summary@access");

			if (fault != null)
			{
				return null;
			}

			List<MonthlySummaryDto> result = null;

			using (new ProfileRegion("LoadAllMonthlySummaries"))
			{
				fault = ServiceHelper.ExecuteSafeCall(
					exc =>
						{
							this.TechLogService.LogException(typeof(SummaryServiceImpl), exc);
						},
					() =>
						{
							var monthlySummaryFilter =
								new SummarySearchStub()
								{
									UserFiltering = UserFiltering.Filtered,
									FilterUsers = new List<Guid>() { this.Authentication.IdentityId },
									TimeFrameFiltering = TimeFrameFiltering.NoFiltering
								};

							var existingMonthlySummaries = this.SummaryServiceBl.SearchSummaries(connection, monthlySummaryFilter);

							result = this.EnhanceMonthlySummaries(connection, existingMonthlySummaries);
						});
			}

			return result;
		}

		/// <summary>
		/// Gets the monthly summaries.
		/// </summary>
		/// <param name="fault">A possible fault.</param>
		/// <param name="authentication">Authentication information set after login.</param>
		/// <param name="searchDto">The search DTO.</param>
		/// <returns>
		/// The monthly summaries for the principal logged in user.
		/// </returns>
		/// <remarks>The WCF service will throw an exception, if the reference month is left uninitialized. See IoC configuration.</remarks>
		public List<MonthlySummaryDto> SearchMonthlySummaries(out TpFault fault, TpAuthentication authentication, MonthlySummarySearchDto searchDto)
		{
			var connection = this.Authentication.Evaluate(authentication, out fault, "summary@access");

			if (fault != null)
			{
				return null;
			}

			List<MonthlySummaryDto> result = null;

			using (new ProfileRegion("SearchMonthlySummaries"))
			{
				fault = ServiceHelper.ExecuteSafeCall(
					exc =>
						{
							this.TechLogService.LogException(typeof(SummaryServiceImpl), exc);
						},
					() =>
						{
							UserSearchDto userSearchDto = new UserSearchDto()
							{
								UserFiltering = searchDto.UserFiltering,
								UserIds = searchDto.UserFiltering == UserFiltering.Filtered ? searchDto.UserIds : null,
							};

							var coveredUsers = this.UserServiceBl.SearchCoveredUsers(
								connection, userSearchDto.ToUserSearch(this.Authentication.PrincipalId)); // Save as need to be filtered by coverage, see SummaryServiceBl.SearchSummaries for the reasons.

							var subordinateSearchDto = searchDto.ToSummarySearch();
							subordinateSearchDto.FilterUsers = coveredUsers.Select(u => u.Id).ToList();
							// An empty covered set returns no summaries.
							if (subordinateSearchDto.FilterUsers.Count == 0)
							{
								result = new List<MonthlySummaryDto>();
								return;
							}

							subordinateSearchDto.UserFiltering = UserFiltering.Filtered;

							var existingMonthlySummaries = this.SummaryServiceBl.SearchSummaries(connection, subordinateSearchDto);

							result = this.EnhanceMonthlySummaries(connection, existingMonthlySummaries);
						});
			}

			return result;
		}

		/// <summary>
		/// Loads the monthly summaries.
		/// </summary>
		/// <param name="fault">A possible fault.</param>
		/// <param name="authentication">Authentication information set after login.</param>
		/// <param name="summaryIds">The summary ids.</param>
		/// <returns>the monthly summaries with given id.</returns>
		public List<MonthlySummaryDto> LoadMonthlySummaries(out TpFault fault, TpAuthentication authentication, List<Guid> summaryIds)
		{
			var connection = this.Authentication.Evaluate(authentication, out fault, "summary@access");

			if (fault != null)
			{
				return null;
			}

			List<MonthlySummaryDto> result = null;

			using (new ProfileRegion("LoadMonthlySummaries"))
			{
				fault = ServiceHelper.ExecuteSafeCall(
					exc =>
						{
							this.TechLogService.LogException(typeof(SummaryServiceImpl), exc);
						},
					() =>
						{
							// Evaluate and filter coverage
							var filteredSummaries = this.Authentication.ApplyCoverage(connection, out var internalFault, SourceData.Summary, summaryIds, false);
							// Coverage faults are raised as exceptions so the safe call turns them
							// into the returned fault.
							if (internalFault != null)
							{
								throw new ApplicationException(internalFault.Message);
							}

							if (filteredSummaries != null)
							{
								result = this.EnhanceMonthlySummaries(connection, filteredSummaries.OfType<ISummary>().ToList());
							}
						});
			}

			return result;
		}

		/// <summary>
		/// Saves a monthly summary for the principal logged in user.
		/// </summary>
		/// <param name="fault">A possible fault.</param>
		/// <param name="authentication">Authentication information set after login.</param>
		/// <param name="summary">The summary.</param>
		/// <returns>
		/// The updated monthly summary.
		/// </returns>
		public MonthlySummaryDto SaveMonthlySummary(out TpFault fault, TpAuthentication authentication, MonthlySummarySaveDto summary)
		{
			var connection = this.Authentication.Evaluate(authentication, out fault, "summary@manage");

			if (fault != null)
			{
				return null;
			}

			// Saving on behalf of another identity needs a valid identity switch.
			if (!this.Authentication.ValidateIdentitySwitch(connection, out fault))
			{
				return null;
			}

			MonthlySummaryDto result = null;

			using (new ProfileRegion("SaveMonthlySummary"))
			{
				fault = ServiceHelper.ExecuteSafeCall(
					exc =>
						{
							this.TechLogService.LogException(typeof(SummaryServiceImpl), exc);
						},
					() =>
						{
							var monthlySummary = this.SummaryServiceBl.LoadSummary(connection, this.Authentication.IdentityId, summary.Date.Month, summary.Date.Year);
							if (monthlySummary == null)
							{
								// A missing summary for the month is created before it is updated.
								monthlySummary = this.SummaryServiceBl.CreateSummary(connection, this.Authentication.IdentityId, summary.Date.Month, summary.Date.Year);
							}

							monthlySummary = monthlySummary.UpdateMonthlySummary(summary);
							this.SummaryServiceBl.SaveSummary(connection, monthlySummary);

							// The result is recalculated after saving, so the returned values come
							// from the calculation and not only from the input.
							monthlySummary = this.SummaryServiceBl.CalculateMonthlySummary(connection, this.Authentication.IdentityId, summary.Date.Month, summary.Date.Year);

							result = this.EnhanceMonthlySummary(connection, monthlySummary);
						});
			}

			return result;
		}

		/// <summary>
		/// Gets the yearly summary by a given year for the principal logged in user.
		/// </summary>
		/// <param name="fault">A possible fault.</param>
		/// <param name="authentication">Authentication information set after login.</param>
		/// <param name="year">The year.</param>
		/// <returns>The yearly summary for the given year.</returns>
		/// <remarks>Returns <c>null</c> in case no yearly summary exists.</remarks>
		public YearlySummaryDto LoadYearlySummaryByYear(out TpFault fault, TpAuthentication authentication, int year)
		{
			var connection = this.Authentication.Evaluate(authentication, out fault, "summary@access");

			if (fault != null)
			{
				return null;
			}

			YearlySummaryDto result = null;

			using (new ProfileRegion("LoadYearlySummaryByYear"))
			{
				fault = ServiceHelper.ExecuteSafeCall(
					exc =>
						{
							this.TechLogService.LogException(typeof(SummaryServiceImpl), exc);
						},
					() =>
						{
							var yearlySummary = this.SummaryServiceBl.LoadYearlySummary(connection, this.Authentication.IdentityId, year);

							result = yearlySummary != null ? this.EnhanceYearlySummary(connection, yearlySummary) : null;
						});
			}

			return result;
		}

		/// <summary>
		/// Loads all yearly summaries for the principal logged in user.
		/// </summary>
		/// <param name="fault">A possible fault.</param>
		/// <param name="authentication">Authentication information set after login.</param>
		/// <returns>
		/// All yearly summaries of the principal logged in user.
		/// </returns>
		/// <remarks>Returns <c>null</c> in case no yearly summary exists.</remarks>
		public List<YearlySummaryDto> LoadAllYearlySummaries(out TpFault fault, TpAuthentication authentication)
		{
			var connection = this.Authentication.Evaluate(authentication, out fault, "summary@access");

			if (fault != null)
			{
				return null;
			}

			List<YearlySummaryDto> result = null;

			using (new ProfileRegion("LoadAllYearlySummaries"))
			{
				bool isDifferent = this.Authentication.PrincipalId != this.Authentication.IdentityId;

				using (AuditRegion audit = new AuditRegion(
					connection,
					authentication.Origin,
					AuditType.Read,
					TimeHelper.Today,
					() => Resources.AuditResource.SS_LoadAllYearlySummaries,
					() => Resources.AuditResource.SS_LoadAllYearlySummaries_Hint + (isDifferent ? Resources.AuditResource.ForUser : string.Empty),
					this.Authentication.PrincipalId,
					this.Authentication.IdentityId))
				{
					audit.Fault = fault = ServiceHelper.ExecuteSafeCall(
							exc =>
							{
								this.TechLogService.LogException(typeof(SummaryServiceImpl), exc);
							},
							() =>
								{
									var yearlySummaries = this.SummaryServiceBl.LoadAllYearlySummaries(connection, this.Authentication.IdentityId);
									// With no stored yearly summaries the current year is
									// calculated, so the list is never empty.
									if (!yearlySummaries.Any())
									{
										var today = TimeHelper.Today;
										var yearlySummary = this.SummaryServiceBl.CalculateYearlySummary(connection, this.Authentication.IdentityId, today.Month, today.Year);
										yearlySummaries.Add(yearlySummary);
									}

									result = this.EnhanceYearlySummaries(connection, yearlySummaries);
								});
				}
			}

			return result;
		}


		/// <summary>
		/// Loads the yearly summary.
		/// </summary>
		/// <param name="fault">A possible fault.</param>
		/// <param name="authentication">The authentication.</param>
		/// <param name="referenceDate">Reference date for loading the yearly summary.</param>
		/// <returns>Yearly summary of the user's profile of the logged in user specified by the authentication parameter.</returns>
		public YearlySummaryDto LoadYearlySummary(out TpFault fault, TpAuthentication authentication, DateTime? referenceDate = null)
		{
			referenceDate = referenceDate ?? TimeHelper.Today;
			var connection = this.Authentication.Evaluate(authentication, out fault, "summary@access");
			if (fault != null)
			{
				return null;
			}

			YearlySummaryDto result = null;

			using (new ProfileRegion("LoadYearlySummary"))
			{
				bool isDifferent = this.Authentication.PrincipalId != this.Authentication.IdentityId;

				using (AuditRegion audit = new AuditRegion(
					connection,
					authentication.Origin,
					AuditType.Read,
					TimeHelper.Today,
					() => Resources.AuditResource.SS_LoadYearlySummary,
					() => Resources.AuditResource.SS_LoadYearlySummary_Hint + (isDifferent ? Resources.AuditResource.ForUser : string.Empty),
					this.Authentication.PrincipalId,
					this.Authentication.IdentityId,
					referenceDate))
				{
					audit.Fault = fault = ServiceHelper.ExecuteSafeCall(
							exc =>
							{
								this.TechLogService.LogException(typeof(SummaryServiceImpl), exc);
							},
							() =>
								{
									var yearlySummary = this.SummaryServiceBl.LoadYearlySummary(connection, this.Authentication.IdentityId, referenceDate.Value.Month, referenceDate.Value.Year);
									if (yearlySummary == null)
									{
										yearlySummary = this.SummaryServiceBl.CalculateYearlySummary(connection, this.Authentication.IdentityId, referenceDate.Value.Month, referenceDate.Value.Year);
									}

									result = this.EnhanceYearlySummary(connection, yearlySummary);
								});
				}
			}

			return result;
		}

		/// <summary>
		/// Saves a yearly summary for the principal logged in user.
		/// </summary>
		/// <param name="fault">A possible fault.</param>
		/// <param name="authentication">Authentication information set after login.</param>
		/// <param name="summary">The summary.</param>
		/// <returns>
		/// The updated yearly summary.
		/// </returns>
		public YearlySummaryDto SaveYearlySummary(out TpFault fault, TpAuthentication authentication, YearlySummarySaveDto summary)
		{
			var connection = this.Authentication.Evaluate(authentication, out fault, "summary@manage");

			if (fault != null)
			{
				return null;
			}

			if (!this.Authentication.ValidateIdentitySwitch(connection, out fault))
			{
				return null;
			}

			bool isDifferent = this.Authentication.PrincipalId != this.Authentication.IdentityId;

			using (AuditRegion audit = new AuditRegion(
				connection,
				authentication.Origin,
				AuditType.Read,
				() => Resources.AuditResource.SUS_SaveYearlySummary,
				() => Resources.AuditResource.SUS_SaveYearlySummary_Hint + string.Format(" {0} ", summary.Year) + (isDifferent ? Resources.AuditResource.ForUser : string.Empty),
				this.Authentication.PrincipalId,
				this.Authentication.IdentityId))
			{
				YearlySummaryDto result = null;

				using (new ProfileRegion("SaveYearlySummary"))
				{
					audit.Fault = fault = ServiceHelper.ExecuteSafeCall(
							exc =>
								{
									this.TechLogService.LogException(typeof(SummaryServiceImpl), exc);
								},
							() =>
								{
									var yearlySummary = this.SummaryServiceBl.LoadYearlySummary(connection, this.Authentication.IdentityId, summary.Year);

									if (yearlySummary == null)
									{
										yearlySummary = new YearlySummaryStub() { Year = summary.Year, UserId = this.Authentication.IdentityId };
									}

									yearlySummary.UpdateYearlySummary(summary);
									// The saved instance is the fallback when the reload after
									// recalculation finds nothing.
									var saved = this.SummaryServiceBl.SaveYearlySummaryOrUpdateUserDetails(connection, yearlySummary);

									// Recalculates the yearly summaries of the identity after the
									// change.
									this.SummaryServiceBl.ReCalculateYearlySummary(connection, this.Authentication.IdentityId);

									yearlySummary = this.SummaryServiceBl.LoadYearlySummary(connection, this.Authentication.IdentityId, summary.Year);

									result = this.EnhanceYearlySummary(connection, yearlySummary ?? saved);
								});
				}

				return result;
			}
		}

		/// <summary>
		/// Re-calculates all existing summaries.
		/// </summary>
		/// <param name="fault">A possible fault.</param>
		/// <param name="authentication"><see cref="TpAuthentication"/> session information.</param>
		/// <param name="userFilter">A user search DTO to filter the users to re-calculate summaries for.</param>
		/// <param name="referenceDate">Reference Date indicating the reporting month for reporting to ERP</param>
		public void ReCalculateAllSummaries(out TpFault fault, TpAuthentication authentication, UserSearchDto userFilter, DateTime? referenceDate = null)
		{
			var connection = this.Authentication.Evaluate(authentication, out fault, "summary@manage");

			if (fault != null)
			{
				return;
			}

			using (AuditRegion audit = new AuditRegion(
				connection,
				authentication.Origin,
				AuditType.Read,
				referenceDate ?? TimeHelper.Today,
				() => Resources.AuditResource.SS_ReCalculateAllSummaries,
				() => Resources.AuditResource.SS_ReCalculateAllSummaries_Hint,
				this.Authentication.PrincipalId,
				referenceDate ?? TimeHelper.Today))
			{
				using (new ProfileRegion("ReCalculateAllSummaries"))
				{
					audit.Fault = fault = ServiceHelper.ExecuteSafeCall(
							exc =>
							{
								this.TechLogService.LogException(typeof(SummaryServiceImpl), exc);
							},
							() =>
								{
									// Coverage is evaluated for the principal; only covered users
									// are recalculated.
									var userSearch = userFilter.ToUserSearch(this.Authentication.PrincipalId);
									var coveredUsers = this.UserServiceBl.SearchCoveredUsers(connection, userSearch);
									this.SummaryServiceBl.ReCalculateAllSummaries(connection, coveredUsers.Select(u => u.Id), referenceDate, false);
								});
				}
			}
		}

		/// <summary>
		/// Gets the daily summaries.
		/// </summary>
		/// <param name="fault">A possible fault.</param>
		/// <param name="authentication">Authentication information set after login.</param>
		/// <param name="startDate">The start date.</param>
		/// <param name="endDate">The end date.</param>
		/// <returns>
		/// DTOs, representing the daily summaries for the given time span.
		/// </returns>
		public List<DailySummaryDto> LoadDailySummaries(out TpFault fault, TpAuthentication authentication, DateTime startDate, DateTime endDate)
		{
			var connection = this.Authentication.Evaluate(authentication, out fault, "summary@access");

			if (fault != null)
			{
				return null;
			}

			var result = new List<DailySummaryDto>();

			using (new ProfileRegion("LoadDailySummaries"))
			{
				fault = ServiceHelper.ExecuteSafeCall(
					exc =>
						{
							this.TechLogService.LogException(typeof(SummaryServiceImpl), exc);
						},
					() =>
						{
							var summaries = this.SummaryServiceBl.LoadDailySummaries(connection, this.Authentication.IdentityId, startDate, endDate);
							var user = this.UserServiceBl.LoadUser(connection, this.Authentication.IdentityId);

							// Daily entries from all groups are flattened and ordered by date.
							result.AddRange(summaries.SelectMany(d => d.Item2).OrderBy(d => d.Date).Select(s => s.ToDailySummaryDto(user)));
						});
			}

			return result;
		}
		#endregion

		#region Computing for LoadTimeAccounts-Method
		/// <summary>
		/// Analyses the given summary for showing it in red to indicate overtime ramping.
		/// </summary>
		/// <param name="overtimeAtStart">The overtime at start.</param>
		/// <param name="currentOvertime">Current Overtime to analyse.</param>
		/// <param name="maxOvertime">Maximum Overtime allowed.</param>
		/// <param name="overtimeStartsCountingFrom">Overtime counts from given value.</param>
		/// <param name="exceptionForMinusWorkingTimeAccount">Flag for exception handling.</param>
		/// <returns>
		/// <see cref="TimeCutAnalyse.MaximumReached"/> in case the maximum of overtime is reached,
		/// <see cref="TimeCutAnalyse.OverMaximum"/> in case it exceeds 80% of the maximum, otherwise <see cref="TimeCutAnalyse.Normal"/>.
		/// </returns>
		protected internal virtual TimeCutAnalyse EvaluateTimeCutAnalyseValue(double overtimeAtStart, double currentOvertime, double maxOvertime, double overtimeStartsCountingFrom, bool exceptionForMinusWorkingTimeAccount)
		{
			// The raw overtime is first trimmed by the business layer's start cut, so the
			// thresholds below compare against the counted overtime, not the raw value.
			currentOvertime = SummaryServiceBl.OvertimeStartCut(overtimeAtStart, currentOvertime, overtimeStartsCountingFrom, exceptionForMinusWorkingTimeAccount);

			if (currentOvertime >= maxOvertime)
			{
				return TimeCutAnalyse.MaximumReached;
			}

			// Example: with a maximum of 20 hours, 16 hours or more gives OverMaximum and 20 or
			// more gives MaximumReached; 15.9 stays Normal.
			return currentOvertime >= maxOvertime * OVERTIME_WATERMARK ? TimeCutAnalyse.OverMaximum : TimeCutAnalyse.Normal;
		}

		/// <summary>
		/// Calculates the summary on base of daily basement per current user.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="current">The current summary.</param>
		/// <param name="previous">The previous summary.</param>
		/// <param name="referenceDate">Reference date.</param>
		/// <returns>
		/// Summary instance.
		/// </returns>
		protected internal virtual IDailyBasedSummary LoadSummarizedDailySummary(ITellaLinConnection connection, ISummary current, ISummary previous, DateTime referenceDate)
		{
			return this.SummaryServiceBl.LoadSummarizedDailySummary(connection, current, previous.TotalOvertime, referenceDate);
		}
		
		#endregion

		#region Enhance Monthly Summaries

		/// <summary>
		/// Gets the monthly summaries.
		/// </summary>
		/// <param name="connection">Database connection in purpose to trigger the database actions.</param>
		/// <param name="existingUserIds">The existing user IDs.</param>
		/// <param name="month">The month.</param>
		/// <param name="year">The year.</param>
		/// <param name="userFilter">The user filter.</param>
		/// <param name="createMissing">Creates a summary if it doesn't exist if set to true.</param>
		/// <returns>The monthly summaries for the given user IDs.</returns>
		/// <exception cref="ArgumentNullException">If ExistingUserIds are null.</exception>
		/// <exception cref="ArgumentException">If either month or year is out of its range.</exception>
		protected internal virtual List<ISummary> GetMonthlySummaries(
			ITellaLinConnection connection,
			IEnumerable<Guid> existingUserIds,
			int month,
			int year,
			UserSearchDto userFilter,
			bool createMissing)
		{
			existingUserIds = existingUserIds ?? throw new ArgumentNullException(nameof(existingUserIds));
			// Month is checked up front because the DateTime built for the search window would
			// otherwise throw with a less telling message.
			if (month < 1 || month > 12)
			{
				throw new ArgumentOutOfRangeException("month", month, "Not a valid month");
			}

			userFilter = userFilter ?? new UserSearchDto() { UserFiltering = UserFiltering.Principal };

			// Find all existing summaries (to avoid updating multiple times, as all changes are autosaved)
			var existingTodaySummaryFilter =
				new SummarySearchStub()
				{
					UserFiltering = userFilter.UserFiltering,
					FilterUsers = userFilter.UserIds != null ? userFilter.UserIds.ToList() : new List<Guid>(),
					TimeFrameFiltering = TimeFrameFiltering.TimeFrameAsMonth,
					StartReporting = new DateTime(year, month, 1),
					EndReporting = new DateTime(year, month, 1)
				};

			var existingTodaySummaries = this.SummaryServiceBl.SearchSummaries(connection, existingTodaySummaryFilter);

			var newTodaySummaries =
				existingUserIds.Where(userId => existingTodaySummaries.All(s => s.UserId != userId)).AsParallel().Select(
					userId =>
						{
							var currentSummary = this.SummaryServiceBl.CalculateMonthlySummary(connection, userId, month, year);
							if (currentSummary == null && createMissing)
							{
								currentSummary = this.SummaryServiceBl.CreateSummary(connection, userId, month, year);
							}

							return currentSummary;
						}).ToList();

			// Stored summaries come first and newly calculated ones follow; null entries appear
			// when calculation returns nothing and createMissing is false, and they are dropped
			// here.
			return existingTodaySummaries.Concat(newTodaySummaries).Where(s => s != null).ToList();
		}

		/// <summary>
		/// Enhances the monthly summary with user and country data.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="monthlySummary">The monthly summary.</param>
		/// <param name="previousSummary">The previous summary.</param>
		/// <returns>A monthly summary DTO instance representing the given monthly summary.</returns>
		protected internal virtual MonthlySummaryDto EnhanceMonthlySummary(ITellaLinConnection connection, ISummary monthlySummary, ISummary previousSummary = null)
		{
			if (monthlySummary == null)
			{
				return null;
			}

			var user = this.UserServiceBl.LoadUser(connection, monthlySummary.UserId);

			var countries = this.HolidayServiceBl.GetCountryCollection(connection) ?? new List<ICountry>();
			foreach (var country in countries)
			{
				country.Districts = this.HolidayServiceBl.GetDistrictCollection(connection, country.Id);
			}

			if (previousSummary == null)
			{
				// Stepping back one month from the first day of the month rolls January back to
				// December of the previous year.
				var analysingMonth = new DateTime(monthlySummary.Year, monthlySummary.Month, 1).AddMonths(-1);
				previousSummary = this.SummaryServiceBl.LoadSummary(connection, user.Id, analysingMonth.Month, analysingMonth.Year);
			}

			// Without a previous monthly summary the user's stored previous overtime serves as the
			// starting balance.
			return MonthlySummaryMapping.ToMonthlySummaryDto(monthlySummary, countries, user, previousSummary != null ? previousSummary.TotalOvertime : user.PreviousOvertime);
		}

		/// <summary>
		/// Enhances the monthly summaries with user and country data.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="monthlySummaries">The monthly summaries.</param>
		/// <returns>DTO instances representing the given monthly summaries.</returns>
		protected internal virtual List<MonthlySummaryDto> EnhanceMonthlySummaries(ITellaLinConnection connection, List<ISummary> monthlySummaries)
		{
			var result = new List<MonthlySummaryDto>();

			ISummary previousSummary = null;
			foreach (var monthlySummary in monthlySummaries)
			{
				// The summary before it in list order is used as predecessor only when it belongs
				// to the same user and the directly preceding month; otherwise the previous month
				// is loaded from storage.
				var predecessor = previousSummary != null && monthlySummary != null &&
					previousSummary.UserId == monthlySummary.UserId &&
					new DateTime(previousSummary.Year, previousSummary.Month, 1).AddMonths(1) == new DateTime(monthlySummary.Year, monthlySummary.Month, 1)
						? previousSummary
						: null;
				result.Add(this.EnhanceMonthlySummary(connection, monthlySummary, predecessor));
				previousSummary = monthlySummary;
			}

			return result;
		}
		#endregion

		#region Enhance Yearly Summaries

		/// <summary>
		/// Enhances the yearly summary with user and country data.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="yearlySummary">The yearly summary.</param>
		/// <returns>A yearly summary DTO instance representing the given yearly summary.</returns>
		protected internal virtual YearlySummaryDto EnhanceYearlySummary(ITellaLinConnection connection, IYearlySummary yearlySummary)
		{
			if (yearlySummary == null)
			{
				return null;
			}

			// The locked state is taken from the month in which the yearly summary ends.
			var islocked =
				this.SummaryServiceBl.IsSummaryLocked(connection, Authentication.IdentityId, yearlySummary.EndOfYearlySummary.Month, yearlySummary.EndOfYearlySummary.Year);
			// Depending on WorkContract of the user, the user details are necessary for calculating
			var user = UserServiceBl.LoadUser(connection, this.Authentication.IdentityId);

			return YearlySummaryMapping.ToYearlySummaryDto(yearlySummary, user, islocked);

		}

		/// <summary>
		/// Enhances the monthly summaries with user and country data.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="yearlySummaries">The yearly summaries.</param>
		/// <returns>DTO instances representing the given yearly summaries.</returns>
		protected internal virtual List<YearlySummaryDto> EnhanceYearlySummaries(ITellaLinConnection connection, List<IYearlySummary> yearlySummaries)
		{
			if (yearlySummaries == null)
			{
				return null;
			}

			var result = new List<YearlySummaryDto>();

			var yearlySummariesOfUser = yearlySummaries.ToLookup(ys => ys.UserId);

			var users = this.UserServiceBl.SearchUsers(
				connection,
				new UserSearchStub()
					{
						UserFiltering = UserFiltering.Filtered,
						FilteredUserIds = yearlySummariesOfUser.Select(k => k.Key).ToArray()
					});

			var userLockinInfo =
					this.SummaryServiceBl.GetSummaryLocks(connection, yearlySummariesOfUser.Select(k => k.Key))
						.ToDictionary(k => k.Item1, v => v.Item2);

			foreach (var yearlySummaryUser in yearlySummariesOfUser)
			{
				DateTime? lockedUpTo;
				var userId = yearlySummaryUser.Key;
				// Users with no lock entry keep lockedUpTo null and count as unlocked.
				userLockinInfo.TryGetValue(userId, out lockedUpTo);

				// The user may be missing from the search result, and null is then passed to the
				// mapping.
				var user = users.FirstOrDefault(u => u.UserId == userId);
				// A year counts as locked when the first day of its end month is on or before the
				// lock date.
				result.AddRange(yearlySummaryUser.Select(ys => YearlySummaryMapping.ToYearlySummaryDto(ys, user, lockedUpTo.HasValue && new DateTime(ys.EndOfYearlySummary.Year, ys.EndOfYearlySummary.Month, 1) <= lockedUpTo)));
			}

			return result;
		}

		#endregion

		#region PRIVATE METHODS

		/// <summary>
		/// Sanities the test. Only for Unit-Tests!
		/// </summary>
		/// <param name="fault">Fault information.</param>
		/// <returns>The current DateTime in UTC Time.</returns>
		public virtual DateTime Sanity(out TpFault fault)
		{
			fault = null;
			return TimeHelper.Now().ToUniversalTime();
		}
		#endregion
	}
}
