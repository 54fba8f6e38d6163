/*
 * Reads and writes user records and their related data (pictures, transponder rows, coverage
 * entries, watcher settings and work models) on a given connection, using an object mapper, a LINQ
 * provider or native SQL commands as each method needs. Every write clones the incoming objects,
 * saves the clones inside a Transaction and commits only after all saves, so callers get back the
 * clones rather than their own instances. Methods that take id lists that may be large ask
 * UseJoinTable whether to stage the ids in a join group, filter against that group and remove it
 * in a finally block. Search methods compose one lazy query filter by filter and run it once at
 * the end. Full user loads add watcher settings and split work models into a default model and a
 * dated list, and EnrichEntity links creator and updater fields that point back to the user
 * itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using PrilaVia.Data;
using PrilaVia.Data.Exceptions;
using PrilaVia.Data.Internal;
using PrilaVia.Data.Queries;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using PrilaVia.Utils.Mapping;

using TellaLin.Business.DatabaseHelper;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Core;
using TellaLin.Dao.Groups;
using TellaLin.Dao.SearchCriterias;
using TellaLin.Dao.Settings;
using TellaLin.Dao.Users;
using User = TellaLin.Dao.Users.User;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.DataAccess
{
    /// <summary>
    /// Bound as a singleton by InitBinding, so one instance and its code factory serve all callers;
    /// every method gets the connection per call and keeps no connection state.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class UserStorage : TellaLinDataAccessBase, IUserStorage
    {
        #region constants

        private const string REMOVE_TRANSPONDER_FROM_ARCHIVED_USER = "DELETE FROM DF_TRANSPONDER WHERE [USERID]=@p01";

        #endregion

        #region members

        /// <summary>
        /// Set once in the constructor; SaveUsers uses it to create codes for new users that have
        /// none.
        /// </summary>
        readonly InternalCodeFactory internalCodeFactory;

        #endregion

        #region construct

        public UserStorage(ITechLogService logService)
            : base(logService)
        {
            // The factory gets the same log service and the module key from the base class.
            this.internalCodeFactory = new InternalCodeFactory(MODULE_KEY, logService);
        }

        public static void InitBinding()
        {
            // The binding is made only when TryRegister returns true for this type name; otherwise
            // the method returns and leaves any earlier binding alone.
            if (!Mapper.TryRegister(typeof(UserStorage).FullName))
                return;
            IoC.Kernel.Bind<IUserStorage>().To<UserStorage>().InSingletonScope();
        }  
        
        #endregion

        #region methods

        /// <summary>
        /// Speichert die Users.
        /// Gibt die gesicherten Users zurück.
        /// Da die User zur Speicherung geklont werden, sind die Referenzen unterschiedlich.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="users"></param>
        /// <returns></returns>
        public List<IUser> SaveUsers(ITellaLinConnection connection, IEnumerable<IUser> users)
        {
            // users is not checked; a null sequence makes the Select below throw.
            if (connection == null)
                throw new ArgumentNullException("connection");

            List<IUser> savedUsers = new List<IUser>();

            // All saves, including the code lookups for new users, run on the same connection
            // while this transaction is open.
            using (Transaction trans = new Transaction(this, connection))
            {
                // Each incoming user is cloned into a concrete User, so the stored and returned
                // objects are never the caller's instances.
                foreach (User user in users.Select(ObjectHelper.Clone<User, IUser>))
                {
                    // Only new users without a code get one, built from their personnel number;
                    // existing users keep their code, even an empty one.
                    if (string.IsNullOrEmpty(user.UserCode) && user.IsNew)
                        user.UserCode = internalCodeFactory.CreateUniqueCode(connection, user.PersonnelNumber, InternalCodeFactory.CodeTable.User);

                    trans.Mapper.FlatSave(user);
                    savedUsers.Add(user);
                }
                // Commit is reached only after every user was saved; an exception inside the loop
                // leaves the transaction uncommitted when the using block disposes it.
                trans.Commit();
            }

            return savedUsers;
        }

        /// <summary>
        /// Deletes the user's transponder rows, but only after a query finds at least one; any
        /// error is logged and swallowed, so the caller gets no signal of failure.
        /// </summary>
        public void RemoveTransponderIdOfArchivedUser(ITellaLinConnection connection, Guid userId)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            try
            {
                using (ObjectMapper mapper = CreateMapper(connection))
                {
                    // The persister must be an ITpDatabase; a failed cast ends up in the catch
                    // block below like any other error.
                    ITpDatabase persister = (ITpDatabase)mapper.Persister;

                    string sql = $"SELECT [USERID] FROM DF_TRANSPONDER WHERE [USERID]= '{userId}'";

                    // With no transponder row for this user the method ends without issuing the
                    // delete.
                    if (persister.FillTable(sql).Rows.Count == 0)
                        return;

                    // Uses the parameterized delete constant, binding userId to @p01.
                    persister.ExecuteWithParameter(REMOVE_TRANSPONDER_FROM_ARCHIVED_USER, userId);
                }
            }
            catch (Exception ex)
            {
                // Logged with this type so the entry can be traced to the storage class.
                TechLogService.LogException(GetType(), ex);
            }
        }

        public List<IUserPicture> LoadUserPictures(ITellaLinConnection connection, IEnumerable<Guid> userids)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            // A List is used as is; any other sequence is copied once so the query gets a list and
            // the source is not enumerated again; a null sequence makes the List constructor
            // throw.
            List<Guid> idlist = userids as List<Guid> ?? new List<Guid>(userids);

            using (ObjectMapper mapper = CreateMapper(connection))
            {
                // All ids go into one InCondition; unlike the user loads, no join group is staged
                // here.
                return mapper.FlatSelect(typeof(UserPicture), new InCondition(typeof(UserPicture), "UserId", idlist)).Cast<IUserPicture>().ToList();
            }
        }


        // WARNING: use this method only if queryable is required
        public List<IUser> SearchUsers(ITellaLinConnection connection, IUserSearch userSearch)
        {
            // Builds one deferred query over users, adds each filter the search object asks for,
            // pages it and runs it once at the end.
            if (connection == null)
                throw new ArgumentNullException("connection");

            if (userSearch == null)
                throw new ArgumentNullException("userSearch");

            using (LinqProvider db = new LinqProvider(connection))
            {
                // Nothing reaches the database until ToList in the return statement; each step
                // below only extends the query.
                IQueryable<User> users = db.Users;

                // logon name pattern

                if (!string.IsNullOrEmpty(userSearch.LogonName))
                    users = from c in users where c.LogonName.StartsWith(userSearch.LogonName) select c;

                // generic search like LogonName or UserName
                if (!string.IsNullOrEmpty(userSearch.GenericSearch))
                    users = users.Where(c => (c.LogonName + "|" + c.UserName).Trim().ToUpper().Contains(userSearch.GenericSearch));

                // the following criteria are mututally exclusive

                // !!! always filter out the [HR] user

                users = users.Where(c => c.Rights != UserRights.HrClient);

                // Rights takes precedence; IsUserDeleted is only looked at when Rights is null.
                // Deleted users are the ones with UserRights.None.
                if (userSearch.Rights != null)
                    users = users.Where(c => c.Rights == userSearch.Rights);
                else if (userSearch.IsUserDeleted != null)
                {
                    // Only looked at when Rights is null: true keeps users with UserRights.None,
                    // false keeps every other user.
                    users = userSearch.IsUserDeleted.Value ? users.Where(u => u.Rights == UserRights.None) : users.Where(u => u.Rights != UserRights.None);
                }
                switch (userSearch.UserFiltering)
                {
                    // In spite of its name, None narrows the result to the single user given by
                    // UserId.
                    case UserFiltering.None:
                        // single user
                        users = users.Where(u => u.Id == userSearch.UserId);
                        break;
                    case UserFiltering.AnyUser:
                        // any user        
                        break;
                    // Only the ids in FilteredUserIds are kept.
                    case UserFiltering.FilteredUsers:
                        // only users from the list
                        if (userSearch.FilteredUserIds.Length == 0)
                            userSearch.FilteredUserIds = new[] { Guid.Empty };
                        // An empty id list was replaced by one holding Guid.Empty, so Contains
                        // gets a non-empty list and the query returns no user unless one has the
                        // empty Guid as Id; the replacement is written into the caller's search
                        // object.
                        users = users.Where(u => userSearch.FilteredUserIds.Contains(u.Id));
                        break;
                    // Any other UserFiltering value throws before the query runs.
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // UserAccountType must be one of these two values; every other value throws, so
                // this search cannot return both account types at once.
                switch (userSearch.UserAccountType)
                {
                    case UserAccountType.KronosUser:
                        users = users.Where(u => u.UserAccountType == UserAccountType.KronosUser);
                        break;
                    case UserAccountType.TellaLinUser:
                        users = users.Where(u => u.UserAccountType == UserAccountType.TellaLinUser);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // FirstRow is a zero-based count of rows to skip; 0 skips nothing.
                if (userSearch.FirstRow > 0)
                    users = users.Skip(userSearch.FirstRow);

                // LastRow is an exclusive end; for example FirstRow 20 and LastRow 30 skip 20 rows
                // and take 10, and int.MaxValue means no limit.
                if (userSearch.LastRow < int.MaxValue)
                    users = users.Take(userSearch.LastRow - userSearch.FirstRow);

                // The query runs here; sorting by LogonName happens in memory after paging, so it
                // orders only the rows of this page.
                return (from c in users.ToList() orderby c.LogonName select c).Cast<IUser>().ToList();
            }
        }

        // to improve performance this method works with the mapper
        public List<IUser> SearchUsersLegacy(ITellaLinConnection connection, IUserSearch searchCriteriaParameter)
        {
            // Neither argument is checked for null here.
            using (ObjectMapper mapper = CreateMapper(connection))
            {
                // A concrete UserSearch is used directly, so the FilterUserCondition set below
                // lands in the caller's object; any other IUserSearch is cloned first.
                UserSearch userSearch = (searchCriteriaParameter is UserSearch) ? (UserSearch)searchCriteriaParameter : ObjectHelper.Clone<UserSearch, IUserSearch>(searchCriteriaParameter);
                // Guid.Empty stands for no staged join group and is still passed to
                // DeleteJoinGroup in the finally block.
                Guid joinGroup = Guid.Empty;

                try
                {
                    // Above 500 filtered ids the filter becomes a join condition on a staged id
                    // group; CreateJoinCondition hands that group out through joinGroup for
                    // removal later.
                    if (userSearch.UserFiltering == UserFiltering.FilteredUsers && userSearch.FilteredUserIds.Length > 500)
                    {
                        userSearch.FilterUserCondition = CreateJoinCondition(connection, typeof(User), "Id", userSearch.FilteredUserIds, out joinGroup);
                    }

                    // Distinct picks the distinct paging call; both take the same condition, order
                    // and row bounds, and OfType drops any result that is not an IUser.
                    List<IUser> users = userSearch.Distinct
                        ? mapper.FlatDistinctPaging(typeof(User), userSearch.Condition, userSearch.OrderBy, userSearch.FirstRow, userSearch.LastRow).OfType<IUser>().ToList()
                        : mapper.FlatPaging(typeof(User), userSearch.Condition, userSearch.OrderBy, userSearch.FirstRow, userSearch.LastRow).OfType<IUser>().ToList();

                    return users;
                }
                finally
                {
                    // Runs on success and on exception, so a staged group is removed in both
                    // cases.
                    DeleteJoinGroup(connection, joinGroup);
                }

            }
        }

        // to improve performance this method works with the mapper
        public List<IUserLogonView> SearchUserLogonViews(ITellaLinConnection connection, IUserSearch userSearch)
        {
            // Follows SearchUsers on the UserLogonView set, but stages large id lists in a join
            // group, adds group membership filters and has no account type filter.
            if (connection == null)
                throw new ArgumentNullException("connection");

            if (userSearch == null)
                throw new ArgumentNullException("userSearch");

            // Declared outside the try so the finally block can remove the group after the LINQ
            // provider is disposed.
            Guid joinGroup = Guid.Empty;
            try
            {
                using (LinqProvider db = new LinqProvider(connection))
                {
                    // Deferred like SearchUsers; the query runs once at ToList in the return
                    // statement.
                    IQueryable<UserLogonView> users = db.UserLogonViews;

                    // logon name pattern

                    if (!string.IsNullOrEmpty(userSearch.LogonName))
                        users = from c in users where c.LogonName.StartsWith(userSearch.LogonName) select c;

                    // generic search like LogonName or UserName
                    if (!string.IsNullOrEmpty(userSearch.GenericSearch))
                        users = users.Where(c => (c.LogonName + "|" + c.UserName).Trim().ToUpper().Contains(userSearch.GenericSearch));

                    // the following criteria are mututally exclusive

                    // !!! always filter out the [HR] user
                    users = users.Where(c => c.Rights != UserRights.HrClient);

                    // Rights takes precedence; IsUserDeleted is only looked at when Rights is
                    // null, with UserRights.None marking deleted users.
                    if (userSearch.Rights != null)
                        users = users.Where(c => c.Rights == userSearch.Rights);
                    else if (userSearch.IsUserDeleted != null)
                    {
                        users = userSearch.IsUserDeleted.Value ? users.Where(u => u.Rights == UserRights.None) : users.Where(u => u.Rights != UserRights.None);
                    }

                    // Same filtering rules as SearchUsers: None keeps the single UserId, AnyUser
                    // adds nothing, FilteredUsers keeps the listed ids, and other values throw.
                    switch (userSearch.UserFiltering)
                    {
                        case UserFiltering.None:
                            // single user
                            users = users.Where(u => u.Id == userSearch.UserId);
                            break;
                        case UserFiltering.AnyUser:
                            // any user        
                            break;
                        case UserFiltering.FilteredUsers:
                            // only users from the list
                            if (userSearch.FilteredUserIds.Length == 0)
                                userSearch.FilteredUserIds = new[] { Guid.Empty };
                            // UseJoinTable decides whether the id list is staged in a join group
                            // or passed to Contains.
                            if (UseJoinTable(connection, userSearch.FilteredUserIds))
                            {
                                joinGroup = CreateJoinGroup(connection, userSearch.FilteredUserIds);
                            }

                            // With a staged group the users are joined with its ids instead of
                            // being filtered by an id list in the query.
                            if (joinGroup != Guid.Empty)
                                users = users.Join(db.JoinIds.Where(j => j.GroupId == joinGroup), u => u.Id, ji => ji.Id, (u, ji) => u);
                            else
                                users = users.Where(u => userSearch.FilteredUserIds.Contains(u.Id));
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    // Inner join with memberships of the listed groups; a user in two listed
                    // groups comes back once per matching membership.
                    if (userSearch.IsInGroupIds != null && userSearch.IsInGroupIds.Any())
                    {
                        users = users.Join(db.UserGroupMembers.Where(ugm => userSearch.IsInGroupIds.Contains(ugm.UserGroupId)),
                                           u => u.Id, ugm => ugm.UserId, (u, ugm) => u);
                    }

                    // Excluded user ids are fetched at once by ToList in a separate query and then
                    // filtered out through Contains.
                    if (userSearch.IsNotInGroupIds != null && userSearch.IsNotInGroupIds.Any())
                    {
                        var excludedUserIds = db.UserGroupMembers.Where(ugm => userSearch.IsNotInGroupIds.Contains(ugm.UserGroupId)).Select(ugm => ugm.UserId).ToList();
                        users = users.Where(u => !excludedUserIds.Contains(u.Id));
                    }

                    // Same paging as SearchUsers: FirstRow rows skipped, LastRow exclusive,
                    // int.MaxValue means no limit.
                    if (userSearch.FirstRow > 0)
                        users = users.Skip(userSearch.FirstRow);

                    if (userSearch.LastRow < int.MaxValue)
                        users = users.Take(userSearch.LastRow - userSearch.FirstRow);

                    // Sorting by LogonName happens in memory after paging and orders only this
                    // page.
                    return (from c in users.ToList() orderby c.LogonName select c).Cast<IUserLogonView>().ToList();
                }
            }
            finally
            {
                // Runs after the LINQ provider is disposed, on success and on exception.
                DeleteJoinGroup(connection, joinGroup);
            }
        }

        /// <summary>
        /// Lädt die Benutzer.
        /// Wworks with Mapper.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="userIds"></param>
        /// <returns></returns>
        public List<IUser> LoadUsersByIds(ITellaLinConnection connection, List<Guid> userIds)
        {
            // A null or empty list returns an empty result without touching the database.
            if (userIds == null || userIds.Count == 0)
                return new List<IUser>();

            using (ObjectMapper mapper = CreateMapper(connection))
            {
                Guid joinGroup = Guid.Empty;
                // For large lists the ids are staged in a join group; the same group then serves
                // all three queries below.
                if (UseJoinTable(connection, userIds))
                {
                    joinGroup = CreateJoinGroup(connection, userIds);
                }

                // The try starts after the group was created, so the finally block below always
                // sees the group that was staged.
                try
                {
                    // load the user
                    List<IUser> users = mapper.FlatSelect(typeof(User), joinGroup != Guid.Empty ? CreateJoinCondition(connection, typeof(User), "Id", joinGroup) : new InCondition(typeof(User), "Id", userIds)).OfType<IUser>().ToList();

                    // load the watchersettings
                    List<NorneRexSettings> settings = mapper.FlatSelect(typeof(NorneRexSettings), new ConditionList(new ICondition[] { joinGroup != Guid.Empty ? CreateJoinCondition(connection, typeof(User), "Id", joinGroup) : new InCondition(typeof(User), "Id", userIds), new Join(typeof(User), "WatcherSettings", typeof(NorneRexSettings), "Id") })).OfType<NorneRexSettings>().ToList();
                    // Settings were loaded in one query joined through the users' WatcherSettings;
                    // each user gets the one whose Id matches WatcherSettingsId, or null.
                    foreach (IUser user in users)
                        user.WatcherSettings = settings.FirstOrDefault(ws => ws.Id == user.WatcherSettingsId);

                    // load the worktimemodels
                    ILookup<Guid, WorkModel> lookup = mapper.FlatSelect(typeof(FlatWeekWorkModel), joinGroup != Guid.Empty ? CreateJoinCondition(connection, typeof(FlatWeekWorkModel), "UserId", joinGroup) : new InCondition(typeof(FlatWeekWorkModel), "UserId", userIds)).OfType<FlatWeekWorkModel>().Select(wm => new WorkModel(wm)).ToLookup(wm => wm.UserId);
                    foreach (IUser user in users)
                    {
                        // Null when the user has no work models; DefaultWorkModel and WorkModels
                        // then keep whatever the loaded user already held.
                        List<WorkModel> wms = lookup.FirstOrDefault(g => g.Key == user.Id)?.ToList();
                        if (wms != null)
                        {
                            // The model with ValidSince equal to DateTime.MinValue is the default;
                            // if several exist the first is taken.
                            user.DefaultWorkModel = wms.FirstOrDefault(wm => wm.ValidSince == DateTime.MinValue);
                            // All other models form the dated list, sorted by ValidSince ascending
                            // on the next line.
                            user.WorkModels = wms.Where(wm => wm.ValidSince != DateTime.MinValue).Cast<IWorkModel>().ToList();
                            user.WorkModels?.Sort((x, y) => x.ValidSince.CompareTo(y.ValidSince));//Sortiert nicht die [Raw] Collection
                        }
                    }


                    return users;
                }
                finally
                {
                    // Removes the staged group whether loading succeeded or threw.
                    DeleteJoinGroup(connection, joinGroup);
                }
            }
        }

        /// <summary>
        /// Loads only the flat user row by primary key, with no watcher settings, work models or
        /// EnrichEntity.
        /// </summary>
        public IUser FlatLoadUser(ITellaLinConnection connection, Guid userId)
        {
            using (ObjectMapper mapper = CreateMapper(connection))
            {
                return (IUser)mapper.FlatLoad(typeof(User), userId);
            }
        }
        /// <summary>
        /// Uses the same join group staging as LoadUsersByIds, but returns only the flat user rows.
        /// </summary>
        public List<IUser> FlatLoadUsers(ITellaLinConnection connection, Guid[] userIds)
        {
            if (userIds == null || userIds.Length == 0)
                return new List<IUser>();

            using (ObjectMapper mapper = CreateMapper(connection))
            {
                Guid joinGroup = Guid.Empty;
                if (UseJoinTable(connection, userIds))
                {
                    joinGroup = CreateJoinGroup(connection, userIds);
                }

                try
                {
                    return mapper.FlatSelect(typeof(User), joinGroup != Guid.Empty ? CreateJoinCondition(connection, typeof(User), "Id", joinGroup) : new InCondition(typeof(User), "Id", userIds)).OfType<IUser>().ToList();
                }
                finally
                {
                    DeleteJoinGroup(connection, joinGroup);
                }
            }
        }

        /// <summary>
        /// Speichert den Benutzer.
        /// Gibt den Gesicherten User zurück.
        /// Der User wird geklont, die Referenzen sind deshalb nicht die selben.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="user"></param>
        /// <returns></returns>
        public IUser FlatSaveUser(ITellaLinConnection connection, IUser user)
        {
            // user is not checked for null; the clone is saved, committed and returned instead of
            // the caller's object.
            using (Transaction trans = new Transaction(this, connection))
            {
                User userClone = ObjectHelper.Clone<User, IUser>(user);
                trans.Mapper.FlatSave(userClone);
                trans.Commit();
                return userClone;
            }
        }

        public IUser LoadUserByLogon(ITellaLinConnection connection, string logonName)
        {
            using (LinqProvider linq = new LinqProvider(connection))
            {
                // Matches the logon name with case and surrounding spaces ignored on both sides;
                // with several matches the first one is used.
                IQueryable<User> users = linq.Users.Where(u => u.LogonName.Trim().ToLower() == logonName.Trim().ToLower());
                User user = users.FirstOrDefault();
                // An unknown logon returns null before any further queries.
                if (user == null)
                    return null;

                // Watcher settings are fetched as the user's nested object.
                user.WatcherSettings = linq.Mapper.FlatGetNestedObject(typeof(User),
                    "WatcherSettings", user.Id) as NorneRexSettings;

                try
                {
                    // The rows are materialized by ToList, but the Select stays deferred, so each
                    // of the next two lines builds its own WorkModel instances.
                    IEnumerable<WorkModel> wms = linq.FlatWeekWorkModels.Where(u => u.UserId == user.Id)
                                                                        .ToList()
                                                                        .Select(wm => new WorkModel(wm));
                    // Default model is the one with ValidSince equal to DateTime.MinValue; the
                    // rest are sorted ascending by ValidSince.
                    user.DefaultWorkModel = wms.FirstOrDefault(wm => wm.ValidSince == DateTime.MinValue);
                    user.WorkModels = wms.Where(wm => wm.ValidSince != DateTime.MinValue).Cast<IWorkModel>().ToList();
                    user.WorkModels.Sort((x, y) => x.ValidSince.CompareTo(y.ValidSince));
                }
                catch (SqlCoreException)
                {
                    // no worktimemodels
                    user = linq.Mapper.Load(typeof(User), new AndCondition(typeof(User), "Id", user.Id), int.MaxValue) as User;
                }

                // Runs on whichever user object remains, including the one reloaded in the catch
                // block, which replaces the object that held the watcher settings assigned above.
                EnrichEntity(connection, user);

                return user;
            }
        }

        /// <summary>
        /// Same steps as LoadUserByLogon, keyed by Id instead of the logon name.
        /// </summary>
        public IUser LoadUserById(ITellaLinConnection connection, Guid userId)
        {
            using (LinqProvider linq = new LinqProvider(connection))
            {
                IQueryable<User> users = linq.Users.Where(u => u.Id == userId);
                User user = users.FirstOrDefault();
                if (user == null)
                    return null;

                user.WatcherSettings = linq.Mapper.FlatGetNestedObject(typeof(User),
                    "WatcherSettings", user.Id) as NorneRexSettings;

                try
                {
                    IEnumerable<WorkModel> wms = linq.FlatWeekWorkModels.Where(u => u.UserId == user.Id)
                                                                        .ToList()
                                                                        .Select(wm => new WorkModel(wm));
                    user.DefaultWorkModel = wms.FirstOrDefault(wm => wm.ValidSince == DateTime.MinValue);
                    user.WorkModels = wms.Where(wm => wm.ValidSince != DateTime.MinValue).Cast<IWorkModel>().ToList();
                    user.WorkModels.Sort((x, y) => x.ValidSince.CompareTo(y.ValidSince));
                }
                catch (SqlCoreException)
                {
                    // no worktimemodels
                    user = linq.Mapper.Load(typeof(User), new AndCondition(typeof(User), "Id", user.Id), int.MaxValue) as User;
                }
                // Links creator and updater fields that refer to the user itself, then passes the
                // user to the base enrichment.
                EnrichEntity(connection, user);

                return user;
            }
        }

        /// <summary>
        /// Gibt den 'administrator' (Hauslogon) zurück (multiuser)
        /// Die User-Administrator Definition ist das Kriterium
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public Boolean IsAdministratorAvailable(ITellaLinConnection connection)
        {
            // Checks whether any user has administrator rights and the KronosUser account type.
            if (connection == null)
                throw new ArgumentNullException("connection");

            using (LinqProvider linq = new LinqProvider(connection))
            {
                // Access connections use Any, every other database type uses Count greater than
                // zero; both answer the same question.
                return connection.TpDatabaseType == TpDatabaseType.Access
                    ? linq.Users.Any(u => u.Rights == UserRights.Administrator && u.UserAccountType == UserAccountType.KronosUser)
                    : linq.Users.Count(u => u.Rights == UserRights.Administrator && u.UserAccountType == UserAccountType.KronosUser) > 0;
            }
        }

        /// <summary>
        /// Gibt eine Liste aller Portoflio-Leiter zurück
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="userIdArray"></param>
        /// <returns></returns>
        public List<IUserCoverage> GetLeaders(ITellaLinConnection connection, Guid[] userIdArray)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            // A null or empty id array returns an empty list without a query.
            if (userIdArray == null || userIdArray.Length == 0)
                return new List<IUserCoverage>();

            using (LinqProvider linq = new LinqProvider(connection))
            {
                Guid joinGroup = Guid.Empty;
                if (UseJoinTable(connection, userIdArray))
                {
                    joinGroup = CreateJoinGroup(connection, userIdArray);
                }

                try
                {
                    // Without a join group the ids are filtered by Contains; with one, the
                    // coverages are joined with the staged ids; in both cases the rows are
                    // materialized before the cast.
                    return joinGroup == Guid.Empty
                           ? linq.UserCoverages.Where(uc => userIdArray.Contains(uc.UserId)).ToList().Cast<IUserCoverage>().ToList()
                           : linq.UserCoverages.Join(linq.JoinIds.Where(j => j.GroupId == joinGroup),
                                                           uc => uc.UserId, ji => ji.Id, (uc, ji) => uc)
                                                     .ToList()
                                                     .Cast<IUserCoverage>()
                                                     .ToList();
                }
                finally
                {
                    // Here the group is removed only if one was created.
                    if (joinGroup != Guid.Empty)
                    {
                        DeleteJoinGroup(connection, joinGroup);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the user's transponder rows without checking whether any exist; returns true
        /// after commit and false after logging any exception.
        /// </summary>
        public bool TryDeleteTransponder(ITellaLinConnection connection, Guid userId)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            try
            {
                using (Transaction trans = new Transaction(this, connection))
                {
                    ((INativePersister)trans.Mapper.Persister).ExecuteWithParameter(REMOVE_TRANSPONDER_FROM_ARCHIVED_USER, userId);
                    trans.Commit();
                    // Returned only after Commit succeeded.
                    return true;
                }
            }
            catch (Exception ex)
            {
                TechLogService.LogException(GetType(), ex);
                return false;
            }
        }

        /// <summary>
        /// Prüft, ob dem Benutzer ein Cutter-Modell zugeordnet ist
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public bool HasCutterModel(ITellaLinConnection connection, Guid userId)
        {
            // Counts the user's relation rows that have a matching row in the model table.
            if (connection == null)
                throw new ArgumentNullException("connection");

            try
            {
                using (LinqProvider linq = new LinqProvider(connection))
                {
                    // The provider's persister must be an INativePersister to build a raw command.
                    INativePersister persister = (INativePersister)linq.Mapper.Persister;
                    using (IDbCommand command = persister.CreateCommand())
                    {
                        command.CommandText = "SELECT COUNT(umr.[USER_ID]) FROM [CU_MODELS] m INNER JOIN [CU_USERMODELRELATION] umr on m.id = umr.MODEL_ID WHERE umr.[USER_ID]=@p01";
                        // @p01 is bound as a Guid parameter carrying the USER_ID column meta info.
                        command.Parameters.Add(persister.CreateParameter("@p01", typeof(Guid), userId, new PropertyMetaInfo("USER_ID", typeof(Guid))));
                        // Any count above zero means the user has a model.
                        return (int)command.ExecuteScalar() > 0;
                    }
                }
            }
            catch (Exception ex)
            {
                // Every error is logged as a warning and reported as false, so false also covers a
                // check that could not run.
                TechLogService.LogWarning(GetType(), ex);
                return false;
            }
        }

        public IUser GetUserByOAuthUserId(ITellaLinConnection connection, string oAuth2Id)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            // An empty id is rejected with ArgumentNullException as well as a null one.
            if (string.IsNullOrEmpty(oAuth2Id))
                throw new ArgumentNullException("oAuth2Id");

            // CONVINT-718
            string hashedId = Crypt.ComputeSha256Hash(oAuth2Id);

            using (LinqProvider linq = new LinqProvider(connection))
            {
                // Stored OAuth2 ids are SHA-256 hashes, so the hash of the given id is compared;
                // the first match is returned, without watcher settings, work models or
                // enrichment.
                return linq.Users.FirstOrDefault(u => u.OAuth2UserId == hashedId);
            }
        }

        public void SaveUserPictures(ITellaLinConnection connection, IEnumerable<IUserPicture> pictures)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            List<IUserPicture> picturelist = pictures as List<IUserPicture> ?? new List<IUserPicture>(pictures); // x.ToList() would query the database for every Linq-Expression
            // Used to fetch, in one query, all pictures that already exist for these users.
            List<Guid> userIds = picturelist.Select(p => p.UserId).ToList();
            using (Transaction trans = new Transaction(this, connection))
            {
                // Existing pictures are updated in place; new ones are inserted below, all in one
                // transaction.
                List<UserPicture> existing = trans.Mapper.FlatSelect(typeof(UserPicture), new InCondition(typeof(UserPicture), "UserId", userIds)).Cast<UserPicture>().ToList();
                foreach (UserPicture existingPicture in existing)
                {
                    // With several input pictures for one user, the first one in the list wins for
                    // an existing record.
                    existingPicture.Picture = picturelist.First(p => p.UserId == existingPicture.UserId).Picture;
                    trans.Mapper.FlatSave(existingPicture);
                }
                // Users without a stored picture get a clone of the input saved; several inputs
                // for such a user each get inserted.
                foreach (IUserPicture pic in picturelist.Where(p => existing.All(e => e.UserId != p.UserId)))
                {
                    UserPicture picClone = ObjectHelper.Clone<UserPicture, IUserPicture>(pic);
                    trans.Mapper.FlatSave(picClone);
                }

                // Nothing is kept unless every update and insert succeeded.
                trans.Commit();
            }
        }
        #endregion

        #region TP overrides

        /// <summary>
        /// For a User whose LastUpdateBy or CreatedBy is its own Id, the matching user property is
        /// set to the same instance; other entities go straight to the base implementation.
        /// </summary>
        protected override void EnrichEntity(ITellaLinConnection connection, Entity entity)
        {
            if (entity is User)
            {
                User user = (User)entity;

                if (user.LastUpdateBy == user.Id)
                    user.LastUpdateByUser = user;

                if (user.CreatedBy == user.Id)
                    user.CreatedByUser = user;
            }

            // Called for every entity type, after the self-references are set.
            base.EnrichEntity(connection, entity);
        }

        #endregion
    }
}
