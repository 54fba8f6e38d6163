/*
 * Declares user storage. It saves and loads users and their pictures, searches users and logon
 * views by an IUserSearch, and looks users up by logon name, by id or by OAuth2 id. It also reads
 * leaders for a set of users and handles transponder and cutter model queries. Flat variants load
 * or save a user on its own.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.DataAccess
{
    public interface IUserStorage
    {

        #region Push into Storage

        /// <summary>
        /// Uses a params collection, so callers may pass several users as separate arguments or a
        /// single sequence.
        /// </summary>
        List<IUser> SaveUsers(ITellaLinConnection connection, params IEnumerable<IUser> users);

        void RemoveTransponderIdOfArchivedUser(ITellaLinConnection connection, Guid userId);
        void SaveUserPictures(ITellaLinConnection connection, IEnumerable<IUserPicture> pictures);

        #endregion

        #region Retrieve from Storage

        List<IUserPicture> LoadUserPictures(ITellaLinConnection connection, IEnumerable<Guid> userids);

        /// <summary>
        /// SearchUsersLegacy below takes the same IUserSearch and returns the same list type.
        /// </summary>
        List<IUser> SearchUsers(ITellaLinConnection connection, IUserSearch userSearch);

        List<IUser> SearchUsersLegacy(ITellaLinConnection connection, IUserSearch userSearch);

        List<IUserLogonView> SearchUserLogonViews(ITellaLinConnection connection, IUserSearch userSearch);

        IUser LoadUserByLogon(ITellaLinConnection connection, string logonName);

        IUser LoadUserById(ITellaLinConnection connection, Guid userId);

        List<IUser> LoadUsersByIds(ITellaLinConnection connection, List<Guid> userIds);

        IUser FlatLoadUser(ITellaLinConnection connection, Guid userId);

        /// <summary>
        /// Takes an id array, unlike LoadUsersByIds, which takes a List&lt;Guid&gt;.
        /// </summary>
        List<IUser> FlatLoadUsers(ITellaLinConnection connection, Guid[] userIdArray);

        IUser FlatSaveUser(ITellaLinConnection connection, IUser user);

        bool IsAdministratorAvailable(ITellaLinConnection connection);

        List<IUserCoverage> GetLeaders(ITellaLinConnection connection, Guid[] userIdArray);

        /// <summary>
        /// Reports its outcome as a bool instead of returning a value.
        /// </summary>
        bool TryDeleteTransponder(ITellaLinConnection connection, Guid userId);

        bool HasCutterModel(ITellaLinConnection connection, Guid userId);

        IUser GetUserByOAuthUserId(ITellaLinConnection connection, string oAuth2Id);

        #endregion

    }
}
