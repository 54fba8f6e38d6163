/*
 * Creates, copies, saves, searches, imports, deletes and anonymizes user profiles, and scales
 * profile pictures. Write operations open a mapper on the given connection and a Transaction,
 * flush it between dependent steps and commit it at the end; many reads and batch saves go
 * straight to IUserStorage instead. Changes to a user's leave or profile defaults are pushed on
 * into yearly or monthly summaries through ISummaryService and ISummaryStorage, and ProfileDetails
 * changes also trigger a recalculation. Other services are reached through Factory or the IoC
 * kernel. Pictures are decoded with SkiaSharp, fitted into a fixed box chosen by ImageFormat and
 * re-encoded as PNG.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using PrilaVia.Data.Util;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using MoreLinq;
using Ninject;
using SkiaSharp;
using TellaLin.Business.DataAccess;
using TellaLin.Business.Mappings;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Core;
using TellaLin.Dao.CustomFields;
using TellaLin.Dao.Groups;
using TellaLin.Dao.Licensing;
using TellaLin.Dao.OrderConditions;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Settings;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using User = TellaLin.Dao.Users.User;
using TellaLin.Dao.Users.Mappings;
using TellaLin.Enums.Core;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.Groups;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.CustomFieldService;
using TellaLin.Interfaces.DocumentService;
using TellaLin.Interfaces.ModuleProvider;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Interfaces.UserService;
using TellaLin.Interfaces.WorkModelService;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business
{
    public partial class UserService : BusinessServiceBase, IUserService
    {
        public static readonly Guid BackgroundUserId = new Guid("A7BE4E74-71B2-4C09-9BED-6A84E4631EDE");

        /// <summary>
        /// Passes null for every dependency, so the main constructor resolves each one from the IoC
        /// kernel.
        /// </summary>
        public UserService() : this(null, null, null, null, null, null, null)
        {
        }

        /// <summary>
        /// Created once in the constructor. PrivateSaveUser uses it to give a new user without a
        /// UserCode a unique code, built from the personnel number and the TpUser code table.
        /// </summary>
        readonly InternalCodeFactory internalCodeFactory;
        /// <summary>
        /// These dependency properties are get-only and set only in the constructor. They are
        /// protected internal virtual, so a subclass can override which instance is used.
        /// </summary>
        protected internal virtual IUserStorage UserStorage { get; }
        protected internal virtual IUserGroupStorage UserGroupStorage { get; }
        protected internal virtual ISummaryService SummaryService { get; }
        protected internal virtual ISummaryStorage SummaryStorage { get; }
        protected internal virtual ICustomFieldService CustomFieldService { get; }
        protected internal virtual IDocumentService DocumentService { get; }

        /// <summary>
        /// Cleared per user in UpdateUserProfileDetails once that user has time entries.
        /// </summary>
        protected ISummaryServiceCache SummaryServiceCache { get; }

        /// <summary>
        /// Computed once per instance as the construction day at 08:00. New users get it as
        /// DefaultBeginOfWork, and its time of day seeds their default work model. A long-lived
        /// instance keeps the older date, but only the time of day is used for the work model.
        /// </summary>
        private readonly DateTime DEFAULT_BEGIN_OF_WORK = TimeHelper.Today + new TimeSpan(8, 0, 0);

        /// <summary>
        /// Any dependency passed as null is resolved from the IoC kernel, so callers may inject any
        /// subset of them. The code factory is built last, with the LogService from the base class.
        /// </summary>
        public UserService(IUserStorage userStorage, ISummaryService summaryService, ISummaryServiceCache summaryServiceCache, ISummaryStorage summaryStorage, ICustomFieldService customFieldService, IDocumentService documentService, IUserGroupStorage userGroupStorage)
        {
            UserStorage = userStorage ?? IoC.Kernel.Get<IUserStorage>();
            SummaryStorage = summaryStorage ?? IoC.Kernel.Get<ISummaryStorage>();
            SummaryServiceCache = summaryServiceCache ?? IoC.Kernel.Get<ISummaryServiceCache>();
            CustomFieldService = customFieldService ?? IoC.Kernel.Get<ICustomFieldService>();
            DocumentService = documentService ?? IoC.Kernel.Get<IDocumentService>();
            SummaryService = summaryService ?? IoC.Kernel.Get<ISummaryService>();
            UserGroupStorage = userGroupStorage ?? IoC.Kernel.Get<IUserGroupStorage>();

            this.internalCodeFactory = new InternalCodeFactory("Tp", LogService);
        }

        public void InvalidateUser(ITellaLinConnection connection, Guid userId)
        {
        }

        #region GetCurrentUser

        /// <exception cref="NoLogonNameException"></exception>
        public IUser GetCurrentUser(ITellaLinConnection connection, string logonName)
        {
            LogService.LogMethodInvocation(GetType(), "GetCurrentUser");

            // A null, empty or whitespace-only logon name is rejected before any storage call.
            if (string.IsNullOrWhiteSpace(logonName))
                throw new NoLogonNameException();

            IUser user = UserStorage.LoadUserByLogon(connection, logonName);
            // Enrichment wires the CreatedBy and LastUpdateBy self-references to the loaded
            // object; see EnrichEntity.
            this.EnrichEntity(connection, user);
            return user;
        }

        #endregion

        #region CreateUser

        /// <exception cref="NoLogonNameException"></exception>
        /// <exception cref="UserAlreadyExistsException"></exception>
        public IUser CreateUser(ITellaLinConnection connection, string logonName, string[] applicationKeys, UserRights userRights)
        {
            LogService.LogMethodInvocation(GetType(), nameof(CreateUser), logonName);

            if (string.IsNullOrWhiteSpace(logonName))
                throw new NoLogonNameException();

            // A duplicate logon name is rejected by a count query on LogonName; see UserExists.
            if (UserExists(connection, logonName))
                throw new UserAlreadyExistsException(logonName);

            // The product line starts at the enum default and stays there when applicationKeys
            // holds none of the three keys. In that case the supplied rights are kept unchanged
            // and WorkContract becomes Corporation.
            var productLine = default(ProductLine);
            // "Tp" and "Ten" are checked before "One", so an array holding both Tp and One takes
            // this branch. The caller's rights are kept unless no administrator exists yet; in
            // that case the user becomes Administrator. A null applicationKeys throws here.
            if (applicationKeys.Contains("Tp") || applicationKeys.Contains("Ten"))
            {
                productLine = ProductLine.wp;
                userRights = UserStorage.IsAdministratorAvailable(connection)
                                 ? userRights
                                 : UserRights.Administrator;
            }
            else if (applicationKeys.Contains("One"))
            {
                productLine = ProductLine.zp;
                // The "One" key forces Administrator rights, whatever rights were passed in.
                userRights = UserRights.Administrator;
            }

            // The user is only built in memory and is not saved here, so the caller must persist
            // it, for example with SaveUser. The leave defaults are 30 annual leave days and a
            // leave-per-day value of 8.
            IUser user = new User
            {
                LogonName = logonName,
                DefaultLeaveCalculation = default(LeaveCalculation),
                DefaultLeavePerDay = 8d,
                DefaultPreviousLeaveCalculation = default(LeaveCalculation),
                DefaultPreviousLeavePerDay = 8d,
                DefaultAnnualLeaveAsDays = 30d,
                Rights = userRights,
                WatcherSettings = NorneRexSettings.DefaultSetting(),
                DefaultBeginOfWork = this.DEFAULT_BEGIN_OF_WORK,
                UserAccountType = UserAccountType.Employee,
                WorkContract = productLine == ProductLine.zp ? WorkContract.SelfEmployed : WorkContract.Corporation,
                DefaultLeaveCarryForward = LeaveCarryForward.January,
                DefaultLeaveExpiration = LeaveExpiration.Tarif,
                DefaultOvertimeCutMode = OvertimeCutMode.NotSet
            };

            // The default work model is valid from DateTime.MinValue, so it covers every date. It
            // starts at the begin-of-work time of day, 08:00.
            user.DefaultWorkModel = this.Factory.WorkModelService.CreateWorkModel(DateTime.MinValue, user.DefaultBeginOfWork.TimeOfDay);

            return user;
        }

        public IUser CopyUser(ITellaLinConnection connection, string logonName, string[] applicationKeys, Guid copyFromUserId)
        {
            // LoadUser and CreateUser are called on the factory's user service, not directly on
            // this object.
            var us = this.Factory.UserService;
            var sourceUser = us.LoadUser(connection, copyFromUserId);
            // A missing source user is reported with its Id as text.
            if (sourceUser == null) throw new UserNotFoundException(copyFromUserId.ToString());

            // The copy starts as an Employee through CreateUser, so it passes the same blank and
            // duplicate logon checks. The Tp/Ten rule may still raise it to Administrator when no
            // administrator exists.
            var user = us.CreateUser(connection, logonName, applicationKeys, UserRights.Employee);
            // Copies the source's data onto the new user. The work model, watcher settings and
            // UserCode are then set again below.
            UserMapping.UpdateUserData(user, sourceUser);

            // The default model and the dated models are merged, and the one with the latest
            // ValidSince becomes the copy's single default. Example: ValidSince values MinValue, X
            // and a later Y pick the model valid since Y.
            var wms = sourceUser.WorkModels.Concat(new List<IWorkModel> { sourceUser.DefaultWorkModel });
            var tmpWm = wms.OrderByDescending(wm => wm.ValidSince).FirstOrDefault();
            user.DefaultWorkModel = this.Factory.WorkModelService.CopyWorkModel(tmpWm);
            // The copied model is reset to belong to the new user, to cover every date, and to
            // drop short-time work.
            user.DefaultWorkModel.IsShortTimeWork = false;
            user.DefaultWorkModel.UserId = user.Id;
            user.DefaultWorkModel.ValidSince = DateTime.MinValue;
            // The watcher settings are force-cloned and passed through TypeHelper.SetAsNew, so the
            // copy does not hold the source's settings object.
            user.WatcherSettings = TypeHelper.SetAsNew(ObjectHelper.ForceClone<NorneRexSettings, INorneRexSettings>(sourceUser.WatcherSettings));
            // With UserCode blanked, PrivateSaveUser generates a fresh unique code the first time
            // the copy is saved.
            user.UserCode = string.Empty;
            return user;
        }

        public bool UserExists(ITellaLinConnection connection, string logonName)
        {
            LogService.LogMethodInvocation(GetType(), nameof(UserExists), logonName);

            if (string.IsNullOrWhiteSpace(logonName))
                throw new NoLogonNameException();

            using (var mapper = CreateMapper(connection))
            {
                ICondition condition = new AndCondition(typeof(User), "LogonName", QueryOperator.Equals, logonName);

                // One or more rows with an exactly equal LogonName means the name is taken. This
                // compares the name as given, while EvaluateUserId lowercases it first.
                return mapper.Count(typeof(User), condition) >= 1;
            }
        }

        public List<IUser> LoadUsers(ITellaLinConnection connection, List<Guid> userIds)
        {
            LogService.LogMethodInvocation(GetType(), nameof(LoadUsers), userIds);

            // Unlike LoadUser, the users returned here are not passed through EnrichEntity.
            List<IUser> users = this.UserStorage.LoadUsersByIds(connection, userIds);
            return users;
        }

        public Guid EvaluateUserId(ITellaLinConnection connection, string logonName)
        {
            LogService.LogMethodInvocation(GetType(), nameof(UserExists), logonName);

            if (string.IsNullOrWhiteSpace(logonName))
                throw new NoLogonNameException();

            // A 32-character logon name is converted to a Guid and looked up by Id. Any other
            // length, or a conversion that gives Guid.Empty, is looked up by the lowercased
            // LogonName.
            Guid userId = logonName.Length == 32 ? GuidHelper.ConvertStringToGuid(logonName) : Guid.Empty;
            using (var mapper = CreateMapper(connection))
            {
                var condition = userId == Guid.Empty
                                ? new AndCondition(typeof(User), "LogonName", logonName.ToLower())
                                : (ICondition)new AndCondition(typeof(User), "Id", userId);

                IList ids = mapper.SelectIDs(typeof(User), condition);
                // Returns Guid.Empty when no row matches or more than one does, so an ambiguous
                // name resolves to nothing.
                return ids.Count == 1 ? (Guid)ids[0] : Guid.Empty;
            }
        }

        public void DeleteUser(ITellaLinConnection connection, Guid userId, DeleteMode deleteMode)
        {
            // A null connection or an empty Id is rejected before logging or any database work.
            IsNotNull(connection, "Connection");
            IsNotEmptyGuid(userId, "UserId");
            
            LogService.LogMethodInvocation(GetType(), nameof(DeleteUser), userId, deleteMode);

            using (var mapper = CreateMapper(connection))
            {
                #region Backup
                // Only BackupRemove and AnonymizeOnly are handled; any other mode throws
                // ArgumentOutOfRangeException.
                switch (deleteMode)
                {
                case DeleteMode.BackupRemove:
                    var timeEntryFilter = new TimeEntryFilter { UserId = userId };
                    // A user who still has any time entry cannot be removed. The check runs before
                    // the transaction opens, so nothing is deleted in that case.
                    if (mapper.Count(typeof(TimeEntry), timeEntryFilter.Condition) > 0)
                        throw new DeleteUserNotAllowedException();

                    using (var transaction = new Transaction(mapper))
                    {
                        // un- / bloody link all document links and custom fields
                        DocumentService.DeleteDocuments(connection, SourceData.User, new[] { userId });
                        // Document links and custom fields go through their own services, which
                        // take the connection rather than this mapper.
                        CustomFieldService.DeleteCustomFields(connection, SourceData.User, new[] { userId });

                        // Rows that refer to the user are deleted before the user itself: group
                        // memberships, picture, licenses, tip and Tp settings, project relations,
                        // active entries, summaries and the extension.
                        mapper.Delete(typeof (UserGroupMember), new AndCondition(typeof (UserGroupMember),"UserId",userId));
                        mapper.Delete(typeof (UserPicture), new AndCondition(typeof (UserPicture), "UserId", userId));
                        mapper.Delete(typeof (UserLicense), new AndCondition(typeof (UserLicense), "UserId", userId));
                        mapper.Delete(typeof (TipSetting), new AndCondition(typeof (TipSetting), "UserId", userId));
                        mapper.Delete(typeof (ProjectUserRelation), new AndCondition(typeof (ProjectUserRelation), "UserId", userId));
                        mapper.Delete(typeof (ActiveTimeEntry), new AndCondition(typeof (ActiveTimeEntry), "UserId", userId));
                        mapper.Delete(typeof (YearlySummary), new AndCondition(typeof (YearlySummary), "UserId", userId));
                        mapper.Delete(typeof (YearlySummaryStatics), new AndCondition(typeof(YearlySummaryStatics), "UserId", userId));
                        mapper.Delete(typeof (Summary), new AndCondition(typeof (Summary), "UserId", userId));
                        mapper.Delete(typeof (TpExtension), new AndCondition(typeof (TpExtension), "UserId", userId));
                        mapper.Delete(typeof (TpSetting), new AndCondition(typeof (TpSetting), "UserId", userId));
                        // Flush sends the pending child deletes before the recursive user delete
                        // runs in the same transaction.
                        transaction.Flush();

                        // Passes int.MaxValue as the depth, so no depth limit cuts the recursive
                        // delete short.
                        mapper.DeleteRecursive(typeof (User), userId, int.MaxValue);
                        transaction.Commit();
                    }
                    break;
                #endregion Backup

                #region Anonymize
                // This mode keeps the user row and its linked data. Only license rows are deleted,
                // and the user's rights are set to Deleted.
                case DeleteMode.AnonymizeOnly:

                    using (var transaction = new Transaction(mapper))
                    {

                        mapper.Delete(typeof(UserLicense), new AndCondition(typeof(UserLicense), "UserId", userId));
                        transaction.Flush();

                        // FlatLoad reads just the user row. If the user is missing, nothing more
                        // happens, but the license delete is still committed.
                        var user = mapper.FlatLoad(typeof(User), userId) as User;
                        if (user != null)
                        {
                            user.Rights = UserRights.Deleted;
                            // FlatSave writes only the user row and leaves related data untouched.
                            mapper.FlatSave(user);

                        }
                        transaction.Commit();
                    }
                    break;
                #endregion Anonymize
#region default
                default:
                    throw new ArgumentOutOfRangeException(nameof(deleteMode));
#endregion Default
                }
            }
        }
#endregion DeleteUser
#region SaveUser


        public IUser SaveUser(ITellaLinConnection connection, IUser userParameter)
        {
            // Summaries are recalculated whenever work models are saved through this method.
            // ImportUser calls PrivateSaveUser directly and passes false to skip that.
            return PrivateSaveUser(connection, userParameter);
        }

        private IUser PrivateSaveUser(ITellaLinConnection connection, IUser userParameter, bool recalculateSummary = true)
        {
            // Every change below, including the generated code and the saved work models, is made
            // on the result of ObjectHelper.Clone, and that result is what the method returns.
            var user = ObjectHelper.Clone<User, IUser>(userParameter);
            var wmSvc = this.Factory.WorkModelService;

            LogService.LogMethodInvocation(GetType(), nameof(SaveUser), user.LogonName);

            // A blank logon name throws before any mapper or transaction is opened.
            if(string.IsNullOrWhiteSpace(user.LogonName))
                throw new NoLogonNameException();

            using (var mapper = CreateMapper(connection))
            {
                using (var transaction = new Transaction(mapper))
                {
                    //selbstständige besitzen nur ein feste WM
                    if (user.SelfEmployed && user.EmployeeStateChanged)
                    {
                        ((IUser)user).DefaultWorkModel = wmSvc.CreateWorkModel(DateTime.MinValue, user.DefaultBeginOfWork.TimeOfDay);
                        // Both flags must be set. A user who is already self-employed and whose
                        // state did not change keeps its dated models.
                        user.WorkModels = new List<IWorkModel>();
                    }

                    // Only a new user without a code gets a generated one. An existing user with
                    // an empty code keeps it empty.
                    if (string.IsNullOrEmpty(user.UserCode) && user.IsNew)
                        user.UserCode = this.internalCodeFactory.CreateUniqueCode(connection, user.PersonnelNumber, InternalCodeFactory.CodeTable.TpUser);

                    // For an existing user, the default model and the dated models are saved as
                    // one list with the default first. The first returned element is taken as the
                    // default and the rest as dated models, so the work model service must keep
                    // that order.
                    if (!user.IsNew && user.DefaultWorkModel != null)
                    {
                        var workModels = new List<IWorkModel> { user.DefaultWorkModel };//first is default
                        workModels.AddRange(user.WorkModels);
                        // recalculateSummary is passed through, so ImportUser can save work models
                        // without starting a summary recalculation.
                        var userWorkModels = wmSvc.SaveUserWorkModels(connection, user.Id, workModels, recalculateSummary);
                        ((IUser)user).DefaultWorkModel = userWorkModels.First();
                        user.WorkModels = userWorkModels.Skip(1).ToList();
                    }

                    // Save depth is 4 for a new user, 1 for an existing user with a default work
                    // model, and 0 otherwise. Example: an existing user whose DefaultWorkModel is
                    // null is saved at depth 0.
                    var saveDepth = user.IsNew ? 4 : user.DefaultWorkModel != null ? 1 : 0;
                    mapper.Save(user, saveDepth);
                    transaction.Commit();
                }
            }

            return user;
        }

        public void RemoveTransponderIdOfArchivedUser(ITellaLinConnection connection, Guid userId)
        {
            LogService.LogMethodInvocation(GetType(), nameof(RemoveTransponderIdOfArchivedUser), userId);
            
            // Does nothing unless a tech module with key "Datafox" is installed. The module list
            // is read from the IoC kernel on every call.
            var modules = IoC.Kernel.Get<ITechModuleProvider>().GetInstalledModules();
            var datafoxRunning = modules.Any(tm => tm.ModuleKey == "Datafox");
            
            if (!datafoxRunning)
                return;

            this.UserStorage.RemoveTransponderIdOfArchivedUser(connection, userId);
        }

        public IUser LoadUser(ITellaLinConnection connection, Guid userId)
        {
            LogService.LogMethodInvocation(GetType(), nameof(LoadUser), userId);

            IUser user = UserStorage.LoadUserById(connection, userId);
            this.EnrichEntity(connection, user);
            return user;
        }

        protected override void EnrichEntity(ITellaLinConnection connection, IEntity entity)
        {
            // Entities that are not ICoreUser go straight to the base enrichment.
            var userEntity = entity as ICoreUser;
            if (userEntity != null)
            {
                // When the user last updated or created its own record, that reference is set to
                // the entity itself before the base class runs.
                if (userEntity.LastUpdateBy == userEntity.Id)
                    userEntity.LastUpdateByUser = userEntity;

                if (userEntity.CreatedBy == userEntity.Id)
                    userEntity.CreatedByUser = userEntity;
            }

            base.EnrichEntity(connection, entity);
        }

        public List<IUser> SearchUsers(ITellaLinConnection connection, IUserSearch searchCriteriaParameter)
        {
            IsNotNull(connection, nameof(connection));
            IsNotNull(searchCriteriaParameter, "userSearch");

            LogService.LogMethodInvocation(GetType(), nameof(SearchUsers));

            // Each result from SearchUsersLegacy is enriched in place; an empty result stays
            // empty.
            var users = this.UserStorage.SearchUsersLegacy(connection, searchCriteriaParameter);
            users.ForEach(u => this.EnrichEntity(connection, u));
            return users;
        }

        public List<Guid> SearchUserIds(ITellaLinConnection connection, IUserSearch searchCriteriaParameter)
        {
            IsNotNull(connection, nameof(connection));
            IsNotNull(searchCriteriaParameter, "userSearch");

            LogService.LogMethodInvocation(GetType(), nameof(SearchUsers));

            // A UserSearch is used as it is. Any other IUserSearch implementation is converted
            // with ObjectHelper.Clone, so its Condition and OrderBy can be read.
            var userSearch = searchCriteriaParameter as UserSearch
                          ?? ObjectHelper.Clone<UserSearch, IUserSearch>(searchCriteriaParameter);

            using (var mapper = CreateMapper(connection))
            {
                var ids = mapper.SelectIDs(typeof(User), userSearch.Condition, userSearch.OrderBy).Cast<Guid>();
                // Duplicates are removed only when the search's Distinct flag is set. Otherwise
                // every Id the query returns is kept in query order.
                return userSearch.Distinct ? ids.Distinct().ToList() : ids.ToList();
            }
        }

        public List<IUser> SearchAuthorizedUsers(ITellaLinConnection connection, IUserSearch searchCriteria)
        {
            IsNotNull(connection, nameof(connection));
            IsNotNull(searchCriteria, "userSearch");

            // This changes the caller's search object, so IsUserDeleted is still false after the
            // call returns.
            searchCriteria.IsUserDeleted = false;
            return this.SearchUsers(connection, searchCriteria);
        }

        public List<IUser> SearchCoveredUsers(ITellaLinConnection connection, IUserSearch search)
        {
            // When a coverage user is given and exists, holders of the userProfiles@seeall role
            // have the coverage reset to Guid.Empty. When no coverage user is given and any
            // filtering is set, the current user becomes the coverage user. Either way the
            // caller's search object is modified.
            if (search.CoverageUserId != Guid.Empty)
            {
                //Reset Filter if User is POWER USER
                if (this.UserStorage.FlatLoadUser(connection, search.CoverageUserId) != null
                    && Thread.CurrentPrincipal.IsInRole("userProfiles@seeall"))
                {
                    search.SetCoverageUserId(Guid.Empty);
                }
            }
            else if (search.UserFiltering != UserFiltering.None)
                search.SetCoverageUserId(connection.CurrentUserId);

            // The search runs through Factory.UserService with the adjusted criteria.
            var users = this.Factory.UserService.SearchUsers(connection, search);

            // The current user is added when no group filter is set and the result lacks them, if
            // filtering is All or they are among the filtered Ids. Only an Employee account is
            // added. Example: UserFiltering.None never adds them.
            if ((search.IsInGroupIds == null && search.IsNotInGroupIds == null)
                && users.All(u => u.Id != connection.CurrentUserId)) // check if the connection.CurrentUserId is not unauthrized user
            {

                if (search.UserFiltering == UserFiltering.All ||
                    (search.UserFiltering == UserFiltering.OnlyUsersIncluded && search.FilteredUserIds.Contains(connection.CurrentUserId)))
                {

                    var ownUser = this.Factory.UserService.LoadUser(connection, connection.CurrentUserId);
                    if (ownUser != null && ownUser.UserAccountType == UserAccountType.Employee)
                        users.Add(ownUser);
                }
            }

            return users;
        }

        public List<IUserLogonView> GetAllAuthorizedUserLogons(ITellaLinConnection connection)
        {
            IsNotNull(connection, nameof(connection));

            LogService.LogMethodInvocation(GetType(), nameof(GetAllAuthorizedUserLogons));

            using (var mapper = this.CreateMapper(connection))
            {
                // Returns logon views for every user whose Rights is not OutdatedUser, in
                // OrderByUserLogon order. Only OutdatedUser is excluded by this condition.
                return new List<IUserLogonView>(new ListAdapter<IUserLogonView>(mapper
                    .FlatSelect(typeof (UserLogonView), new AndCondition(typeof (UserLogonView), "Rights", QueryOperator.NotEquals, UserRights.OutdatedUser), new OrderByUserLogon())));
            }
        }

        public List<IUserLogonView> SearchUserLogonViews(ITellaLinConnection connection, IUserSearch searchCriteriaParameter)
        {
            IsNotNull(connection, nameof(connection));
            LogService.LogMethodInvocation(GetType(), nameof(SearchUserLogonViews));

            // For a caller without userProfiles@seeall who sets a coverage user, the search is
            // first narrowed to the Ids that SearchCoveredUsers returns. The caller's search
            // object is rewritten to OnlyUsersIncluded with those Ids.
            if (searchCriteriaParameter.CoverageUserId != Guid.Empty && !Thread.CurrentPrincipal.IsInRole("userProfiles@seeall"))
            {
                var users = this.SearchCoveredUsers(connection, searchCriteriaParameter);

                searchCriteriaParameter.FilteredUserIds = users.Select(u => u.Id).ToArray();
                searchCriteriaParameter.UserFiltering = UserFiltering.OnlyUsersIncluded;
            }

            return this.UserStorage.SearchUserLogonViews(connection, searchCriteriaParameter);
        }


        public List<IUserLogonView> GetAuthorizedUserLogons(ITellaLinConnection connection, IEnumerable<Guid> userIds)
        {
            IsNotNull(connection, nameof(connection));

            LogService.LogMethodInvocation(GetType(), nameof(GetAllAuthorizedUserLogons));

            using (var mapper = this.CreateMapper(connection))
            {
                // Uses the same rights filter and order as GetAllAuthorizedUserLogons, further
                // limited to the given Ids, which are put into a list for the IN condition.
                return new List<IUserLogonView>(new ListAdapter<IUserLogonView>(mapper
                    .FlatSelect(typeof(UserLogonView),
                                new ConditionList(new AndCondition(typeof (UserLogonView), "Rights", QueryOperator.NotEquals, UserRights.OutdatedUser),
                                                  new InCondition(typeof(UserLogonView), "Id", userIds.ToList())),
                                new OrderByUserLogon())));
            }
        }

        public void CreateIdlePeriodForEmployee(ITellaLinConnection connection, IUser createdUser)
        {
            // Books one working-time series from the first of the current month to yesterday.
            // Example: a user created on the 10th gets a series from the 1st at 08:00 to the 9th
            // at 16:00. On the 1st nothing is created.
            var idlePeriodBegin = TimeHelper.FirstDateInMonth(TimeHelper.Today);

            if (idlePeriodBegin == TimeHelper.Today) //the month begins today
                return; //no idling required

            var idlePeriodEnd = TimeHelper.Today.AddDays(-1d);
            // The default project is used unless the WorkingTimeProject row exists, in which case
            // that project is used instead. No task is set.
            var defaultProjectId = this.Factory.ProjectService.GetDefaultProjectId(connection);
            var taskId = Guid.Empty;
            using (var mapper = this.CreateMapper(connection))
            {
                var workingTimeProject = mapper.FlatLoad(typeof (Project), ProjectService.WorkingTimeProject) as IProject;
                if (workingTimeProject != null)
                    defaultProjectId = workingTimeProject.Id;
            }
            // CreateNewTimeEntry supplies the base entry for the user on the first of the month.
            // It is turned into a series whose times, usage, project and task are then
            // overwritten.
            var series = this.Factory.TimeEntryService.CreateNewTimeEntry(connection, createdUser.Id, idlePeriodBegin).ToTimeEntrySeries();
            series.LogonTime = idlePeriodBegin.Date.AddHours(8);
            series.LogoffTime = idlePeriodEnd.Date.AddHours(16);
            series.Usage = TimeEntryType.WorkingTime;
            series.ProjectId = defaultProjectId;
            series.TaskId = taskId;
            // The out result of the save is discarded.
            this.Factory.TimeEntryService.SaveTimeEntrySeries(connection, series, out _);
        }


        public void StartInitialWorktimeLogging(ITellaLinConnection connection, IUser logonUser)
        {
            // The WorkingTimeProject and its customer are used when that row exists; otherwise the
            // default project with an empty customer. Logging then starts with an empty task and
            // empty text.
            var defaultProjectId = this.Factory.ProjectService.GetDefaultProjectId(connection);
            var defaultProjectCustomerId = Guid.Empty;
            using (var mapper = this.CreateMapper(connection))
            {
                var workingTimeProject = mapper.FlatLoad(typeof(Project), ProjectService.WorkingTimeProject) as IProject;
                if (workingTimeProject != null)
                {
                    defaultProjectId = workingTimeProject.Id;
                    defaultProjectCustomerId = workingTimeProject.CustomerId;
                }
            }

            this.Factory.TimeEntryLoggingService.StartWorkTimeLogging(connection, logonUser.Id, defaultProjectId, Guid.Empty, defaultProjectCustomerId, string.Empty);
        }

        public List<IUser> UpdateUserProfileDefaults(ITellaLinConnection connection, IEnumerable<IUser> users)
        {
            // The sequence is materialized once, so logging, the lock check, the empty check and
            // the save all see the same items.
            users = users as List<IUser> ?? new List<IUser>(users);
            LogService.LogMethodInvocation(GetType(), nameof(UpdateUserProfileDefaults), users);

            // If any user in the batch has a summary lock with a value, the whole batch is refused
            // before anything is saved. The lock value is carried in the exception.
            var lockedUser = SummaryService.GetSummaryLocks(connection, users.Select(u => u.Id)).FirstOrDefault(l => l.Item2.HasValue);
            if (lockedUser != null && lockedUser.Item2.HasValue)
                throw new TriedToChangeLockedSummaryException(lockedUser.Item2.Value);

            var result = new List<IUser>();

            // Empty input returns an empty list after the lock check, without saving.
            if (!users.Any())
                return result;

            // Users are saved first, and the loop works on the instances that storage returns.
            result = this.UserStorage.SaveUsers(connection, users);
            
            foreach (var iUser in result)
            {
                DateTime? firstEntry, lastEntry;
                // A user with no time entries has no firstEntry, so their yearly summaries stay
                // unchanged.
                this.SummaryStorage.GetTimeEntryRange(connection, iUser.Id, out firstEntry, out lastEntry);
                if (firstEntry.HasValue)
                {
                    // The yearly summary is looked up by the month and year of the user's first
                    // time entry.
                    var yearlySummary = this.SummaryService.LoadYearlySummary(connection, iUser.Id, firstEntry.Value.Month, firstEntry.Value.Year);

                    // The summary is updated only when the user's entries overlap its period: the
                    // last entry is on or after its start and the first entry is before its end.
                    if (lastEntry.HasValue && yearlySummary != null
                        && lastEntry >= yearlySummary.StartOfYearlySummary && firstEntry < yearlySummary.EndOfYearlySummary)
                    {
                        // TabulaRasa copies every previous, additional and annual leave default
                        // into the summary. UseRemaining clears additional leave, uses the
                        // previous-leave calculation and takes the remaining leave as annual
                        // leave. Any other setting leaves the values as loaded, and the summary is
                        // still saved.
                        switch (iUser.LeaveSettting)
                        {
                        case LeaveSettting.TabulaRasa:
                            yearlySummary.PreviousLeaveCalculation = iUser.DefaultPreviousLeaveCalculation;
                            yearlySummary.PreviousLeavePerDay = iUser.DefaultPreviousLeavePerDay;

                            yearlySummary.AdditionalLeaveAsDays = iUser.DefaultAdditionalLeaveAsDays;
                            yearlySummary.AdditionalLeave = iUser.DefaultAdditionalLeave;
                            yearlySummary.LeaveCalculation = iUser.DefaultLeaveCalculation;
                            yearlySummary.LeavePerDay = iUser.DefaultLeavePerDay;
                            yearlySummary.DefaultAnnualLeaveAsDays = iUser.DefaultAnnualLeaveAsDays;
                            yearlySummary.DefaultAnnualLeave = iUser.DefaultAnnualLeave;
                            break;
                        
                        case LeaveSettting.UseRemaining:
                            yearlySummary.AdditionalLeaveAsDays = 0;
                            yearlySummary.AdditionalLeave = null;
                            yearlySummary.LeaveCalculation = iUser.DefaultPreviousLeaveCalculation;
                            yearlySummary.LeavePerDay = iUser.DefaultPreviousLeavePerDay;
                            yearlySummary.DefaultAnnualLeaveAsDays = iUser.DefaultRemainingLeaveAsDays;
                            yearlySummary.DefaultAnnualLeave = iUser.DefaultRemainingLeave;
                            break;
                        }

                        SummaryService.SaveYearlySummaryOrUpdateUserDetails(connection, yearlySummary);
                    }
                }
            }

            return result;
        }

        public List<IUser> UpdateUserProfileDetails(ITellaLinConnection connection, IEnumerable<IUser> users)
        {
            // A null sequence is treated as empty and returns an empty list.
            users = users ?? new List<IUser>();
            users = users as List<IUser> ?? new List<IUser>(users);
            LogService.LogMethodInvocation(GetType(), nameof(UpdateUserProfileDetails), users);

            var result = new List<IUser>();

            if(!users.Any())
                return result;

            result = this.UserStorage.SaveUsers(connection, users);
            var userIdsToReCalculateSummaries = new List<Guid>();

            foreach (var user in result)
            {
                DateTime? firstEntry, lastEntry;
                // Only users with both a first and a last time entry reach the summary handling.
                SummaryStorage.GetTimeEntryRange(connection, user.Id, out firstEntry, out lastEntry);
                
                if (firstEntry.HasValue && lastEntry.HasValue)
                {
                    // The window starts on the first day of next month and runs to the last entry.
                    // Example: today in month M with entries booked into M+2 updates the unlocked
                    // summaries of M+1 and M+2. Without entries after this month, nothing is
                    // updated and no recalculation is queued.
                    var idlePeriodBegin = TimeHelper.FirstDateInMonth(TimeHelper.Today).AddMonths(1);
                    if(idlePeriodBegin <= lastEntry.Value)
                    {
                        var monthlySummaries = SummaryStorage.LoadSummaries(connection, new List<Guid> {user.Id}, idlePeriodBegin, lastEntry.Value);
                        // Locked summaries are left untouched.
                        var unlockedSummaries = monthlySummaries.Where(s => s.Locked == false).ToList(); 

                        foreach (var summary in unlockedSummaries)
                        {
                            summary.UpdateMonthlySummary(user);
                        }

                        SummaryStorage.SaveSummaries(connection, unlockedSummaries);
                        // Forecast summaries are deleted for the user, with lastEntry passed
                        // along, and the user is queued for a full recalculation.
                        SummaryStorage.DeleteForecastSummaries(connection, user.Id, lastEntry);
                        userIdsToReCalculateSummaries.Add(user.Id);
                    }

                    // The cache is cleared for every user with entries, even when no future
                    // summary changed.
                    SummaryServiceCache.ClearSummaryCache(connection, user.UserId);
                }
            }
            // Recalculation runs once for all collected users, after every save is done.
            if(userIdsToReCalculateSummaries.Any())
                SummaryService.ReCalculateAllSummaries(connection, userIdsToReCalculateSummaries);

            return result;
        }

        public List<IUser> UpdateUserProfileSensitive(ITellaLinConnection connection, IEnumerable<IUser> users)
        {
            users = users ?? new List<IUser>();
            users = users as List<IUser> ?? new List<IUser>(users);
            LogService.LogMethodInvocation(GetType(), nameof(UpdateUserProfileSensitive), users);

            // Sensitive fields go straight to storage without any summary update; empty input
            // skips the call.
            return !users.Any() ? new List<IUser>() : this.UserStorage.SaveUsers(connection, users);
        }

        public void SaveProfileImage(ITellaLinConnection connection, Guid userId, byte[] imageData)
        {
            // The Default format has no bounds, so the stored picture keeps its size but is
            // re-encoded as PNG. Data that cannot be decoded throws InvalidDataException before
            // anything is saved.
            var picData = ResizeImageToPng(imageData, ImageFormat.Default);

            var picture = new UserPicture { Picture = picData, UserId = userId };
            this.UserStorage.SaveUserPictures(connection, new[] { picture });
        }

        public List<IUserPicture> LoadProfileImages(ITellaLinConnection connection, ImageFormat imageFormat, params Guid[] userIds)
        {
            var result = new List<IUserPicture>();
            // Each stored picture is rescaled to the requested format on every load. The results
            // are new stubs with the same Id and UserId, marked not new.
            var pictures = this.UserStorage.LoadUserPictures(connection, userIds);
            foreach (var p in pictures)
            {
                var picData = this.ResizeImageToPng(p.Picture, imageFormat);

                result.Add(new UserPictureStub {Id = p.Id, UserId = p.UserId, IsNew = false, Picture = picData});
            }
            return result;
        }

        public byte[] GetDefaultImageData(ImageFormat imageFormat)
        {
            // Reads the embedded user.png from the assembly that contains Factory. A missing
            // resource throws instead of returning null.
            using (var stream = typeof(Factory).Assembly.GetManifestResourceStream("TellaLin.Business.Resources.user.png"))
            {
                if (stream == null)
                    throw new InvalidDataException("TellaLin.Business.Resources.user.png not found.");

                return this.ResizeImageToPng(stream, imageFormat);
            }
        }


        public IUser[] ImportUser(ITellaLinConnection connection, IUser[] importUser)
        {
            var users = new List<IUser>();
            using (var mapper = this.CreateMapper(connection))
            {
                using (var transaction = new Transaction(mapper))
                {
                    // Each imported user is matched by logon name. A match is updated in place and
                    // anything else is inserted as new. Every save shares one transaction, which
                    // is flushed after each user and committed at the end.
                    foreach (var iuser in importUser)
                    {
                        var user = this.UserStorage.LoadUserByLogon(connection, iuser.LogonName);
                        if (user != null)
                        {
                            user.LogonName = iuser.LogonName;
                            // For most text fields an empty import value keeps the stored value.
                            // Rights, contract, wage payment, overtime settings, flags and several
                            // leave values are always overwritten, even with default values.
                            user.Md5PassHash = !string.IsNullOrEmpty(iuser.Md5PassHash) ? iuser.Md5PassHash : user.Md5PassHash;
                            user.UserName = !string.IsNullOrEmpty(iuser.UserName) ? iuser.UserName : user.UserName;
                            user.Email = !string.IsNullOrEmpty(iuser.Email) ? iuser.Email : user.Email;
                            user.Rights = iuser.Rights;
                            user.PersonnelNumber = !string.IsNullOrEmpty(iuser.PersonnelNumber) ? iuser.PersonnelNumber : user.PersonnelNumber;
                            user.UserCode = !string.IsNullOrEmpty(iuser.UserCode) ? iuser.UserCode : user.UserCode;
                            user.DefaultChargingJourneyTime = iuser.DefaultChargingJourneyTime;
                            user.DefaultCountryId = iuser.DefaultCountryId != Guid.Empty ? iuser.DefaultCountryId : user.DefaultCountryId;
                            user.DefaultDistrictId = iuser.DefaultDistrictId != Guid.Empty ? iuser.DefaultDistrictId : user.DefaultDistrictId;
                            user.WorkContract = iuser.WorkContract;
                            user.DefaultWagePayment = iuser.DefaultWagePayment;
                            user.DefaultPaidTime = iuser.DefaultPaidTime;
                            user.DefaultLowerOvertimeLimit = iuser.DefaultLowerOvertimeLimit;
                            user.DefaultOvertimeCutMode = iuser.DefaultOvertimeCutMode;
                            user.DefaultOvertimeStartsAt = iuser.DefaultOvertimeStartsAt;
                            user.DefaultMaximumOvertime = iuser.DefaultMaximumOvertime;
                            user.DefaultIsPaidOvertimeCalculated = iuser.DefaultIsPaidOvertimeCalculated;
                            user.DefaultLeaveCarryForward = iuser.DefaultLeaveCarryForward;
                            user.DefaultLeaveExpiration = iuser.DefaultLeaveExpiration;
                            // Numeric leave values are taken only when greater than zero, so an
                            // imported 0 keeps the stored number.
                            user.DefaultAnnualLeaveAsDays = iuser.DefaultAnnualLeaveAsDays > 0 ? iuser.DefaultAnnualLeaveAsDays : user.DefaultAnnualLeaveAsDays;
                            user.DefaultAnnualLeave = iuser.DefaultAnnualLeave > 0 ? iuser.DefaultAnnualLeave : user.DefaultAnnualLeave;
                            user.PreviousOvertime = iuser.PreviousOvertime;
                            user.PreviousSickdays = iuser.PreviousSickdays;
                            user.LeaveSettting = iuser.LeaveSettting;
                            user.DefaultLeavePerDay = iuser.DefaultLeavePerDay > 0 ? iuser.DefaultLeavePerDay : user.DefaultLeavePerDay;
                            user.DefaultRemainingLeaveAsDays = iuser.DefaultRemainingLeaveAsDays;
                            user.DefaultRemainingLeave = iuser.DefaultRemainingLeave > 0 ? iuser.DefaultRemainingLeave : user.DefaultRemainingLeave;
                            user.DefaultAdditionalLeaveAsDays = iuser.DefaultAdditionalLeaveAsDays;
                            user.DefaultAdditionalLeave = iuser.DefaultAdditionalLeave > 0 ? iuser.DefaultAdditionalLeave : user.DefaultAdditionalLeave;
                            user.TimeZone = !string.IsNullOrEmpty(iuser.TimeZone) ? iuser.TimeZone : user.TimeZone;

                            // Personal and banking fields are applied only for callers in the
                            // userSensitive@import role; otherwise they keep their stored values.
                            if (Thread.CurrentPrincipal.IsInRole("userSensitive@import"))
                            {
                                user.BirthName = !string.IsNullOrEmpty(iuser.BirthName) ? iuser.BirthName : user.BirthName;
                                user.PrivatePostalAddress = !string.IsNullOrEmpty(iuser.PrivatePostalAddress) ? iuser.PrivatePostalAddress : user.PrivatePostalAddress;
                                user.Birthday = iuser.Birthday.HasValue ? iuser.Birthday : user.Birthday;
                                user.Birthplace = !string.IsNullOrEmpty(iuser.Birthplace) ? iuser.Birthplace : user.Birthplace;
                                user.Nationality = !string.IsNullOrEmpty(iuser.Nationality) ? iuser.Nationality : user.Nationality;
                                user.DateOfJoining = iuser.DateOfJoining.HasValue ? iuser.DateOfJoining : user.DateOfJoining;
                                user.DateOfLeaving = iuser.DateOfLeaving.HasValue ? iuser.DateOfLeaving : user.DateOfLeaving;
                                user.InsurancePolicyNumber = !string.IsNullOrEmpty(iuser.InsurancePolicyNumber) ? iuser.InsurancePolicyNumber : user.InsurancePolicyNumber;
                                user.IsMainJob = iuser.IsMainJob;
                                user.HasOtherJobs = iuser.HasOtherJobs;
                                user.JobDescription = !string.IsNullOrEmpty(iuser.JobDescription) ? iuser.JobDescription : user.JobDescription;
                                user.BankingInstitut = !string.IsNullOrEmpty(iuser.BankingInstitut) ? iuser.BankingInstitut : user.BankingInstitut;
                                user.InternationalBankAccountNumber = !string.IsNullOrEmpty(iuser.InternationalBankAccountNumber) ? iuser.InternationalBankAccountNumber : user.InternationalBankAccountNumber;
                                user.BankIdentifierCode = !string.IsNullOrEmpty(iuser.BankIdentifierCode) ? iuser.BankIdentifierCode : user.BankIdentifierCode;
                                user.HourlyWage = iuser.HourlyWage > 0 ? iuser.HourlyWage : user.HourlyWage;
                                user.Salary = iuser.Salary > 0 ? iuser.Salary : user.Salary;
                            }

                            // Saved with recalculateSummary false, so work models are saved
                            // without starting a summary recalculation.
                            users.Add(PrivateSaveUser(connection, user, false));
                            transaction.Flush();
                        }
                        else
                        {
                            // The imported object gets a fresh Id, IsNew and a cleared Country.
                            // Without the sensitive-import role its personal and banking fields
                            // are blanked. Because IsNew is set, PrivateSaveUser generates a
                            // UserCode if none was imported and saves at depth 4.
                            iuser.Id = Guid.NewGuid();
                            iuser.IsNew = true;
                            iuser.Country = null;
                            if (!Thread.CurrentPrincipal.IsInRole("userSensitive@import"))
                                ClearPersonalAndBankingFields(iuser);
                            users.Add(this.PrivateSaveUser(connection, iuser, false));
                            transaction.Flush();
                        }
                    }
                    transaction.Commit();
                }
            }
            return users.ToArray();
        }

        public List<IUserCoverage> GetLeaders(ITellaLinConnection connection, IEnumerable<Guid> userIds)
        {
            // The Ids are copied only when they are not already an array.
            var uids = userIds as Guid[] ?? userIds.ToArray();

            return this.UserStorage.GetLeaders(connection, uids);
        }

        public List<ILeadingUser> GetLeadingUsers(ITellaLinConnection connection, IEnumerable<Guid> userIds, IEnumerable<GroupType> groupTypes)
        {
            // Duplicate Ids are removed. An empty list is replaced by a single Guid.Empty, so
            // OnlyUsersIncluded always gets a non-empty filter.
            var uids = userIds.Distinct().ToArray();
            // svc is resolved from the IoC kernel, not taken from this instance.
            var svc = IoC.Kernel.Get<IUserService>();

            var users = svc.SearchUsers(connection, new UserSearchStub
            {
                UserFiltering = UserFiltering.OnlyUsersIncluded,
                FilteredUserIds = uids.Length > 0 ? uids : new[] { Guid.Empty }
            });
            if (!users.Any()) return new List<ILeadingUser>();

            var relations = UserStorage.GetLeaders(connection, uids);
            // Each stage returns an empty list as soon as it finds nothing, so the group query is
            // skipped.
            if (!relations.Any()) return new List<ILeadingUser>();

            var leadingUsers = svc.SearchUsers(connection, new UserSearchStub
            {
                UserFiltering = UserFiltering.OnlyUsersIncluded,
                FilteredUserIds = relations.Select(l => l.LeaderId).Distinct().ToArray()
            });
            if (!leadingUsers.Any()) return new List<ILeadingUser>();

            // Groups are searched by the covered users' membership and limited to the given group
            // types. Members are loaded so the leader and admin checks below can inspect them.
            var groups = this.UserGroupStorage.SearchUserGroups(connection, new UserGroupSearchStub
            {
                GroupMembers = uids.Select(u => new UserGroupMemberStub { UserId = u }).Cast<IUserGroupMember>().ToList(),
                EnrichWithMembers = true,
                GroupTypes = groupTypes.ToList()
            });

            // Joins each leader relation to its covered user and leader user. A pair gets a
            // DirectLeader entry per group the leader leads and a ClassAdmin entry per group where
            // the leader is MasterAdmin, in both cases only if the covered user is a member.
            // Example: the leader heads G and is admin of H, with the covered user in both: two
            // entries.
            return relations.Join(users, l => l.UserId, u => u.Id, (l, u) => new {Leading = l, CoveredUser = u})
                .Join(leadingUsers, l => l.Leading.LeaderId, lu => lu.UserId, (l, lu) =>
                {
                    var result = new List<ILeadingUser>();

                    //user is leader of a group
                    var ledGroups = groups.Where(g => g.GroupLeaderId == lu.Id && g.GroupMembers.Any(gm => gm.UserId == l.CoveredUser.Id)).ToList();
                    result.AddRange(ledGroups.Select(g => new LeadingUserStub {CoveredUser = l.CoveredUser, LeadingUser = lu, Group = g, LeaderType = LeaderType.DirectLeader}));

                    //user is admin of a class group
                    var adminGroups = groups.Where(g => g.GroupMembers.Any(gm => gm.UserId == lu.Id && gm.MemberType == GroupMemberType.MasterAdmin)
                                                     && g.GroupMembers.Any(gm => gm.UserId == l.CoveredUser.Id)).ToList();
                    result.AddRange(adminGroups.Select(g => new LeadingUserStub {CoveredUser = l.CoveredUser, LeadingUser = lu, Group = g, LeaderType = LeaderType.ClassAdmin}));

                    //covered user is in no group => we need the relation to the one who leaded the covered user
                    if (result.Count == 0)
                        result.Add(new LeadingUserStub {CoveredUser = l.CoveredUser, LeadingUser = lu, Group = null, LeaderType = LeaderType.FreeLeader});

                    return result;
                }).SelectMany(u => u).ToList();
        }

        public List<IUserDelete> SearchUserProfilesToDelete(ITellaLinConnection connection, int olderThanYears, IUserSearch userSearch)
        {
            const int thisYear = 1;
            // The target year lies olderThanYears years before last year. Example: olderThanYears
            // 2 in year Y gives Y-3.
            var yearToDelete = DateTime.Today.Year - olderThanYears - thisYear;
            // Candidates come from SearchUserLogonViews, so the coverage rules apply and the
            // search object may be rewritten.
            var userLogonSummaries = this.SearchUserLogonViews(connection, userSearch);

            var result = new List<IUserDelete>();

            foreach (var user in userLogonSummaries) //find users
            {
                // A user with no time entry at all is always a candidate, with no cut-off date.
                if (user.FirstEntry == null)
                {
                    result.Add(user.ToUserDelete(null));
                    continue;
                }

                var yearlySummaries = this.SummaryService.LoadAllYearlySummaries(connection, user.Id);
                var yearlySummary = yearlySummaries.FirstOrDefault(s => s.Year == yearToDelete);
                if (yearlySummary != null)
                {
                    // The user qualifies when a summary exists for the target year and the first
                    // entry is on or before its end; that end becomes the cut-off.
                    if (user.FirstEntry?.Date <= yearlySummary.EndOfYearlySummary.Date)
                    {
                        result.Add(user.ToUserDelete(yearlySummary.EndOfYearlySummary));
                        continue;
                    }
                }

                // Otherwise the deadline path runs only when the following year has no summary.
                // The deadline is the day before the carry-forward month's first day,
                // olderThanYears years back. Example: month 1, olderThanYears 2, year Y gives the
                // last day of Y-3.
                yearlySummary = yearlySummaries.FirstOrDefault(s => s.Year == yearToDelete + 1);
                if (yearlySummary == null)
                {
                    var fullUser = LoadUser(connection, user.Id);
                    var deadline = new DateTime(DateTime.Today.Year, (int)fullUser.DefaultLeaveCarryForward, 1).AddYears(-olderThanYears).AddDays(-1d);
                    if (user.FirstEntry <= deadline)
                    {
                        result.Add(user.ToUserDelete(deadline));
                    }
                }
            }

            return result;
        }

        public void AnonymizeUser(ITellaLinConnection connection, Guid userId)
        {
            // Only the user row is loaded. Identity fields become a random Guid logon and blanks,
            // credentials are nulled, and the contract becomes SelfEmployed.
            var user = UserStorage.FlatLoadUser(connection, userId);

            user.Rights = UserRights.Anonymized;
            user.LogonName = Guid.NewGuid().ToString();
            user.UserName = string.Empty;
            user.Email = string.Empty;
            user.PersonnelNumber = string.Empty;
            user.DefaultChargingJourneyTime = 0;
            user.TimeZone = string.Empty;
            user.DefaultCountryId = Guid.Empty;
            user.DefaultDistrictId = Guid.Empty;
            user.DefaultOvertimeCutMode = OvertimeCutMode.NotSet;
            user.DefaultMaximumOvertime = 0;
            user.DefaultOvertimeStartsAt = 0;
            user.DefaultAnnualLeaveAsDays = 0;

            ClearPersonalAndBankingFields(user);

            user.PasswordSalt = null;
            user.Md5PassHash = null;
            user.Sha256PassHash = null;

            user.DefaultPaidTime = null;
            user.WorkContract = WorkContract.SelfEmployed;

            // The anonymized row is saved first, so it stays even if the deletion below fails.
            UserStorage.SaveUsers(connection, new[] { user });

            // Transponder removal and BackupRemove deletion are tried afterwards. Any exception,
            // such as DeleteUserNotAllowedException for a user with time entries, is logged and
            // not rethrown, leaving the user anonymized but not deleted.
            try
            {
                UserStorage.TryDeleteTransponder(connection, userId);
                DeleteUser(connection, userId, DeleteMode.BackupRemove);
            }
            catch (Exception ex)
            {
                LogService.LogException(GetType(), ex);
            }
        }

        /// <summary>
        /// Used by AnonymizeUser, and by ImportUser for new users when the caller lacks the
        /// sensitive-import role. Text fields become empty, dates null and wages zero.
        /// </summary>
        private static void ClearPersonalAndBankingFields(IUser user)
        {
            user.BirthName = string.Empty;
            user.PrivatePostalAddress = string.Empty;
            user.Birthday = null;
            user.Birthplace = string.Empty;
            user.Nationality = string.Empty;
            user.DateOfJoining = null;
            user.DateOfLeaving = null;
            user.InsurancePolicyNumber = string.Empty;
            user.JobDescription = string.Empty;
            user.BankingInstitut = string.Empty;
            user.InternationalBankAccountNumber = string.Empty;
            user.BankIdentifierCode = string.Empty;
            user.HourlyWage = 0;
            user.Salary = 0;
        }

        public void UpdateUserProfileDefaults(ITellaLinConnection connection, Guid userId, DateTime? firstEntry, ISummary summary, IYearlySummary yearlySummary)
        {
            // Carries the given balances into the user's defaults: previous overtime from the
            // summary total, the previous leave calculation from the yearly summary, and the
            // remaining leave until expiration as additional leave. LeaveSettting becomes
            // TabulaRasa, and DateOfJoining is set only when it is empty.
            var user = UserStorage.FlatLoadUser(connection, userId);
            if(user.DateOfJoining == null)
                user.DateOfJoining = firstEntry;
            user.PreviousOvertime = summary.TotalOvertime;
            user.DefaultPreviousLeaveCalculation = yearlySummary.LeaveCalculation;
            user.DefaultPreviousLeavePerDay = yearlySummary.LeavePerDay;
            user.LeaveSettting = LeaveSettting.TabulaRasa;
            user.DefaultAdditionalLeaveAsDays = yearlySummary.RemainingLeaveAsDaysUntilExpiration;
            user.DefaultAdditionalLeave = yearlySummary.RemainingLeaveUntilExpiration;

            UserStorage.SaveUsers(connection, new[] { user });
        }

        public IUser GetUserByOAuthUserId(ITellaLinConnection connection, string oAuth2Id)
        {
            return this.UserStorage.GetUserByOAuthUserId(connection, oAuth2Id);
        }

        public DateTime GetCurrentUserTime(ITellaLinConnection connection, Guid userId, DateTime? time = null)
        {
            // The user is flat-loaded and passed with the optional time to
            // UserStub.GetCurrentUserTime.
            return UserStub.GetCurrentUserTime(UserStorage.FlatLoadUser(connection, userId), time);
        }

        #endregion Misc

        #region Profile Image
        private byte[] ResizeImageToPng(byte[] imageData, ImageFormat format)
        {
            using (var stream = new MemoryStream(imageData)) return this.ResizeImageToPng(stream, format);
        }

        private byte[] ResizeImageToPng(Stream imageStream, ImageFormat format)
        {
            using (var skStream = new SKManagedStream(imageStream))
            using (var skSourceImage = SKBitmap.Decode(skStream))
            {
                // SKBitmap.Decode gives null for data it cannot decode, and that is turned into
                // InvalidDataException.
                if (skSourceImage == null)
                    throw new InvalidDataException("The image data could not be decoded.");

                var bounds = GetImageBounds(format);

                // Empty bounds (the Default format) keep the original size through Copy; other
                // formats are scaled to fit. Both paths give a new bitmap that this method
                // disposes.
                using (var skDestinationImage = (bounds.Width > 0 && bounds.Height > 0)
                                                ? ResizeBitmapToFitBounds(skSourceImage, bounds.Width, bounds.Height)
                                                : skSourceImage.Copy())
                using (var skImage = SKImage.FromBitmap(skDestinationImage))
                using (var skData = skImage.Encode(SKEncodedImageFormat.Png, 100))
                {
                    return skData.ToArray();
                }
            }
        }

        private static SKBitmap ResizeBitmapToFitBounds(SKBitmap sourceBitmap, int maxWidth, int maxHeight)
        {
            // A uniform scale from the tighter ratio keeps the aspect ratio, and smaller images
            // are scaled up too. Example: 1000x500 into a 64x64 box gives min(0.064, 0.128) =
            // 0.064, which yields 64x32.
            var scale = Math.Min(maxWidth / (double)sourceBitmap.Width, maxHeight / (double)sourceBitmap.Height);
            // Each side is rounded and kept at one pixel or more. Example: 1000x5 into a 16x16 box
            // gives scale 0.016, and the height round(0.08) = 0 is raised to 1.
            var width = Math.Max(1, (int)Math.Round(sourceBitmap.Width * scale));
            var height = Math.Max(1, (int)Math.Round(sourceBitmap.Height * scale));

            var result = sourceBitmap.Resize(new SKImageInfo(width, height), SKFilterQuality.High);

            // A null from Resize is turned into InvalidDataException, as a failed decode is.
            if (result == null)
                throw new InvalidDataException("The image data could not be resized.");

            return result;
        }

        private static SKSizeI GetImageBounds(ImageFormat format)
        {
            // Maps each format to a maximum box. Default gives SKSizeI.Empty, which
            // ResizeImageToPng reads as no resizing. The portrait boxes are taller than wide, at
            // about 3:4.
            switch (format)
            {
                case ImageFormat.Default:
                    return SKSizeI.Empty;
                case ImageFormat.VerySmall:
                    return new SKSizeI(16, 16);
                case ImageFormat.Small:
                    return new SKSizeI(24, 24);
                case ImageFormat.Medium:
                    return new SKSizeI(32, 32);
                case ImageFormat.Large:
                    return new SKSizeI(64, 64);
                case ImageFormat.XLarge:
                    return new SKSizeI(128, 128);
                case ImageFormat.XXLarge:
                    return new SKSizeI(256, 256);
                case ImageFormat.XXXLarge:
                    return new SKSizeI(512, 512);
                case ImageFormat.EssPortrait:
                    return new SKSizeI(300, 400);
                case ImageFormat.MMPortrait:
                    return new SKSizeI(512, 682);
                case ImageFormat.LPortrait:
                    return new SKSizeI(600, 800);
                case ImageFormat.XLPortrait:
                    return new SKSizeI(768, 1024);
                case ImageFormat.XXLPortrait:
                    return new SKSizeI(900, 1200);
                default:
                    // A format not listed here throws instead of falling back to the original
                    // size.
                    throw new ArgumentOutOfRangeException(nameof(format));
            }
        }
        #endregion Profile Image
    }
}
