/*
 * Wraps an IUserService so that user records, logon-name-to-id mappings, authorized logon views
 * and profile pictures are kept in the base class's Cache, and calls not covered are passed
 * straight to Service. Every per-connection key has the form CacheDBKey(connection) + ":" + prefix
 * + ":" + name or id, so that all keys of one database share one start and InvalidateCache can
 * drop them together. Reads check the cache first, fetch only what is missing from the wrapped
 * service and store the result with a sliding expiry, usually twelve hours. Write methods call the
 * wrapped service and remove the affected keys, and SaveUser also clears the licensing cache for
 * the saved user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using Ninject;
using TellaLin.Dao.Users;
using TellaLin.Enums.Core;
using TellaLin.Enums.Groups;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.LicensingService;
using TellaLin.Interfaces.UserService;
using TellaLin.Module.Infrastructure.DatabaseProvider;


namespace TellaLin.Business.CachedServices
{
	/// <summary>
	///   <para><b>Performance optimizer for this service. Caches and reuses request results.</b></para>
	/// </summary>
	public class CachedUserService : CachedBusinessServiceBase<IUserService>, IUserService, IUserServiceCache
	{
		#region Constructor

		/// <summary>
		/// Creates new.
		/// </summary>
		/// <param name="serviceObject">serviceObject in which method calls will be cached.</param>
		[Ninject.Inject]
		public CachedUserService(IUserService serviceObject)
			: base(serviceObject, null)
		{
			// The licensing cache comes from the IoC kernel rather than from a constructor
			// parameter; SaveUser needs it to drop licensing data for a user whose record changed.
			licensingServiceCache = IoC.Kernel.Get<ILicensingServiceCache>();
		}

		#endregion

		#region Constant

		/// <summary>
		/// Cache key.
		/// </summary>
		private const string USER_CACHE = "USER";

		/// <summary>
		/// Cache key.
		/// </summary>
		private const string LOGON_CACHE = "LOGON";

		/// <summary>
		/// Cache key.
		/// </summary>
		private const string USERID_CACHE = "UID";

		#endregion

		#region API - Instance

		/// <inheritdoc/>
		public void InvalidateUser(ITellaLinConnection connection, Guid userId)
		{
			// Clears the user record, the logon view and every per-format picture key for this id;
			// the logon-name-to-id entry is left in place.
			DeleteFromCache(connection, userId);
		}

		/// <inheritdoc/>
		public IUser GetCurrentUser(ITellaLinConnection connection, string logonName)
		{
			// The cached logon-name-to-id lookup is tried only when CountUserForConnection reports
			// a nonzero count for this connection; otherwise the code goes straight to the wrapped
			// service.
			if (CountUserForConnection(connection) > 0)
			{
				// EvaluateUserId can itself call the service on a miss, and a known user is then
				// returned through LoadUser, which serves the record from the user cache when it
				// can.
				Guid userId = EvaluateUserId(connection, logonName);

				if (userId != Guid.Empty)
				{
					return LoadUser(connection, userId);
				}
			}

			// Reached when no id was found, or when no id entries exist yet for this connection.
			IUser user = Service.GetCurrentUser(connection, logonName);

			if (user != null)
			{
				// The mapping is stored under user.LogonName as returned by the service, not under
				// the logonName argument.
				string uidCacheKey = GetCacheKeyByName(USERID_CACHE, connection, user.LogonName);

				Cache.Insert(uidCacheKey, user.Id, Cache.NoAbsoluteExpiration, userTimeOut);
			}

			return user;
		}

		/// <inheritdoc/>
		public IUser CreateUser(ITellaLinConnection connection, string logonName, string[] applicationKeys, UserRights rights)
		{
			// The old name-to-id entry is removed before the user is created, so a later
			// EvaluateUserId for this name asks the service again instead of returning a stale id.
			string cacheKey = GetCacheKeyByName(USERID_CACHE, connection, logonName);

			Cache.Remove(cacheKey);

			return Service.CreateUser(connection, logonName, applicationKeys, rights);
		}

		/// <inheritdoc/>
		public IUser CopyUser(ITellaLinConnection connection, string logonName, string[] applicationKeys, Guid copyFromUserId)
		{
			return Service.CopyUser(connection, logonName, applicationKeys, copyFromUserId);
		}

		/// <inheritdoc/>
		public bool UserExists(ITellaLinConnection connection, string logonName)
		{
			return Service.UserExists(connection, logonName);
		}

		/// <inheritdoc/>
		public IUser SaveUser(ITellaLinConnection connection, IUser user)
		{
			IUser retVal = Service.SaveUser(connection, user);
			// The key is built from the id of the argument, not from retVal, and it is removed
			// only after the save has succeeded, so an exception from the service leaves the cache
			// untouched.
			string cacheKey = GetCacheKeyById(USER_CACHE, connection, user.Id);

			Cache.Remove(cacheKey);
			// Licensing data cached for this user is dropped too, since it can depend on the saved
			// record.
			licensingServiceCache.RemoveCacheForUserId(new List<Guid>() { user.Id });

			return retVal;
		}

		/// <inheritdoc/>
		public void RemoveTransponderIdOfArchivedUser(ITellaLinConnection connection, Guid userId)
		{
			Service.RemoveTransponderIdOfArchivedUser(connection, userId);
		}

		/// <inheritdoc/>
		public IUser LoadUser(ITellaLinConnection connection, Guid userId)
		{
			string cacheKey = GetCacheKeyById(USER_CACHE, connection, userId);

			// Hits are tested with Contains and then read with Get, so a cached entry is returned
			// even when its value casts to null.
			if (Cache.Contains(cacheKey))
			{
				return Cache.Get(cacheKey) as IUser;
			}

			IUser user = Service.LoadUser(connection, userId);

			// The value from the service is stored whatever it is, with a twelve-hour sliding
			// expiry (userTimeOut).
			Cache.Insert(cacheKey, user, Cache.NoAbsoluteExpiration, userTimeOut);

			return user;
		}

		/// <inheritdoc/>
		public List<IUser> LoadUsers(ITellaLinConnection connection, List<Guid> userIds)
		{
			List<Guid> missingUserIds = new List<Guid>();
			List<IUser> users = new List<IUser>();

			foreach (Guid userId in userIds)
			{
				string cacheKey = GetCacheKeyById(USER_CACHE, connection, userId);

				// An id whose cached value is not an IUser is neither returned nor added to
				// missingUserIds, so it is simply left out of the result.
				if (Cache.Contains(cacheKey))
				{
					IUser cachedUser = Cache.Get(cacheKey) as IUser;

					if (cachedUser != null)
					{
						users.Add(cachedUser);
					}
				}
				else
				{
					missingUserIds.Add(userId);
				}
			}

			// Cached users come first in the result and freshly loaded ones follow, so the output
			// order can differ from userIds; the service is called even when missingUserIds is
			// empty.
			foreach (IUser user in Service.LoadUsers(connection, missingUserIds))
			{
				string cacheKey = GetCacheKeyById(USER_CACHE, connection, user.Id);

				Cache.Insert(cacheKey, user, Cache.NoAbsoluteExpiration, userTimeOut);

				users.Add(user);
			}

			return users;
		}

		/// <inheritdoc/>
		public Guid EvaluateUserId(ITellaLinConnection connection, string logonName)
		{
			string cacheKey = GetCacheKeyByName(USERID_CACHE, connection, logonName);

			if (Cache.Contains(cacheKey))
			{
				return (Guid)Cache.Get(cacheKey);
			}

			//Not safe for cache usage, because associated user is not in cache. To solve this problem we need additional key(s) to access cache.
			Guid userId = Service.EvaluateUserId(connection, logonName);

			// Guid.Empty is never stored, so an unknown logon name is sent to the service on every
			// call until a real id is found.
			if (userId != Guid.Empty)
			{
				Cache.Insert(cacheKey, userId, Cache.NoAbsoluteExpiration, userTimeOut);
			}

			return userId;
		}

		/// <summary>
		/// Gets cache key by name.
		/// </summary>
		/// <param name="preKey"></param>
		/// <param name="connection"></param>
		/// <param name="logonName"></param>
		/// <returns></returns>
		private string GetCacheKeyByName(string preKey, ITellaLinConnection connection, string logonName)
		{
			// Example: with a connection prefix P, USERID_CACHE and logon name "anna", the key is
			// "P:UID:anna".
			return CacheDBKey(connection) + ":" + preKey + ":" + logonName;
		}

		/// <summary>
		/// Gets cache key by id.
		/// </summary>
		/// <param name="preKey"></param>
		/// <param name="connection"></param>
		/// <param name="userId"></param>
		/// <returns></returns>
		private string GetCacheKeyById(string preKey, ITellaLinConnection connection, Guid userId)
		{
			// The Guid is formatted in its default form, so with prefix P the user key is
			// "P:USER:" followed by the id.
			return CacheDBKey(connection) + ":" + preKey + ":" + userId;
		}

		/// <summary>
		/// Count of users in cache for connection.
		/// </summary>
		/// <param name="connection"></param>
		/// <returns></returns>
		private int CountUserForConnection(ITellaLinConnection connection)
		{
			// "P:UID" is the common start of every name-to-id key built by GetCacheKeyByName for
			// this connection.
			string connectionStringCacheKey = CacheDBKey(connection) + ":" + USERID_CACHE;

			return Cache.CountActiveObjectsWithKey(connectionStringCacheKey);
		}

		/// <summary>
		/// Delete User
		/// </summary>
		/// <param name="connection"></param>
		/// <param name="deleteUserId"></param>
		/// <param name="deleteMode"></param>
		public void DeleteUser(ITellaLinConnection connection, Guid deleteUserId, DeleteMode deleteMode)
		{
			Service.DeleteUser(connection, deleteUserId, deleteMode);
			// After the delete, the base class's RemoveFromCache is called with only the
			// connection and no user id, unlike AnonymizeUser, which removes one user's keys
			// through DeleteFromCache.
			RemoveFromCache(connection);
		}

		/// <inheritdoc/>
		public List<IUser> SearchUsers(ITellaLinConnection connection, IUserSearch searchCriteria)
		{
			return Service.SearchUsers(connection, searchCriteria);
		}

		/// <inheritdoc/>
		public List<Guid> SearchUserIds(ITellaLinConnection connection, IUserSearch searchCriteria)
		{
			return Service.SearchUserIds(connection, searchCriteria);
		}

		/// <inheritdoc/>
		public List<IUser> SearchAuthorizedUsers(ITellaLinConnection connection, IUserSearch searchCriteria)
		{
			return Service.SearchAuthorizedUsers(connection, searchCriteria);
		}

		/// <inheritdoc/>
		public List<IUser> SearchCoveredUsers(ITellaLinConnection connection, IUserSearch searchCriteria)
		{
			return Service.SearchCoveredUsers(connection, searchCriteria);
		}

		/// <inheritdoc/>
		public List<IUserLogonView> GetAllAuthorizedUserLogons(ITellaLinConnection connection)
		{
			return Service.GetAllAuthorizedUserLogons(connection);
		}

		/// <inheritdoc/>
		public List<IUserLogonView> SearchUserLogonViews(ITellaLinConnection connection, IUserSearch searchCriteria)
		{
			return Service.SearchUserLogonViews(connection, searchCriteria);
		}

		/// <inheritdoc/>
		public List<IUserLogonView> GetAuthorizedUserLogons(ITellaLinConnection connection, IEnumerable<Guid> userIds)
		{
			List<Guid> missingUserIds = new List<Guid>();
			List<IUserLogonView> authorizedLogons = new List<IUserLogonView>();
			List<IUserLogonView> retVal = new List<IUserLogonView>();

			foreach (Guid userId in userIds)
			{
				string cacheKey = GetCacheKeyById(LOGON_CACHE, connection, userId);

				if (Cache.Contains(cacheKey))
				{
					// A logon-view hit is cast directly to IUserLogonView.
					retVal.Add((IUserLogonView)Cache.Get(cacheKey));
				}
				else
				{
					missingUserIds.Add(userId);
				}
			}

			// The service is asked only for the ids that missed; when every id hit,
			// authorizedLogons stays the empty list, so the AddRange below adds nothing.
			if (missingUserIds.Any())
			{
				authorizedLogons = Service.GetAuthorizedUserLogons(connection, missingUserIds);

				foreach (IUserLogonView authorizedLogon in authorizedLogons)
				{
					string cacheKey = GetCacheKeyById(LOGON_CACHE, connection, authorizedLogon.Id);

					// Logon views use requestTimeOut, a five-second sliding expiry, so they are
					// reused within a burst of calls but quickly go stale; ids the service returns
					// nothing for are not cached and are requested again next time.
					Cache.Insert(cacheKey, authorizedLogon, Cache.NoAbsoluteExpiration, requestTimeOut);
				}
			}

			retVal.AddRange(authorizedLogons);

			return retVal;
		}

		/// <inheritdoc/>
		public void CreateIdlePeriodForEmployee(ITellaLinConnection connection, IUser createdUser)
		{
			Service.CreateIdlePeriodForEmployee(connection, createdUser);
		}

		/// <inheritdoc/>
		public void StartInitialWorktimeLogging(ITellaLinConnection connection, IUser logonUser)
		{
			Service.StartInitialWorktimeLogging(connection, logonUser);
		}

		/// <inheritdoc />
		public List<IUser> UpdateUserProfileDefaults(ITellaLinConnection connection, IEnumerable<IUser> users)
		{
			// A null sequence returns an empty list without calling the service.
			if (users == null)
			{
				return new List<IUser>();
			}

			// The sequence is turned into a list so that it can be enumerated twice, once by the
			// service and once for the keys below, without a lazy source running twice.
			users = users as List<IUser> ?? new List<IUser>(users);

			List<IUser> retVal = Service.UpdateUserProfileDefaults(connection, users);

			// The keys come from the input users rather than from retVal, and they are removed
			// only after the service call returns.
			foreach (string userCacheKey in users.Select(user => GetCacheKeyById(USER_CACHE, connection, user.Id)))
			{
				Cache.Remove(userCacheKey);
			}

			return retVal;
		}
		
		/// <inheritdoc />
		public List<IUser> UpdateUserProfileDetails(ITellaLinConnection connection, IEnumerable<IUser> users)
		{
			if (users == null)
			{
				return new List<IUser>();
			}

			users = users as List<IUser> ?? new List<IUser>(users);

			// The null check, the list copy and the key removal follow the same steps as
			// UpdateUserProfileDefaults.
			List<IUser> retVal = Service.UpdateUserProfileDetails(connection, users);

			foreach (string userCacheKey in users.Select(user => GetCacheKeyById(USER_CACHE, connection, user.Id)))
			{
				Cache.Remove(userCacheKey);
			}

			return retVal;
		}
		
		/// <inheritdoc />
		public List<IUser> UpdateUserProfileSensitive(ITellaLinConnection connection, IEnumerable<IUser> users)
		{
			if (users == null)
			{
				return new List<IUser>();
			}

			users = users as List<IUser> ?? new List<IUser>(users);

			// The same steps as the two methods above, applied to the sensitive update.
			List<IUser> retVal = Service.UpdateUserProfileSensitive(connection, users);

			foreach (string userCacheKey in users.Select(user => GetCacheKeyById(USER_CACHE, connection, user.Id)))
			{
				Cache.Remove(userCacheKey);
			}

			return retVal;
		}

		/// <inheritdoc/>
		public void SaveProfileImage(ITellaLinConnection connection, Guid userId, byte[] imageData)
		{
			Service.SaveProfileImage(connection, userId, imageData);

			foreach (ImageFormat imageFormat in Enum.GetValues(typeof(ImageFormat)))
			{
				string key = GetCacheKeyById($"Image {imageFormat}", connection, userId);

				// RemoveWithCheck is given a StartsWith predicate, so every key that begins with
				// "P:Image {format}:{userId}" is removed, not only the exact key that
				// LoadProfileImages writes.
				Cache.RemoveWithCheck<object>((cacheKey, value) => cacheKey.StartsWith(key));
			}
		}

		/// <inheritdoc/>
		public List<IUserPicture> LoadProfileImages(ITellaLinConnection connection, ImageFormat imageFormat, Guid[] userIds)
		{
			List<IUserPicture> retVal = new List<IUserPicture>();

			foreach (Guid userId in userIds)
			{
				string imageKey = GetCacheKeyById($"Image {imageFormat}", connection, userId);

				if (Cache.Contains(imageKey))
				{
					retVal.Add((IUserPicture)Cache.Get(imageKey));
				}
			}

			// When every id was a cache hit, the result is returned without calling the service.
			// Duplicate ids that hit are counted once for each occurrence.
			if (retVal.Count == userIds.Length)
			{
				return retVal;
			}

			// Except removes the ids already found and also drops duplicates. Example: ids [A, B,
			// C, B] with A cached gives [B, C] to load.
			Guid[] userIdsToLoad = userIds.Except(retVal.Select(cp => cp.UserId)).ToArray();

			List<IUserPicture> allUncached = Service.LoadProfileImages(connection, imageFormat, userIdsToLoad);

			foreach (IUserPicture uncached in allUncached)
			{
				string imageKey = GetCacheKeyById($"Image {imageFormat}", connection, uncached.UserId);

				// Only the pictures the service returns are cached, with the twelve-hour user
				// expiry; cached ones come first in the result.
				Cache.Insert(imageKey, uncached, Cache.NoAbsoluteExpiration, userTimeOut);
			}

			return retVal.Concat(allUncached).ToList();
		}

		/// <inheritdoc/>
		public byte[] GetDefaultImageData(ImageFormat imageFormat)
		{
			// This key has no connection prefix, so one default image per format is shared by all
			// connections and is not removed by InvalidateCache.
			string cacheKey = $"DefaultImage {imageFormat}";

			if (Cache.Contains(cacheKey))
			{
				return (byte[])Cache.Get(cacheKey);
			}

			byte[] imageData = Service.GetDefaultImageData(imageFormat);
			// Neither an absolute nor a sliding expiry is set, so the entry stays until something
			// else removes it from the cache.
			Cache.Insert(cacheKey, imageData, Cache.NoAbsoluteExpiration, Cache.NoSlidingExpiration);

			return imageData;
		}

		/// <inheritdoc/>
		public DateTime GetCurrentUserTime(ITellaLinConnection connection, Guid userId, DateTime? time)
		{
			string cacheKey = GetCacheKeyById(USER_CACHE, connection, userId);

			// The cached user is used only to read its time zone; on a miss the call goes to the
			// service and nothing is cached.
			if (Cache.Contains(cacheKey))
			{
				IUser user = Cache.Get(cacheKey) as IUser;

				// With time null the current time from TimeHelper.Now() is used; a user with an
				// empty time zone gets that value back unconverted.
				DateTime now = time ?? TimeHelper.Now();

				if (!string.IsNullOrEmpty(user?.TimeZone))
				{
					now = TimeHelper.ConvertToTargetTimeZone(now, user.TimeZoneInfo);
				}

				return now;
			}

			return Service.GetCurrentUserTime(connection, userId, time);
		}

		/// <inheritdoc/>
		public IUser[] ImportUser(ITellaLinConnection connection, IUser[] user)
		{
			IUser[] retVal = Service.ImportUser(connection, user);

			// Keys are removed for the users the service returns, not for the input array, and
			// nothing is removed when the service returns null.
			if (retVal != null)
			{
				foreach (IUser u in retVal)
				{
					string cacheKey = GetCacheKeyById(USER_CACHE, connection, u.Id);

					Cache.Remove(cacheKey);
				}
			}

			return retVal;
		}

		/// <inheritdoc/>
		public List<IUserCoverage> GetLeaders(ITellaLinConnection connection, IEnumerable<Guid> userIds)
		{
			return Service.GetLeaders(connection, userIds);
		}

		/// <inheritdoc/>
		public List<ILeadingUser> GetLeadingUsers(ITellaLinConnection connection, IEnumerable<Guid> userIds, IEnumerable<GroupType> groupTypes)
		{
			return Service.GetLeadingUsers(connection, userIds, groupTypes);
		}

		/// <inheritdoc/>
		public List<IUserDelete> SearchUserProfilesToDelete(ITellaLinConnection connection, int olderThanYears, IUserSearch userSearch)
		{
			return Service.SearchUserProfilesToDelete(connection, olderThanYears, userSearch);
		}

		/// <inheritdoc />
		public void AnonymizeUser(ITellaLinConnection connection, Guid userId)
		{
			Service.AnonymizeUser(connection, userId);
			// Removal runs after the service call, so a failed anonymization leaves the cached
			// record in place.
			DeleteFromCache(connection, userId);
		}

		/// <inheritdoc />
		public void UpdateUserProfileDefaults(
			ITellaLinConnection connection,
			Guid userId,
			DateTime? firstEntry,
			ISummary summary,
			IYearlySummary yearlySummary)
		{
			Service.UpdateUserProfileDefaults(connection, userId, firstEntry, summary, yearlySummary);
		}

		/// <inheritdoc />
		public IUser GetUserByOAuthUserId(ITellaLinConnection connection, string oAuth2Id)
		{
			return Service.GetUserByOAuthUserId(connection, oAuth2Id);
		}

		/// <inheritdoc/>
		public void DeleteFromCache(ITellaLinConnection connection, Guid userId)
		{
			string cacheKey = GetCacheKeyById(USER_CACHE, connection, userId);

			Cache.Remove(cacheKey);

			cacheKey = GetCacheKeyById(LOGON_CACHE, connection, userId);

			Cache.Remove(cacheKey);

			// Unlike SaveProfileImage, this removes only the exact key for each format, with no
			// prefix match.
			foreach (ImageFormat imageFormat in typeof(ImageFormat).GetEnumValues())
			{
				cacheKey = GetCacheKeyById($"Image {imageFormat}", connection, userId);

				Cache.Remove(cacheKey);
			}
		}

		/// <summary>
		/// Invalidate the cache objects for this connection
		/// </summary>
		/// <param name="connection"></param>
		public void InvalidateCache(ITellaLinConnection connection)
		{
			string connectionKey = CacheDBKey(connection);

			// Removes every key that starts with this connection's prefix: user records, logon
			// views, name-to-id entries and pictures.
			Cache.RemoveWithCheck<object>((cacheKey, value) => cacheKey.StartsWith(connectionKey));
		}

		// Prefill cache for better performance
		public void PrefillUserCache(ITellaLinConnection connection, List<Guid> userIds)
		{
			// Only get user ids that are not cached
			var cacheMisses = userIds
				.Select(userId => new { userId, key = GetCacheKeyById(USER_CACHE, connection, userId) })
				.Where(a => !Cache.Contains(a.key))
				.Select(a => a.userId)
				.ToList();

			// The same load-and-insert steps as the second half of LoadUsers, but nothing is
			// returned; already cached users are not reloaded, and the service is called even when
			// cacheMisses is empty.
			foreach (IUser user in Service.LoadUsers(connection, cacheMisses))
			{
				string cacheKey = GetCacheKeyById(USER_CACHE, connection, user.Id);
				// The same key and twelve-hour sliding expiry as LoadUser, so later LoadUser and
				// LoadUsers calls find these entries.
				Cache.Insert(cacheKey, user, Cache.NoAbsoluteExpiration, userTimeOut);
			}
		}

		#endregion

		#region Fields

		/// <summary>
		/// Licensing service cache.
		/// </summary>
		private readonly ILicensingServiceCache licensingServiceCache;

		/// <summary>
		/// User timeout.
		/// </summary>
		private readonly TimeSpan userTimeOut = new TimeSpan(12, 0, 0);

		/// <summary>
		/// Request timeout.
		/// </summary>
		private readonly TimeSpan requestTimeOut = TimeSpan.FromSeconds(5);

		#endregion
	}
}
