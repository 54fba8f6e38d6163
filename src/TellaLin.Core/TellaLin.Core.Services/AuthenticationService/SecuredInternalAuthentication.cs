/*
 * Wraps the inherited logon check with a lockout that counts failed logons per user, customer
 * token and client IP in a static cache shared by all instances. Evaluate always runs the base
 * check first, then rejects the call if the key is still locked, clears the entry after a success,
 * or records a credential failure. InvalidateAuthentication drops the counters for the user and
 * the identity on every IP.
 */
using System;

using PrilaVia.Utils;
using PrilaVia.Utils.Logging;

using System.ServiceModel.Channels;

using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.AuthenticationService.Mappings;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.Resources;
using TellaLin.Dao.Settings;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Interfaces.CustomerService;
using TellaLin.Interfaces.LicensingService;
using TellaLin.Interfaces.ModuleProvider;
using TellaLin.Interfaces.ProjectService;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Interfaces.TimeEntryLoggingService;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Interfaces.UserGroupService;
using TellaLin.Interfaces.UserService;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Core.Services.AuthenticationService
{
	/// <inheritdoc />
	public class SecuredInternalAuthentication : InternalAuthentication
	{
		#region Fields

		/// <summary>
		/// Static, so failure counts survive across instances and requests; values are UserAccess
		/// entries keyed by the logon token built in Evaluate.
		/// </summary>
		private static readonly Cache failedLogonCache = new Cache(typeof(SecuredInternalAuthentication));

		#endregion

		#region Constructors

		/// <inheritdoc />
		public SecuredInternalAuthentication() : this(null, null, null, null, null, null, null, null, null, null, null, null)
		{
		}

		/// <inheritdoc />
		public SecuredInternalAuthentication(ITechLogService techLogService,
											 IUserService userService,
											 ISummaryService summaryService,
											 IProjectService projectService,
											 ICustomerService customerService,
											 IUserGroupService userGroupService,
											 ITimeEntryService timeEntryService,
											 ITimeEntryLoggingService timeEntryLoggingService,
											 IConfigurationProvider configurationProvider,
											 IMandantenConfigHandler mandantenConfigHandler,
											 ITechModuleProvider techModuleProvider,
											 Func<string[], ILicensingService> licensingServiceFunc)
			: base(techLogService,
				   userService,
				   summaryService,
				   projectService,
				   customerService,
				   userGroupService,
				   timeEntryService,
				   timeEntryLoggingService,
				   configurationProvider,
				   mandantenConfigHandler,
				   techModuleProvider,
				   licensingServiceFunc)
		{
		}

		#endregion

		#region Properties

		#endregion

		#region Methods

		///<inheritdoc />
		public override ITellaLinConnection Evaluate(TpAuthentication authentication, out TpFault fault, string neededRight = "core@logon", string[] applicationKeys = null)
		{
			if (authentication == null)
			{
				fault = new TpAuthenticationFault { ErrorCode = 0, Failure = AuthenticationFailure.Unknown, Message = "authentication is null" };
				return null;
			}

			// GetDatabaseConnection is only called when the request carries no customer token.
			if (string.IsNullOrEmpty(authentication.CustomerToken))
				GetDatabaseConnection(authentication);

			// The base check runs even for a locked key; its result is then thrown away by the
			// lock test below.
			var retValue = base.Evaluate(authentication, out fault, neededRight, applicationKeys);

			// An unknown client IP yields an empty string, so the key then ends in "@".
			var logonBruteforceToken = "Evaluate: " + authentication.TpUser + "@" + authentication.CustomerToken + "@" + GetClientIp();
			var userAccess = failedLogonCache.Get(logonBruteforceToken) as UserAccess;

			// A still-running lock wins even over a correct password; the user "*" is exempt. A
			// locked attempt returns here, so it is not counted as a further failure.
			if (userAccess?.LockedUntil != null && TimeHelper.Now() < userAccess.LockedUntil.GetValueOrDefault() && authentication.TpUser != "*")
			{
				fault = new TpAuthenticationFault { ErrorCode = 16, Failure = AuthenticationFailure.UserIsLockedOut, Message = string.Format(AuthenticationResource.UserLockedOut, authentication.TpUser, userAccess.LockedUntil.Value.ToShortTimeString()) };
				return null;
			}

			// A success after an expired lock, or after failures below the limit, resets the
			// count.
			if (fault == null && userAccess != null)
				failedLogonCache.Remove(logonBruteforceToken);

			// Only credential-type failures are counted; other faults leave the entry untouched.
			if (fault != null && fault is TpAuthenticationFault authenticationFault && (
					authenticationFault.Failure == AuthenticationFailure.UserNameAndPasswordInValid ||
					authenticationFault.Failure == AuthenticationFailure.UserWasNotFound ||
					authenticationFault.Failure == AuthenticationFailure.PasswordInvalid ||
					authenticationFault.Failure == AuthenticationFailure.ForeignAuthenticationFailed ||
					authenticationFault.Failure == AuthenticationFailure.ForeignAuthenticationMultipleUsers ||
					authenticationFault.Failure == AuthenticationFailure.ForeignAuthenticationNoMapping))
			{
				// A counting entry with no lock expires after five minutes without another
				// failure.
				var delay = TimeSpan.FromMinutes(5); //Standard Sperre-Zeit

				if (userAccess == null)
				{
					userAccess = new UserAccess(authentication.TpUser, 0, null);
				}
				else
				{
					DateTime? lockedUntil = null;
					// The lock length in minutes is the square of (count - 2) capped at 10. Trace:
					// counts 0 to 2 give no lock, count 3 (fifth failure) gives 1 minute, count 4
					// gives 4 minutes, count 12 and up stay at 100 minutes.
					var lockTime = Math.Min(10, Math.Max(0, userAccess.LockedTime - 2));
					if (lockTime > 0)
					{
						// Erzeuge eine exponentiell wachsende Sperrzeit (nach fünf Falschanmeldungen)
						delay = TimeSpan.FromMinutes(Math.Pow(lockTime, 2));
						lockedUntil = TimeHelper.Now() + delay;
						// The entry lives on for an hour beyond the lock so the count keeps
						// growing if failures go on.
						delay += TimeSpan.FromHours(1); // Cache-Entry eine Stunde nachdem die Sperre aufgehoben wurde entfernen.
					}
					// Entries are immutable, so each failure stores a new one with the count
					// raised by one.
					userAccess = new UserAccess(authentication.TpUser, userAccess.LockedTime + 1, lockedUntil);
				}
				// The delay is passed as a sliding expiration with no absolute one.
				failedLogonCache.Insert(logonBruteforceToken, userAccess, Cache.NoAbsoluteExpiration, delay);
			}

			return retValue;
		}

		///<inheritdoc />
		public override void InvalidateAuthentication(TpAuthentication authentication)
		{
			base.InvalidateAuthentication(authentication);

			// The key leaves out the IP, so the prefix match clears this user's entries from every
			// client address.
			var cacheKey = "Evaluate: " + authentication.TpUser + "@" + authentication.CustomerToken;
			failedLogonCache.RemoveWithCheck<UserAccess>((key, _) => key.StartsWith(cacheKey));

			// The identity gets its own clearing only when it differs from the user name.
			if (!string.IsNullOrEmpty(authentication.Identity) && authentication.TpUser != authentication.Identity)
			{
				var identityCacheKey = "Evaluate: " + authentication.Identity + "@" + authentication.CustomerToken;
				failedLogonCache.RemoveWithCheck<UserAccess>((key, _) => key.StartsWith(identityCacheKey));
			}
		}

		/// <summary>
		/// Reads the remote address from the CoreWCF message properties of the current call; it
		/// returns an empty string when there are no properties or no matching endpoint entry.
		/// </summary>
		private string GetClientIp()
		{
			var messageProperties = ServiceOperationContext.IncomingMessageProperties;
			if (messageProperties is null)
			{
				return string.Empty;
			}

			RemoteEndpointMessageProperty endpointData = null;
			if (messageProperties.TryGetValue("CoreWCF.Channels.RemoteEndpointMessageProperty", out var val) && val is RemoteEndpointMessageProperty)
			{
				endpointData = (RemoteEndpointMessageProperty)val;
			}
			var ip = endpointData?.Address ?? string.Empty;

			TechLogService.LogMethodResult(GetType(), "GetClientIp : " + ip);
			return ip;
		}

		#endregion

		#region Embedded types

		/// <summary>
		/// Failure record for one key: LockedTime counts failures so far and LockedUntil is null
		/// while no lock applies.
		/// </summary>
		private class UserAccess
		{
			public UserAccess(string userName, int lockedTime, DateTime? lockedUntil)
			{
				UserName = userName;
				LockedTime = lockedTime;
				LockedUntil = lockedUntil;
			}

			public string UserName { get; }
			public int LockedTime { get; }
			public DateTime? LockedUntil { get; }
		}

		#endregion
	}
}
