/*
 * Turns an incoming authentication payload into a database connection and a thread-wide principal,
 * then narrows requested entity ids down to what that principal may see. Evaluate drives a logon.
 * It resolves the tenant connection and user through MapTellaLinConnection and
 * GetDatabaseConnection, checks the licence through CheckLicense, compares password hashes,
 * resolves an optional acted-as identity and installs a TellaLinPrincipal on
 * Thread.CurrentPrincipal. IdentityId, PrincipalId, ApplyCoverage and ValidateIdentitySwitch all
 * read that principal, so they rely on Evaluate or MapTellaLinConnection having run on the same
 * thread first. Several steps write back into the TpAuthentication argument: its customer token,
 * user name and hash.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using PrilaVia.Utils.Mapping;
using MoreLinq;
using Ninject;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.AuthenticationService.Mappings;
using TellaLin.Core.Services.Core;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Groups;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Security;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums;
using TellaLin.Enums.Core;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.Groups;
using TellaLin.Enums.Projects;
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
using TellaLin.Module.Infrastructure.Authentication;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.LicensingService;

namespace TellaLin.Core.Services.AuthenticationService
{
   /// <summary>
   /// Per-call state lives on Thread.CurrentPrincipal and in the TpAuthentication payload, not in
   /// instance fields; the properties are only assigned in the constructor.
   /// </summary>
   public class InternalAuthentication : IInternalAuthentication
   {
      #region Constructor

      /// <summary>
      /// Passes null for every dependency, so each service comes from IoC.Kernel and the licensing
      /// factory falls back to LicensingServiceImpl.GetTpClientLicensingService.
      /// </summary>
      public InternalAuthentication()
         : this(null, null, null, null, null, null, null, null, null, null, null, null)
      {
      }

      /// <summary>
      /// Any subset of arguments may be supplied. Each null one is resolved from the kernel right
      /// here, so a missing binding fails at construction time rather than on first use.
      /// </summary>
      public InternalAuthentication(ITechLogService techLogService,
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
                                    Func<string[], ILicensingService> licensingServiceFunc
         )
      {
         TechLogService = techLogService ?? IoC.TechLogService;
         UserServiceBl = userService ?? IoC.Kernel.Get<IUserService>();
         SummaryServiceBl = summaryService ?? IoC.Kernel.Get<ISummaryService>();
         ProjectServiceBl = projectService ?? IoC.Kernel.Get<IProjectService>();
         CustomerServiceBl = customerService ?? IoC.Kernel.Get<ICustomerService>();
         UserGroupServiceBl = userGroupService ?? IoC.Kernel.Get<IUserGroupService>();
         TimeEntryServiceBl = timeEntryService ?? IoC.Kernel.Get<ITimeEntryService>();
         TimeEntryLoggingServiceBl = timeEntryLoggingService ?? IoC.Kernel.Get<ITimeEntryLoggingService>();
         ConfigurationProviderBl = configurationProvider ?? IoC.Kernel.Get<IConfigurationProvider>();
         MandantenConfigHandler = mandantenConfigHandler ?? IoC.Kernel.Get<IMandantenConfigHandler>();
         TechModuleProvider = techModuleProvider ?? IoC.Kernel.Get<ITechModuleProvider>();
         // The factory receives the application keys of one licence check and returns the
         // licensing service that CheckLicense queries.
         LicensingServiceFunc = licensingServiceFunc ?? LicensingServiceImpl.GetTpClientLicensingService;
      }

      #endregion Constructor

      #region Properties

      /// <summary>
      /// A user with this fixed id passes CheckLicense without any licensing lookup, just like a
      /// technical account.
      /// </summary>
      public static Guid IT_SUPPORT_ID = Guid.Parse("277B45D9-5DF0-4C21-A57C-A29FA5FC7BB2");
      protected ITechLogService TechLogService { get; private set; }
      protected IUserService UserServiceBl { get; }
      protected ISummaryService SummaryServiceBl { get; }
      protected IProjectService ProjectServiceBl { get; }
      protected ICustomerService CustomerServiceBl { get; }
      protected IUserGroupService UserGroupServiceBl { get; }
      protected ITimeEntryService TimeEntryServiceBl { get; }
      protected ITimeEntryLoggingService TimeEntryLoggingServiceBl { get; }
      protected IConfigurationProvider ConfigurationProviderBl { get; }
      protected IMandantenConfigHandler MandantenConfigHandler { get; }
      protected ITechModuleProvider TechModuleProvider { get; }
      protected Func<string[], ILicensingService> LicensingServiceFunc { get; }

      #endregion Properties

      #region Methods

      /// <summary>
      /// Binds IInternalAuthentication to SecuredInternalAuthentication in singleton scope, so
      /// every resolution shares one instance and the services it captured.
      /// </summary>
      public static void InitBinding()
      {
         // TryRegister, keyed on this type's full name, gates the binding; when it returns false
         // the kernel is left unchanged.
         if (!Mapper.TryRegister(typeof(InternalAuthentication).FullName))
         {
            return;
         }

         IoC.Kernel.Bind<IInternalAuthentication>().To<SecuredInternalAuthentication>().InSingletonScope();
      }

      /// <summary>
      /// The acted-as user, taken from the TellaLinIdentity on the current principal. It can differ
      /// from PrincipalId after an identity switch, and it is Guid.Empty when no such identity is
      /// present.
      /// </summary>
      public virtual Guid IdentityId
      {
         get
         {
            return (Thread.CurrentPrincipal.Identity as TellaLinIdentity)?.UserId ?? Guid.Empty;
         }
      }

      /// <summary>
      /// The logged-on user of the TellaLinPrincipal, or Guid.Empty when the thread holds another
      /// principal type. MapTellaLinConnection uses the empty value to decide whether a principal
      /// still has to be installed.
      /// </summary>
      public virtual Guid PrincipalId
      {
         get { return (Thread.CurrentPrincipal as TellaLinPrincipal)?.LogonUserId ?? Guid.Empty; }
      }

      /// <summary>
      /// This is a hard cast. It throws InvalidCastException when the current principal is not a
      /// TellaLinPrincipal, unlike the two properties above, which fall back to Guid.Empty.
      /// </summary>
      public virtual bool IsTechnicalAccount
      {
         get { return ((TellaLinPrincipal)Thread.CurrentPrincipal).IsTechnicalAccount; }
      }

      /// <summary>
      /// Checks the licence of the acted-as identity, not of the logon user, by loading that user
      /// and delegating to CheckLicense. applicationKeys is passed on unchanged and must not be
      /// null, because CheckLicense joins it for logging.
      /// </summary>
      public bool CheckLicenseForIdentity(ITellaLinConnection connection, string[] applicationKeys, out TpLicenseFault licenseFault, out string applicationKey)
      {
         TellaLinIdentity identity = Thread.CurrentPrincipal.Identity as TellaLinIdentity;
         // Without a TellaLinIdentity the result is false, with an empty application key and a
         // fault that carries LicensingState.New and no exception.
         if (identity == null)
         {
            licenseFault = new TpLicenseFault(null, LicensingState.New);
            applicationKey = string.Empty;
            return false;
         }

         IUser user = UserServiceBl.LoadUser(connection, identity.UserId);
         return CheckLicense(connection, user, applicationKeys, out licenseFault, out applicationKey);
      }

      /// <summary>
      /// User-only shortcut: OfType keeps just the entries that implement ICoreUser.
      /// </summary>
      public IEnumerable<ICoreUser> ApplyCoverage(ITellaLinConnection connection, out TpFault fault, IEnumerable<Guid> userIds)
      {
         return ApplyCoverage(connection, out fault, SourceData.User, userIds).OfType<ICoreUser>();
      }

      /// <summary>
      /// Returns the part of staticIds the current principal may see for the given source. Null or
      /// empty input gives an empty array with no fault. A null from SelectCoveredEntities also
      /// gives an empty array with no fault. A non-null but empty sequence gives CoverageDenied. An
      /// exception gives an empty array and a TpFault holding only the exception message.
      /// </summary>
      public IEnumerable<IEntity> ApplyCoverage(ITellaLinConnection connection, out TpFault fault, SourceData source, IEnumerable<Guid> staticIds, bool sensitiveData = false)
      {
         if (staticIds == null || !staticIds.Any())
         {
            fault = null;
            return new IEntity[0];
         }

         IEnumerable<IEntity> result = new IEntity[0];

         try
         {
            fault = null;
            result = SelectCoveredEntities(connection, source, staticIds, sensitiveData);
            // Branches return null when nothing could be loaded, but a non-null empty sequence
            // when entities existed and were filtered away. Only the second case is reported as
            // CoverageDenied.
            if (result == null)
            {
               result = new IEntity[0];
            }
            else if (!result.Any())
            {
               // Any() enumerates the result inside the try. The deferred joins that several
               // branches return are enumerated again by the caller.
               fault = TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.CoverageDenied);
            }
         }
         catch (Exception ex)
         {
            // Only the message survives; the exception itself is neither logged nor kept here.
            fault = new TpFault(ex.Message);
         }

         return result;
      }

      /// <summary>
      /// Chooses a filter by source. Users, projects, customers and departments are checked
      /// directly. Tasks, time entries and summaries are covered by calling ApplyCoverage again on
      /// their owning project or user ids and joining back, and the fault of that nested call goes
      /// into coverageFault and is not passed on.
      /// </summary>
      private IEnumerable<IEntity> SelectCoveredEntities(ITellaLinConnection connection, SourceData source, IEnumerable<Guid> staticIds, bool sensitiveData)
      {
         TpFault coverageFault;
         switch (source)
         {
            case SourceData.User:
               // Paging is off so that all requested ids can come back in one search. ToUserSearch
               // receives IdentityId, not PrincipalId.
               UserSearchDto userSearchDto = new UserSearchDto() { UserFiltering = UserFiltering.CoveredUsers, UserIds = staticIds.ToArray(), IsUserDeleted = null };
               userSearchDto.UsePaging = false;
               List<IUser> users = UserServiceBl.SearchCoveredUsers(connection, userSearchDto.ToUserSearch(IdentityId));
               // The join keeps the order of staticIds and drops ids the search did not return,
               // and a repeated id yields its user twice. Example: ids [A, B, A] with found users
               // {A} give [A, A].
               IEnumerable<IEntity> coveredUsers = userSearchDto.UserIds.Join(users, u => u, c => c.Id, (u, c) => c);

               // Without the "userSensitive@access" role, sensitive data is narrowed to the logon
               // user's own record (PrincipalId), even while acting as another identity.
               if (sensitiveData && !Thread.CurrentPrincipal.IsInRole("userSensitive@access"))
               {
                  coveredUsers = coveredUsers.Where(u => u.Id == PrincipalId).ToList();
               }

               return coveredUsers;
            case SourceData.Project:
               // Project coverage is left entirely to SearchAuthorizedProjects, limited to the
               // requested non-deleted ids and with no enrichment.
               ProjectSearchStub projectSearchStub = new ProjectSearchStub() { ProjectLifeCycle = ProjectLifeCycle.NotDeleted, EnrichWithTasks = false, EnrichWithUserDefinedCustomer = false, EnrichWithUserRelations = false, ProjectIds = staticIds.ToList() };
               return ProjectServiceBl.SearchAuthorizedProjects(connection, projectSearchStub);
            case SourceData.Task:
               // Tasks inherit coverage from their projects: the distinct project ids go through
               // the Project branch, and only tasks whose project survives are kept. If no task
               // loads or no project survives, null is returned, so ApplyCoverage reports an empty
               // result without CoverageDenied.
               List<ITask> tasks = ProjectServiceBl.LoadTasks(connection, staticIds);
               if (tasks.IsNullOrEmpty())
               {
                  return null;
               }

               IEnumerable<Guid> projectIds = tasks.Select(t => t.ProjectId).Distinct();
               IEnumerable<Guid> projectIdsAfterCoverage = ApplyCoverage(connection, out coverageFault, SourceData.Project, projectIds, sensitiveData)?.Select(entity => entity.Id);
               if (projectIdsAfterCoverage == null || !projectIdsAfterCoverage.Any())
               {
                  return null;
               }

               return tasks.Join(projectIdsAfterCoverage, t => t.ProjectId, id => id, (task, id) => task);
            case SourceData.Customer:
               List<ICustomer> customers = new List<ICustomer>();
               // Customers need the "customers@access" role. Without it an empty non-null list is
               // returned, which ApplyCoverage reports as CoverageDenied. With the role, every
               // requested customer that loads is returned with no further filtering.
               if (!Thread.CurrentPrincipal.IsInRole("customers@access"))
                  return customers;
               customers = CustomerServiceBl.LoadCustomers(connection, staticIds);
               if (customers.IsNullOrEmpty())
               {
                  return null;
               }
               return customers;
            case SourceData.ActiveTimeEntry:
               // Active time entries are covered through their users: distinct user ids go through
               // the User branch, and entries of uncovered users are dropped.
               var activeTimeEntries = TimeEntryLoggingServiceBl.LoadActiveTimeEntries(connection, staticIds.ToList());
               if (activeTimeEntries.IsNullOrEmpty())
               {
                  return null;
               }

               IEnumerable<Guid> activeUserIds = activeTimeEntries.Select(t => t.UserId).Distinct();
               IEnumerable<Guid> activeUserIdsAfterCoverage = ApplyCoverage(connection, out coverageFault, SourceData.User, activeUserIds, sensitiveData)?.Select(entity => entity.Id);
               // The nested ApplyCoverage yields an empty array rather than null when no user is
               // covered. The join below is then empty but non-null, so ApplyCoverage reports
               // CoverageDenied, unlike the task branch.
               if (activeUserIdsAfterCoverage == null)
               {
                  return null;
               }

               return activeTimeEntries.Join(activeUserIdsAfterCoverage, t => t.UserId, id => id, (timeEntry, id) => timeEntry);
            case SourceData.TimeEntry:
               // Same owner-based filtering as for active time entries, with entries loaded
               // through TimeEntryServiceBl.
               var timeEntries = TimeEntryServiceBl.LoadTimeEntries(connection, staticIds);
               if (timeEntries.IsNullOrEmpty())
               {
                  return null;
               }

               IEnumerable<Guid> cotimeEntriesUserIds = timeEntries.Select(t => t.UserId).Distinct();
               // sensitiveData is passed on, so the role restriction of the User branch also
               // applies to entries reached through their users.
               IEnumerable<Guid> timeEntriesUserIdsAfterCoverage = ApplyCoverage(connection, out coverageFault, SourceData.User, cotimeEntriesUserIds, sensitiveData)?.Select(entity => entity.Id);

               if (timeEntriesUserIdsAfterCoverage == null)
               {
                  return null;
               }

               return timeEntries.Join(timeEntriesUserIdsAfterCoverage, t => t.UserId, id => id, (timeEntry, id) => timeEntry);
            case SourceData.UserGroup:
            case SourceData.Department:
            case SourceData.Project2UserGroup:
            case SourceData.UserGroup2User:
               // All four sources are searched as departments (GroupType.Department) over the
               // requested ids. Holders of "core@administrate" get every requested department the
               // search finds.
               if (Thread.CurrentPrincipal.IsInRole("core@administrate"))
               {
                  IUserGroupSearch adminDepartmentSearch = new UserGroupSearchStub() { GroupType = GroupType.Department, GroupIds = staticIds.ToList(), EnrichWithMembers = false };
                  return UserGroupServiceBl.SearchUserGroups(connection, adminDepartmentSearch);
               }

               // Other callers get the requested departments they are a member of, plus the
               // departments they lead.
               IUserGroupSearch asMemberDepartmentSearch = new UserGroupSearchStub() { GroupType = GroupType.Department, GroupMembers = new List<IUserGroupMember>() { new UserGroupMemberStub() { UserId = PrincipalId } }, EnrichWithMembers = false, GroupIds = staticIds.ToList() };
               List<IUserGroup> asMemberDepartments = UserGroupServiceBl.SearchUserGroups(connection, asMemberDepartmentSearch);

               // The same search object is reused and changed, so this must come after the member
               // search. Ids and members are cleared and the leader filter is set, so the second
               // search returns every department PrincipalId leads, requested or not.
               asMemberDepartmentSearch.GroupIds = null;
               asMemberDepartmentSearch.GroupLeaderId = PrincipalId;
               asMemberDepartmentSearch.GroupMembers = null;

               List<IUserGroup> leaderDepartments = UserGroupServiceBl.SearchUserGroups(connection, asMemberDepartmentSearch);

               // Joining back against staticIds removes led departments that were not requested,
               // and DistinctBy drops a department found both as member and as leader. Example:
               // requested [D1, D2], member of D1, leading D1 and D3 gives [D1].
               return
                  asMemberDepartments.Concat(leaderDepartments)
                                     .Join(staticIds, g => g.Id, id => id, (group, id) => group)
                                     .DistinctBy(group => group.Id)
                                     .ToList();
            case SourceData.UserCoverage:
               // Summaries are searched only for the current user and the current time frame,
               // limited to the requested ids. Their owners then pass through the User branch, as
               // with time entries.
               ISummarySearch summarySearch = new SummarySearchStub() { UserFiltering = UserFiltering.CurrentUser, TimeFrameFiltering = TimeFrameFiltering.Now, FilterSummaryIds = staticIds.ToList() };
               List<ISummary> summaries = SummaryServiceBl.SearchSummaries(connection, summarySearch);
               if (summaries.IsNullOrEmpty())
               {
                  return null;
               }

               IEnumerable<Guid> summaryUserIds = summaries.Select(s => s.UserId).Distinct();
               IEnumerable<Guid> summaryUserIdsAfterCoverage = ApplyCoverage(connection, out coverageFault, SourceData.User, summaryUserIds, sensitiveData)?.Select(entity => entity.Id);
               if (summaryUserIdsAfterCoverage == null)
               {
                  return null;
               }

               return summaries.Join(summaryUserIdsAfterCoverage, s => s.UserId, id => id, (summary, id) => summary);
            case SourceData.UserYearlySummaryCoverage:
               // Yearly summary statistics are loaded directly by id and filtered by owner
               // coverage in the same way.
               List<IYearlySummaryStatics> yearySummary = SummaryServiceBl.LoadYearlySummaryStatics(connection, staticIds.ToList());
               if (yearySummary.IsNullOrEmpty())
               {
                  return null;
               }

               IEnumerable<Guid> yearySummaryUserIds = yearySummary.Select(s => s.UserId).Distinct();
               IEnumerable<Guid> yearySummaryUserIdsAfterCoverage = ApplyCoverage(connection, out coverageFault, SourceData.User, yearySummaryUserIds, sensitiveData)?.Select(entity => entity.Id);
               if (yearySummaryUserIdsAfterCoverage == null)
               {
                  return null;
               }

               return yearySummary.Join(yearySummaryUserIdsAfterCoverage, s => s.UserId, id => id, (summary, id) => summary);

            default:
               // A SourceData value without a branch throws here; ApplyCoverage catches the
               // exception and returns its message as a TpFault.
               throw new ArgumentOutOfRangeException(nameof(source), source, null);
         }
      }

      public ValidatedAuthenticationDto ValidateAuthentication(out TpFault fault, TpAuthentication authentication, string[] applicationKeys)
      {
         ProductLine _;
         // The product line from the shared method is discarded.
         return ValidateAuthenticationWithProductLine(out fault, authentication, applicationKeys, out _);
      }

      /// <summary>
      /// Validates a logon through Evaluate with the "core@logon" right, then packages the
      /// principal's token, functions and user data. Any fault from Evaluate ends with a null
      /// result, including a licence fault that Evaluate returns together with a connection.
      /// </summary>
      public ValidatedAuthenticationDto ValidateAuthenticationWithProductLine(out TpFault fault, TpAuthentication authentication, string[] applicationKeys, out ProductLine licensedProductLine)
      {
         licensedProductLine = ProductLine.None;
         // The original name and hash are saved before Evaluate runs, because Evaluate rewrites
         // both when the name is "*" and the hash holds an OAuth user id.
         var originalUser = authentication.TpUser;
         var originalPasswordHash = authentication.TpHashedPwd;

         // The prefix is stripped in place on the payload before evaluation. Whether a prefix was
         // present is checked later on the saved copy.
         authentication.TpHashedPwd = PasswordEncrypt.CutHashPrefix(authentication.TpHashedPwd);

         TpFault thisId;
         ITellaLinConnection db = Evaluate(authentication, out thisId, "core@logon", applicationKeys);
         if (thisId != null)
         {
            fault = thisId;
            return null;
         }

         // The product line comes from the application key that CheckLicense picked and Evaluate
         // stored on the connection. It stays None when no key was set.
         if (!string.IsNullOrEmpty(db?.ApplicationKey))
         {
            licensedProductLine = db.ApplicationKey.ToProductLine();
         }

         fault = null;

         // Evaluate succeeded at this point, so the thread holds the TellaLinPrincipal it
         // installed and the cast relies on that.
         TellaLinPrincipal webPrincipal = (TellaLinPrincipal)Thread.CurrentPrincipal;
         IUser user = UserServiceBl.GetCurrentUser(db, webPrincipal.LogonName);

         // OpenId is demanded only when all four conditions hold: the name was not rewritten by
         // the "*" OAuth lookup, the user has an OAuth2 provider, the submitted hash carried no
         // prefix, and the origin is not "Studio". Example: a user with a provider who sends a
         // plain unprefixed hash from any other origin gets OpenIdAuthenticationRequired.
         if (string.Equals(authentication.TpUser, originalUser, StringComparison.InvariantCultureIgnoreCase)
             && !string.IsNullOrEmpty(user.OAuth2Provider)
             && !PasswordEncrypt.ContainsHashPrefix(originalPasswordHash)
             && authentication.Origin != "Studio")
         {
            fault = TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.OpenIdAuthenticationRequired);
            return null;
         }

         return new ValidatedAuthenticationDto(authentication)
         {
            CustomerToken = webPrincipal.CustomerToken,
            ValidatedPermissions = webPrincipal.LogonUserFunctions.ToList(),
            OpenIdProvider = user.OAuth2Provider,
            UserId = user.UserId
         };
      }

      /// <summary>
      /// Decides whether the logon user may act as the identity on the current principal. A missing
      /// identity, an empty one or the logon user itself passes at once, and so do administrators.
      /// Everyone else needs "core@switchIdentity", and the target must be among the users covered
      /// by the logon user.
      /// </summary>
      public bool ValidateIdentitySwitch(ITellaLinConnection connection, out TpFault fault)
      {
         fault = null;

         TellaLinPrincipal principal = (TellaLinPrincipal)(Thread.CurrentPrincipal);
         var identityId = (Thread.CurrentPrincipal.Identity as TellaLinIdentity)?.UserId;

         if (identityId == null || identityId == Guid.Empty || identityId == principal.LogonUserId)
         {
            return true;
         }

         if (Thread.CurrentPrincipal.IsInRole("core@administrate"))
         {
            return true;
         }

         if (!Thread.CurrentPrincipal.IsInRole("core@switchIdentity"))
         {
            fault = TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.AccessDenied);
            return false;
         }

         // The covered-users search is keyed on the logon user through CoverageUserId and filtered
         // to the target id, so a count of zero means the target lies outside that coverage.
         if (UserServiceBl.SearchCoveredUsers(connection, new UserSearchStub() { CoverageUserId = principal.LogonUserId, UserId = identityId.Value, UserFiltering = UserFiltering.CoveredUsers, FilteredUserIds = new[] { identityId.Value } }).Count == 0)
         {
            fault = TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.AccessDenied);
            return false;
         }

         return true;
      }

      /// <summary>
      /// The principal's identity is replaced before validation, so the principal carries the new
      /// identity whatever value is returned. The thread's principal must be a TellaLinPrincipal or
      /// the cast throws.
      /// </summary>
      public bool ValidateIdentitySwitch(ITellaLinConnection connection, Guid identityId, out TpFault fault)
      {
         ((TellaLinPrincipal)(Thread.CurrentPrincipal)).Identity = new TellaLinIdentity(UserServiceBl.LoadUser(connection, identityId));
         return ValidateIdentitySwitch(connection, out fault);
      }

      /// <summary>
      /// Same as the overload above, but with a user that is already loaded.
      /// </summary>
      public bool ValidateIdentitySwitch(ITellaLinConnection connection, ICoreUser identity, out TpFault fault)
      {
         ((TellaLinPrincipal)(Thread.CurrentPrincipal)).Identity = new TellaLinIdentity(identity);
         return ValidateIdentitySwitch(connection, out fault);
      }

      /// <summary>
      /// Returns at once when a token is set. Otherwise the only lasting effect is the token that
      /// GetDatabaseConnection writes back onto the payload; the connection it returns is not used.
      /// </summary>
      public virtual void InvalidateAuthentication(TpAuthentication authentication)
      {
         if (!String.IsNullOrEmpty(authentication.CustomerToken))
         {
            return;
         }

         GetDatabaseConnection(authentication); //This is making a connection to find out the customertoken
      }

      /// <summary>
      /// Resolves only the tenant connection, without looking up a user, and accepts only SQL
      /// Server connections. A missing tenant and any other database type both give
      /// MandantenNotFound.
      /// </summary>
      public ITellaLinConnection MapTellaLinConnection(TpAuthentication authentication, out TpFault fault)
      {
         if (authentication == null)
         {
            fault = TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.WebCallConnectionIsNull);
            return null;
         }

         TechLogService.LogMethodInvocation(typeof(TpAuthenticationService), "MapTellaLinConnection", authentication.CustomerToken);

         // new CultureInfo throws for a null or unknown culture name, and this runs before any
         // fault is set, so such a payload surfaces as an exception.
         Thread.CurrentThread.CurrentUICulture = new CultureInfo(authentication.Culture);

         ITellaLinConnection connection = GetDatabaseConnection(authentication);

         if (connection == null || connection.TpDatabaseType != TpDatabaseType.SqlServer)
         {
            fault = TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.MandantenNotFound);
            return null;
         }

         fault = null;

         return connection;
      }

      /// <summary>
      /// Adapter for Evaluate. The mapped user is cast to IUser, which yields null when the
      /// ICoreUser does not implement it.
      /// </summary>
      private ITellaLinConnection InternalMapTellaLinConnection(TpAuthentication authentication, out TpFault fault, out IUser user)
      {
         var result = MapTellaLinConnection(authentication, out fault, out ICoreUser mappedUser);
         user = mappedUser as IUser;
         return result;
      }

      /// <summary>
      /// Resolves the tenant connection and the logon user, and installs a provisional principal if
      /// none exists yet. Unlike the two-argument overload, it accepts any database type except
      /// NotConnected. Every failure is logged with its code and message in the finally block.
      /// </summary>
      public ITellaLinConnection MapTellaLinConnection(TpAuthentication authentication, out TpFault fault, out ICoreUser user)
      {
         if (authentication == null)
         {
            fault = TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.WebCallConnectionIsNull);
            user = null;
            return null;
         }

         TechLogService.LogMethodInvocation(typeof(TpAuthenticationService), "MapTellaLinConnection", authentication.CustomerToken, authentication.TpUser);

         Thread.CurrentThread.CurrentUICulture = new CultureInfo(authentication.Culture);

         ITellaLinConnection connection = GetDatabaseConnection(authentication);
         fault = null;

         try
         {
            if (connection == null || connection.TpDatabaseType == TpDatabaseType.NotConnected)
            {
               fault = TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.MandantenNotFound);
               user = null;
               return null;
            }

            // An empty user name is reported with the same failure code as a null payload.
            if (string.IsNullOrEmpty(authentication.TpUser))
            {
               fault = TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.WebCallConnectionIsNull);
               user = null;
               return null;
            }

            // The name "*" marks an OAuth logon where TpHashedPwd carries the OAuth user id. When
            // that user is found, the payload takes its real logon name and stored hash, so the
            // hash comparison in Evaluate then matches. When no user is found, "*" stays and the
            // lookup below decides.
            if (authentication.TpUser == "*")
            {
               var oAuthUser = UserServiceBl.GetUserByOAuthUserId(connection, authentication.TpHashedPwd);
               if (oAuthUser != null)
               {
                  authentication.TpUser = oAuthUser.LogonName;
                  authentication.TpHashedPwd = oAuthUser.Md5PassHash;

               }
            }

            user = UserServiceBl.GetCurrentUser(connection, authentication.TpUser);

            if (user == null)
            {
               fault = TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.FalseUser);
               return null;
            }

            // On a thread without a TellaLinPrincipal, a provisional principal with an empty
            // function list is installed. Evaluate later replaces it with one that carries the
            // evaluated functions.
            if (PrincipalId == Guid.Empty)
            {
               Thread.CurrentPrincipal = new TellaLinPrincipal(user as IUser, authentication.CustomerToken, authentication.Origin, new List<string>(), new TellaLinIdentity(user));
            }
            else
            {
               // When a principal already exists, the resolved user must be its logon user; any
               // other user gets AccessDenied.
               if (user.Id != PrincipalId)
               {
                  fault = TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.AccessDenied);
                  user = null;
                  return null;
               }
            }

            fault = null;
            return connection;
         }
         catch (Exception ex)
         {
            TechLogService.LogException(GetType(), ex);
            fault = TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.GeneralError);
            fault.Message = ex.Message;
            user = null;
            return null;
         }
         finally
         {
            // Runs on every exit, including the early returns inside the try, so each failure is
            // logged exactly once and successes are not logged here.
            if (fault != null)
            {
               TechLogService.LogMethodResult(typeof(TpAuthenticationService), "MapTellaLinConnection", fault.ErrorCode, fault.Message);
            }
         }
      }

      /// <summary>
      /// Full logon: it maps connection and user, requires a password on servers, checks the
      /// licence, derives module functions, compares hashes, resolves an optional identity and
      /// installs the final principal. A licence fault can accompany a returned connection, so
      /// success is signalled by the connection and not by a null fault.
      /// </summary>
      public virtual ITellaLinConnection Evaluate(TpAuthentication authentication, out TpFault fault, string neededRight = "core@logon", string[] applicationKeys = null)
      {
         if (authentication == null)
         {
            fault = TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.WebCallConnectionIsNull);
            return null;
         }

         if (applicationKeys == null)
         {
            // A null key list means every known application key is offered to the licence check.
            applicationKeys = LicensingServiceImpl.AllApplicationKeys;
         }

         TechLogService.LogMethodInvocation(typeof(TpAuthenticationService), "Evaluate", authentication.TpUser, neededRight, string.Join(", ", applicationKeys));

         // This is set before the try, so an invalid culture escapes as an exception instead of a
         // fault.
         Thread.CurrentThread.CurrentUICulture = new CultureInfo(authentication.Culture);

         try
         {
            IUser webServiceUser;

            // This call also installs the provisional principal when the thread had none.
            ITellaLinConnection connection = InternalMapTellaLinConnection(authentication, out fault, out webServiceUser);
            if (fault != null)
            {
               return null;
            }

            // On a server an empty hash is rejected before licensing, so password-less calls never
            // reach the licence lookup.
            if (TpEnvironment.IsServerEnvironmet && string.IsNullOrEmpty(authentication.TpHashedPwd))
            {
               fault = TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.PasswordRequired);
               return null;
            }

            TpLicenseFault licenseFault;
            string applicationKey;
            // A failed licence check does not end the logon. The user goes through ForceClone, and
            // only the result gets lowered rights: ServerEnvironmentLicenseFault on a server, None
            // elsewhere. Those rights then shape the module functions below.
            if (!CheckLicense(connection, webServiceUser, applicationKeys, out licenseFault, out applicationKey))
            {
               webServiceUser = webServiceUser.ForceClone<UserStub, IUser>();
               webServiceUser.Rights = TpEnvironment.IsServerEnvironmet ? UserRights.ServerEnvironmentLicenseFault : UserRights.None;
            }

            // The key stays empty when CheckLicense returned before it asked the licensing
            // service.
            connection.ApplicationKey = applicationKey;

            // Each installed module maps the rights name (the enum's ToString) to allowed function
            // names. The combined list goes to the principal and is checked below for neededRight
            // and "userProfiles@seeall".
            var moduleForceResult = TechModuleProvider.GetInstalledModules().SelectMany(m =>
            {
               return m.EvaluateAllowedFunctions(webServiceUser.Rights.ToString());
            }).ToList();

            // A null hash and an empty hash count as equal, because the inner check needs at least
            // one of them to be non-empty. A module that accepts the name and hash as a technical
            // user overrides any mismatch.
            if (webServiceUser.Md5PassHash != authentication.TpHashedPwd)
            {
               if (!String.IsNullOrEmpty(webServiceUser.Md5PassHash) || !String.IsNullOrEmpty(authentication.TpHashedPwd))
               {
                  if (!TechModuleProvider.GetInstalledModules().Any(mod => mod.IsTechnicalUserValid(authentication.TpUser, authentication.TpHashedPwd)))
                  {
                     // The user is invalidated before the fault is chosen, so every rejected hash
                     // leads to InvalidateUser.
                     UserServiceBl.InvalidateUser(connection, webServiceUser.Id);

                     // When the functions lack neededRight, a licence fault takes precedence over
                     // the logon fault. Otherwise an empty submitted hash gives PasswordRequired
                     // and any other hash gives InvalidLogon.
                     if (!moduleForceResult.Contains(neededRight))
                     {
                        fault = licenseFault ?? TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.TellaLinLicenseFault);
                        return null;
                     }

                     fault = string.IsNullOrEmpty(authentication.TpHashedPwd) ? TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.PasswordRequired) : TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.InvalidLogon);
                     return null;
                  }
               }
            }

            IUser identity;

            // An Identity that names another user asks to act as that user. It must resolve to a
            // user id, and unless the functions include "userProfiles@seeall" it must also be
            // covered by the logon user.
            if (!string.IsNullOrEmpty(authentication.Identity) && authentication.Identity != authentication.TpUser)
            {
               var identityId = UserServiceBl.EvaluateUserId(connection, authentication.Identity);

               if (identityId == Guid.Empty)
               {
                  fault = TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.IdentityFailure);
                  return null;
               }

               identity = UserServiceBl.LoadUser(connection, identityId);

               if (!moduleForceResult.Contains("userProfiles@seeall"))
               {
                  var cvSearchObject = new UserSearchStub() { CoverageUserId = webServiceUser.UserId, UserFiltering = UserFiltering.CoveredUsers, FilteredUserIds = new[] { identityId } };
                  if (UserServiceBl.SearchCoveredUsers(connection, cvSearchObject).Count(u => u.Id == identityId) == 0)
                  {
                     fault = TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.CoverageDenied);
                     return null;
                  };
               }
            }
            else
            {
               identity = webServiceUser;
            }

            // The final principal replaces the provisional one. The connection records the logon
            // user, not the identity, as CurrentUserId.
            TellaLinPrincipal tellaLinPrincipal = new TellaLinPrincipal(webServiceUser, authentication.CustomerToken, authentication.Origin, moduleForceResult, new TellaLinIdentity(identity));

            Thread.CurrentPrincipal = tellaLinPrincipal;
            connection.CurrentUserId = webServiceUser.Id;

            // This check runs after the principal is installed, so on failure the thread keeps the
            // new principal.
            if (!tellaLinPrincipal.IsInRole(neededRight))
            {
               fault = licenseFault ?? TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.TellaLinLicenseFault);
               return null;
            }

            // On success the fault holds the licence fault, if any, alongside the returned
            // connection.
            fault = licenseFault;
            return connection;
         }
         catch (NoLogonNameException ex)
         {
            // NoLogonNameException maps to the null-payload failure code. Every other exception
            // becomes GeneralError carrying the exception message.
            TechLogService.LogException(GetType(), ex);
            fault = TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.WebCallConnectionIsNull);
            return null;
         }
         catch (Exception ex)
         {
            TechLogService.LogException(GetType(), ex);
            fault = TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.GeneralError);
            fault.Message = ex.Message;
            return null;
         }
      }

      /// <summary>
      /// Decides whether user is licensed for one of applicationKeys and reports the key that
      /// matched. A null user gives false. The two rights values below, technical accounts and
      /// IT_SUPPORT_ID pass without any lookup and with an empty key.
      /// </summary>
      internal bool CheckLicense(ITellaLinConnection connection, IUser user, string[] applicationKeys,
                                 out TpLicenseFault licenseFault, out string applicationKey)
      {
         licenseFault = null;
         applicationKey = String.Empty;

         TechLogService.LogMethodInvocation(typeof(ITpAuthenticationService),
                                            "CheckLicense",
                                            connection?.DatabaseName,
                                            user?.LogonName,
                                            String.Join(", ", applicationKeys));

         if (user == null)
         {
            return false;
         }

         // Rights are compared as integers. ServerEnvironmentLicenseFault is the value Evaluate
         // assigns after a failed check, so a user carrying it passes here.
         if ((int)user.Rights == (int)UserRights.VisitorReaderRights ||
             (int)user.Rights == (int)UserRights.ServerEnvironmentLicenseFault)
         {
            return true;
         }

         if (user.UserAccountType == UserAccountType.TechnicalUser || user.Id == IT_SUPPORT_ID)
         {
            return true;
         }

         TellaLinException licenseException = null;
         List<Guid> users = new List<Guid> { user.Id };
         bool result = false;

         // The state starts as Technical, so a licence exception thrown before GetLicensingState
         // returns is recorded with that state.
         LicensingState licensingState = LicensingState.Technical;

         try
         {
            // The service built for these keys reports the state and the application key it
            // matched. applicationKey is set even when the state then fails.
            ILicensingService licensingService = LicensingServiceFunc(applicationKeys);
            string resultApplicationKey;
            int userExpirationDays;
            licensingState = licensingService.GetLicensingState(connection, user.Id, out userExpirationDays,out resultApplicationKey);

            applicationKey = resultApplicationKey;

            // Only the valid, trial and found states give true. Technical and unknown states give
            // false without a fault, and unknown ones are also logged.
            switch (licensingState)
            {
               case LicensingState.Unregistered:
               case LicensingState.Trial:
               // The states 031 LicensingServiceBase.GetLicensingState returns for a valid
               // licence or a running test period.
               case LicensingState.LicenseValid:
               case LicensingState.LicenseFound:
               case LicensingState.TestLicenseFound:
                  result = true;
                  break;
               // For a new user without automatic licensing, an AutomaticLicensingException
               // becomes the fault. With automatic licensing the user is registered, and this call
               // still returns false with no fault.
               case LicensingState.New:
                  var autoReg = ConfigurationProviderBl.LoadAutoRegistration(connection);
                  if (!autoReg.IsAutomaticLicensing)
                  {
                     throw new AutomaticLicensingException(user.SaveAsName);
                  }
                  licensingService.RegisterUsers(connection, users);
                  break;
               // Every expired state throws; the catch below turns the exception into a fault
               // carrying that state.
               case LicensingState.Expired:
               case LicensingState.TrialExpired:
               case LicensingState.TestLicenseExpired:
               case LicensingState.LicenseExpired:
                  throw new LicenseExpiredException();
               case LicensingState.Technical:
                  break;
               default:
                  TechLogService.LogUndefinedState(typeof(TpAuthenticationService), "CheckLicense", licensingState);
                  break;
            }
         }
         catch (LicenseExpiredException licEx)
         {
            // Only these four licence exceptions become faults and are logged as warnings. Any
            // other exception leaves this method.
            licenseException = licEx;
            TechLogService.LogWarning(GetType(), licEx.Message);
         }
         catch (NoUserLicenseLeftException noEx)
         {
            licenseException = noEx;
            TechLogService.LogWarning(GetType(), noEx.Message);
         }
         catch (ApplicationLicenseException appEx)
         {
            licenseException = appEx;
            TechLogService.LogWarning(GetType(), appEx.Message);
         }
         catch (AutomaticLicensingException autoEx)
         {
            licenseException = autoEx;
            TechLogService.LogWarning(GetType(), autoEx.Message);
         }
         if (licenseException != null)
         {
            // The fault pairs the caught exception with the last known state, and the result stays
            // false in these cases.
            licenseFault = new TpLicenseFault(licenseException, licensingState);
         }
         return result;
      }

      /// <summary>
      /// Finds the tenant connection string by customer token when one is set. Otherwise it uses
      /// the current request URL, which also yields a token.
      /// </summary>
      protected ITellaLinConnection GetDatabaseConnection(TpAuthentication authentication)
      {
         if (authentication == null)
         {
            throw new ArgumentNullException(nameof(authentication));
         }

         string customerToken = null;
         var connectionString =
            !String.IsNullOrWhiteSpace(authentication.CustomerToken) ?
                     MandantenConfigHandler.GetDbConnectionStringByCustomerToken(authentication.CustomerToken) :
                     MandantenConfigHandler.GetDbConnectionStringByUrl(ServiceOperationContext.RequestUri, out customerToken);

         // A token found through the URL is written back onto the payload, so later calls with the
         // same payload take the token path.
         if (customerToken != null)
         {
            authentication.CustomerToken = customerToken;
         }

         // An unknown tenant gives null rather than an exception; the callers in this class turn
         // it into MandantenNotFound.
         if (String.IsNullOrEmpty(connectionString))
         {
            return null;
         }

         return new TellaLinConnection(connectionString);
      }

      #endregion Methods
   }
}
