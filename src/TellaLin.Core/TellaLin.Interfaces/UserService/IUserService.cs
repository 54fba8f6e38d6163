/*
 * Declares the user service contract for creating, copying, loading, searching, saving, deleting
 * and anonymizing user profiles, along with profile images, work time start-up and leader lookups,
 * and a separate cache contract. Every member except GetDefaultImageData takes an
 * ITellaLinConnection first. IUserService and IUserServiceCache declare DeleteFromCache with the
 * same signature, so a class implementing both can satisfy both with one public method.
 */
using System;
using System.Collections.Generic;

using TellaLin.Dao.Core;
using TellaLin.Dao.CustomFields;
using TellaLin.Dao.Groups;
using TellaLin.Dao.Licensing;
using TellaLin.Dao.OrderConditions;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Settings;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Dao.Users.Mappings;
using TellaLin.Enums.Core;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.Groups;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.Core;
using TellaLin.Interfaces.CustomFieldService;
using TellaLin.Interfaces.DocumentService;
using TellaLin.Interfaces.LicensingService;
using TellaLin.Interfaces.ModuleProvider;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Interfaces.WorkModelService;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Interfaces.UserService
{
    public interface IUserService : ITellaLinService
    {
        void InvalidateUser(ITellaLinConnection connection, Guid userId);
        IUser GetCurrentUser(ITellaLinConnection connection, string logonName);
        /// <summary>
        /// The two creation paths differ only in their last argument: explicit UserRights here, and
        /// a source user id in CopyUser.
        /// </summary>
        IUser CreateUser(ITellaLinConnection connection, string logonName, string[] applicationKeys, UserRights rights);
        IUser CopyUser(ITellaLinConnection connection, string logonName, string[] applicationKeys, Guid copyFromUserId);
        bool UserExists(ITellaLinConnection connection, string logonName);
        IUser SaveUser(ITellaLinConnection connection, IUser user);
        void RemoveTransponderIdOfArchivedUser(ITellaLinConnection connection, Guid userId);
        IUser LoadUser(ITellaLinConnection connection, Guid userId);
        /// <summary>
        /// LoadUsers takes a List of ids, LoadProfileImages takes an array and the leader lookups
        /// take any IEnumerable, so a caller holding one form may have to convert it.
        /// </summary>
        List<IUser> LoadUsers(ITellaLinConnection connection, List<Guid> userIds);
        Guid EvaluateUserId(ITellaLinConnection connection, string logonName);
        void DeleteUser(ITellaLinConnection connection, Guid deleteUserId, DeleteMode deleteMode);
        List<IUser> SearchUsers(ITellaLinConnection connection, IUserSearch searchCriteria);
        List<Guid> SearchUserIds(ITellaLinConnection connection, IUserSearch searchCriteria);
        List<IUser> SearchAuthorizedUsers(ITellaLinConnection connection, IUserSearch searchCriteria);
        List<IUser> SearchCoveredUsers(ITellaLinConnection connection, IUserSearch searchCriteria);
        List<IUserLogonView> GetAllAuthorizedUserLogons(ITellaLinConnection connection);
        List<IUserLogonView> SearchUserLogonViews(ITellaLinConnection connection, IUserSearch searchCriteria);
        List<IUserLogonView> GetAuthorizedUserLogons(ITellaLinConnection connection, IEnumerable<Guid> userIds);
        void CreateIdlePeriodForEmployee(ITellaLinConnection connection, IUser createdUser);
        void StartInitialWorktimeLogging(ITellaLinConnection connection, IUser logonUser);
        /// <summary>
        /// Three separate profile update paths, each taking any sequence of users and returning a
        /// List.
        /// </summary>
        List<IUser> UpdateUserProfileDefaults(ITellaLinConnection connection, IEnumerable<IUser> users);
        List<IUser> UpdateUserProfileDetails(ITellaLinConnection connection, IEnumerable<IUser> users);
        List<IUser> UpdateUserProfileSensitive(ITellaLinConnection connection, IEnumerable<IUser> users);
        void SaveProfileImage(ITellaLinConnection connection, Guid userId, byte[] imageData);
        List<IUserPicture> LoadProfileImages(ITellaLinConnection connection, ImageFormat imageFormat, Guid[] userIds);
        byte[] GetDefaultImageData(ImageFormat imageFormat);
        DateTime GetCurrentUserTime(ITellaLinConnection connection, Guid userId, DateTime? time = null);
        /// <summary>
        /// ImportUser takes and returns arrays, unlike the List-returning search and update
        /// members.
        /// </summary>
        IUser[] ImportUser(ITellaLinConnection connection, IUser[] user);
        List<IUserCoverage> GetLeaders(ITellaLinConnection connection, IEnumerable<Guid> userIds);
        List<ILeadingUser> GetLeadingUsers(ITellaLinConnection connection, IEnumerable<Guid> userIds, IEnumerable<GroupType> groupTypes);
        List<IUserDelete> SearchUserProfilesToDelete(ITellaLinConnection connection, int olderThanYears, IUserSearch userSearch);
        void AnonymizeUser(ITellaLinConnection connection, Guid userId);
        /// <summary>
        /// Overloads the sequence-based UpdateUserProfileDefaults by parameter list; this one
        /// returns nothing, works on one user id and accepts a null firstEntry.
        /// </summary>
        void UpdateUserProfileDefaults(ITellaLinConnection connection, Guid userId, DateTime? firstEntry, ISummary summary, IYearlySummary yearlySummary);
        IUser GetUserByOAuthUserId(ITellaLinConnection connection, string oAuth2Id);
        void DeleteFromCache(ITellaLinConnection connection, Guid userId);
    }

    /// <summary>
    /// Cache operations kept apart from IUserService: removing one user, invalidating a whole
    /// connection, and prefilling the cache for a list of ids.
    /// </summary>
    public interface IUserServiceCache
    {
        void DeleteFromCache(ITellaLinConnection connection, Guid userId);
        void InvalidateCache(ITellaLinConnection connection);
        void PrefillUserCache(ITellaLinConnection connection, List<Guid> userIds);
    }
}
