/*
 * Declares user handling: reading the current user, creating, copying, saving, loading, searching
 * and deleting users, plus exposing the logon name. Users are loaded by Guid but are created and
 * checked for existence by logon name.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao;
using TellaLin.Dao.Enums;
using TellaLin.Dao.SearchCriterias;
using TellaLin.Dao.Users;
using TellaLin.Interfaces.Core;

namespace TellaLin.Interfaces
{
    public interface IUserService : ITellaLinService
    {
        /// <summary>
        /// Unlike the other methods here, takes no connection.
        /// </summary>
        void InvalidateUser(Guid userId);
        User GetCurrentUser(TellaLinConnection connection);
        User CreateUser(TellaLinConnection connection, string logonName);
        User CopyUser(TellaLinConnection connection, Guid id);
        bool UserExists(TellaLinConnection connection, string logonName);
        void SaveUser(TellaLinConnection connection, User user);
        User LoadUser(TellaLinConnection connection, Guid userId);
        /// <summary>
        /// Takes the user's Guid, not a User object, and a DeleteMode that selects how the deletion
        /// is done.
        /// </summary>
        void DeleteUser(TellaLinConnection connection, Guid deleteUser, DeleteMode deleteMode);
        List<User> SearchUsers(TellaLinConnection connection, UserSearch searchCriteria);
        List<User> SearchAuthorizedUsers(TellaLinConnection connection, UserSearch searchCriteria);
        List<UserLogonView> GetAllAuthorizedUserLogons(TellaLinConnection connection);
        string LogonName { get; }
    }
}
