/*
 * Exposes one queryable set per mapped type, covering users, projects, time entries, custom
 * fields, documents, audit, licensing and public holiday rules, all served by a single
 * ObjectMapper. The mapper comes from one of two places: the ITellaLinConnection constructor
 * builds it at once, while the DatabaseConnection constructor only stores the connection, and the
 * Mapper property builds the mapper from it on first use. Every set property reads Mapper afresh,
 * so the first set a caller touches is what creates a lazily built mapper. Dispose releases the
 * mapper and clears the field, after which the next Mapper read would build a new one from
 * Connection.
 */
namespace TellaLin.Business.DatabaseHelper
{
    using PrilaVia.Data;
    using System.Linq;
    using PrilaVia.Data.Linq;
    using PrilaVia.Data.Util;
    using PrilaVia.Model.PublicHolidays;
    using TellaLin.Business.DataAccess;
    using TellaLin.Common.DataAccess;
    using TellaLin.Dao.AuditTrail;
    using TellaLin.Dao.Customers;
    using TellaLin.Dao.CustomFields;
    using TellaLin.Dao.Documents;
    using TellaLin.Dao.Licensing;
    using TellaLin.Dao.MobileSync;
    using TellaLin.Dao.Projects;
    using TellaLin.Dao.Settings;
    using TellaLin.Dao.TimeEntries;
    using TellaLin.Dao.Users;
    using TellaLin.Module.Infrastructure.DatabaseProvider;
    using Task = TellaLin.Dao.Projects.Task;
    using Summary = TellaLin.Dao.Users.Summary;
    using User = TellaLin.Dao.Users.User;
    using CoreUser = TellaLin.Common.DataAccess.User;
    using UserGroup = TellaLin.Dao.Groups.UserGroup;
    using UserGroupMember = TellaLin.Dao.Groups.UserGroupMember;
    using TellaLin.Dao.Reporting;
    using TellaLin.Dao.Admin;

    /// <summary>
    /// The set properties hold no state of their own; mapper and Connection are the only state, and
    /// both are shared by every query a caller builds from one instance.
    /// </summary>
    public class LinqProvider : TellaLinDataAccessBase, System.IDisposable
    {
        /// <summary>
        /// Null until a constructor or the first Mapper read fills it, and null again after
        /// Dispose; Dispose(bool) tests this field, not the Mapper property, so disposing never
        /// creates a mapper only to release it.
        /// </summary>
        protected ObjectMapper mapper;

        /// <summary>
        /// Builds the mapper through CreateMapper straight away, so Mapper returns it without the
        /// lazy path; Connection is not assigned here and stays null.
        /// </summary>
        public LinqProvider(ITellaLinConnection connection)
        {
            mapper = CreateMapper(connection);
        }

        /// <summary>
        /// CoreUser is the alias for the User type from Common.DataAccess, so this set and Users
        /// below query two different types that share a simple name.
        /// </summary>
        public IQueryable<CoreUser> CoreUsers => Mapper.Query<CoreUser>();
        public IQueryable<FolderSize> FolderSizes => Mapper.Query<FolderSize>();
        public IQueryable<UserCoverage> UserCoverages => Mapper.Query<UserCoverage>();
        public IQueryable<FlatWeekWorkModel> FlatWeekWorkModels => Mapper.Query<FlatWeekWorkModel>();

        /// <summary>
        /// Leaves both mapper and Connection unset; a derived class can assign Connection through
        /// the protected setter before Mapper is first read.
        /// </summary>
        public LinqProvider()
        {
        }
        /// <summary>
        /// Stores the connection only, so no mapper exists until the first Mapper read;
        /// constructing a provider this way does no mapper work.
        /// </summary>
        public LinqProvider(DatabaseConnection connection) : this()
        {
            Connection = connection;
        }

        /// <summary>
        /// The null-coalescing assignment builds the mapper once and reuses it; with the
        /// DatabaseConnection constructor, reading Users and then Projects creates the mapper on
        /// the Users read, and the Projects read gets that same instance. Being virtual, a subclass
        /// can supply a mapper by other means.
        /// </summary>
        public virtual ObjectMapper Mapper => mapper ?? (mapper = OBM.CreateMapper(Connection));

        #region disposable implementation
        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~LinqProvider()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from running Dispose(false) after this explicit dispose.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The flag is not consulted, so a call from the finalizer releases the mapper just as an
        /// explicit Dispose does; the null check makes a second call return at once.
        /// </summary>
        protected virtual void Dispose(bool b)
        {
            if (mapper == null) return;
            mapper.Dispose();
            // Clearing the field lets the null check end later calls, and it means a Mapper read
            // after disposal rebuilds a mapper from Connection instead of returning the released
            // one.
            mapper = null;
        }
        #endregion

        /// <summary>
        /// Set by the DatabaseConnection constructor or by a subclass; the lazy Mapper path passes
        /// this value to OBM.CreateMapper.
        /// </summary>
        public DatabaseConnection Connection { get; protected set; }

        #region public holidays

        /// <summary>
        /// Each holiday rule type gets its own set; like every set here, the property calls
        /// Mapper.Query on each read, so callers get a new query object every time.
        /// </summary>
        public IQueryable<Ascension> Ascensions => Mapper.Query<Ascension>();
        public IQueryable<AshWednesday> AshWednesdaies => Mapper.Query<AshWednesday>();
        public IQueryable<CorpusChristi> CorpusChristis => Mapper.Query<CorpusChristi>();
        public IQueryable<Country> Countries => Mapper.Query<Country>();
        /// <summary>
        /// Link sets pass a name because LinkBridge&lt;Country, District&gt; alone does not say
        /// where the pairs are stored; the named relation here joins countries to their districts.
        /// </summary>
        public IQueryable<LinkBridge<Country, District>> CountryDistricts => Mapper.Query<LinkBridge<Country, District>>("PH_COUNTRY_DISTRICTS");
        public IQueryable<District> Districts => Mapper.Query<District>();
        public IQueryable<EasterDay> EasterDaies => Mapper.Query<EasterDay>();
        public IQueryable<EasterMonday> EasterMondaies => Mapper.Query<EasterMonday>();
        public IQueryable<FixHoliday> FixHolidaies => Mapper.Query<FixHoliday>();
        public IQueryable<GoodFriday> GoodFridaies => Mapper.Query<GoodFriday>();
        public IQueryable<NumberedWeekday> NumberedWeekdaies => Mapper.Query<NumberedWeekday>();
        public IQueryable<Pentecost> Pentecosts => Mapper.Query<Pentecost>();
        public IQueryable<ShroveTuesday> ShroveTuesdaies => Mapper.Query<ShroveTuesday>();
        public IQueryable<WeekdayAfterDate> WeekdayAfterDates => Mapper.Query<WeekdayAfterDate>();
        public IQueryable<WeekdayAfterHoliday> WeekdayAfterHolidaies => Mapper.Query<WeekdayAfterHoliday>();

        #endregion

        public IQueryable<AppVersion> AppVersions => Mapper.Query<AppVersion>();
        /// <summary>
        /// User resolves to the Dao.Users type, not the CoreUser type queried by CoreUsers.
        /// </summary>
        public IQueryable<User> Users => Mapper.Query<User>();
        /// <summary>
        /// Named link between users and work models, read through the same generic bridge type as
        /// the other links.
        /// </summary>
        public IQueryable<LinkBridge<User, WorkModel>> UserWorkModels => Mapper.Query<LinkBridge<User, WorkModel>>("TP_ANWENDER_WORKMODELLIST");
        public IQueryable<UserPicture> UserPictures => Mapper.Query<UserPicture>();
        public IQueryable<Project> Projects => Mapper.Query<Project>();
        public IQueryable<TimeEntry> TimeEntries => Mapper.Query<TimeEntry>();
        /// <summary>
        /// Summary is the Dao.Users type, chosen by alias to avoid clashing with other types of
        /// that name.
        /// </summary>
        public IQueryable<Summary> Summaries => Mapper.Query<Summary>();
        public IQueryable<Workday> Workdaies => Mapper.Query<Workday>();
        public IQueryable<WorkModel> WorkModels => Mapper.Query<WorkModel>();
        /// <summary>
        /// Task is aliased to the Dao.Projects type, so this set holds project tasks and not
        /// System.Threading.Tasks.Task.
        /// </summary>
        public IQueryable<Task> Tasks => Mapper.Query<Task>();
        public IQueryable<NorneRexSettings> NorneRexSettings => Mapper.Query<NorneRexSettings>();
        public IQueryable<ActiveTimeEntry> ActiveTimeEntries => Mapper.Query<ActiveTimeEntry>();
        public IQueryable<ChangeRequestTimeEntry> ChangeRequestTimeEntries => Mapper.Query<ChangeRequestTimeEntry>();
        public IQueryable<TipSetting> TipSettings => Mapper.Query<TipSetting>();
        public IQueryable<TimeEntryFilter> TimeEntryFilters => Mapper.Query<TimeEntryFilter>();
        /// <summary>
        /// TimeEntryFilter has four links, to projects, tasks, users and customers; each uses its
        /// own name, so swapping a name would make a set return another relation's pairs.
        /// </summary>
        public IQueryable<LinkBridge<TimeEntryFilter, Project>> TimeEntryFilterFilteredProjects => Mapper.Query<LinkBridge<TimeEntryFilter, Project>>("TP_ENTRYFILTER_PROJECTS");
        public IQueryable<LinkBridge<TimeEntryFilter, Task>> TimeEntryFilterFilteredTasks => Mapper.Query<LinkBridge<TimeEntryFilter, Task>>("TP_ENTRYFILTER_TASKS");
        public IQueryable<LinkBridge<TimeEntryFilter, User>> TimeEntryFilterFilteredUsers => Mapper.Query<LinkBridge<TimeEntryFilter, User>>("TP_ENTRYFILTER_USERS");
        public IQueryable<LinkBridge<TimeEntryFilter, Customer>> TimeEntryFilterFilteredCustomers => Mapper.Query<LinkBridge<TimeEntryFilter, Customer>>("TP_ENTRYFILTER_CUSTOMERS");
        public IQueryable<ApplicationLicense> ApplicationLicenses => Mapper.Query<ApplicationLicense>();
        public IQueryable<UserLicense> UserLicenses => Mapper.Query<UserLicense>();
        public IQueryable<ProjectUserRelation> ProjectUserRelations => Mapper.Query<ProjectUserRelation>();
        public IQueryable<Customer> Customers => Mapper.Query<Customer>();
        public IQueryable<UserGroup> UserGroups => Mapper.Query<UserGroup>();
        public IQueryable<UserGroupMember> UserGroupMembers => Mapper.Query<UserGroupMember>();
        public IQueryable<YearlySummary> YearlySummaries => Mapper.Query<YearlySummary>();
        public IQueryable<YearlySummaryStatics> YearlySummaryStatics => Mapper.Query<YearlySummaryStatics>();
        public IQueryable<TpSetting> TpSettings => Mapper.Query<TpSetting>();
        public IQueryable<TpExtension> TpExtensions => Mapper.Query<TpExtension>();
        public IQueryable<ConnectedDevice> ConnectedDevices => Mapper.Query<ConnectedDevice>();
        public IQueryable<Approver> Approvers => Mapper.Query<Approver>();
        public IQueryable<CoverPerson> CoverPersons => Mapper.Query<CoverPerson>();
        public IQueryable<CustomField> CustomFields => Mapper.Query<CustomField>();
        /// <summary>
        /// One custom field type per owning entity; the document sets from DocumentTypes onward
        /// follow the same split per owner.
        /// </summary>
        public IQueryable<ActiveTimeEntryCustomField> ActiveTimeEntryCustomFields => Mapper.Query<ActiveTimeEntryCustomField>();
        public IQueryable<ChangeRequestTimeEntryCustomField> ChangeRequestTimeEntryCustomFields => Mapper.Query<ChangeRequestTimeEntryCustomField>();
        public IQueryable<CustomerCustomField> CustomerCustomFields => Mapper.Query<CustomerCustomField>();
        public IQueryable<EmployeeCustomField> EmployeeCustomFields => Mapper.Query<EmployeeCustomField>();
        public IQueryable<ProjectCustomField> ProjectCustomFields => Mapper.Query<ProjectCustomField>();
        public IQueryable<TaskCustomField> TaskCustomFields => Mapper.Query<TaskCustomField>();
        public IQueryable<TimeEntryCustomField> TimeEntryCustomFields => Mapper.Query<TimeEntryCustomField>();
        public IQueryable<UserGroupCustomField> UserGroupCustomFields => Mapper.Query<UserGroupCustomField>();
        public IQueryable<SummaryCustomField> SummaryCustomFields => Mapper.Query<SummaryCustomField>();
        public IQueryable<JoinId> JoinIds => Mapper.Query<JoinId>();
        public IQueryable<DocumentType> DocumentTypes => Mapper.Query<DocumentType>();
        public IQueryable<DocumentContent> DocumentContents => Mapper.Query<DocumentContent>();
        public IQueryable<Folder> Folders => Mapper.Query<Folder>();
        public IQueryable<ActiveTimeEntryDocument> ActiveTimeEntryDocuments => Mapper.Query<ActiveTimeEntryDocument>();
        public IQueryable<CustomerDocument> CustomerDocuments => Mapper.Query<CustomerDocument>();
        public IQueryable<EmployeeDocument> EmployeeDocuments => Mapper.Query<EmployeeDocument>();
        public IQueryable<ProjectDocument> ProjectDocuments => Mapper.Query<ProjectDocument>();
        public IQueryable<TaskDocument> TaskDocuments => Mapper.Query<TaskDocument>();
        public IQueryable<TimeEntryDocument> TimeEntryDocuments => Mapper.Query<TimeEntryDocument>();
        public IQueryable<UserGroupDocument> UserGroupDocuments => Mapper.Query<UserGroupDocument>();
        public IQueryable<SummaryDocument> SummaryDocuments => Mapper.Query<SummaryDocument>();
        public IQueryable<SalaryExportHistory> SalaryExportHistories => Mapper.Query<SalaryExportHistory>();
        public IQueryable<SalaryExport> SalaryExports => Mapper.Query<SalaryExport>();
        public IQueryable<ItSupport> ItSupports => Mapper.Query<ItSupport>();
        public IQueryable<AuditData> AuditDatas => Mapper.Query<AuditData>();
        public IQueryable<AuditObject> AuditObjects => Mapper.Query<AuditObject>();
        /// <summary>
        /// The view, history, audit and lock sets are read exactly like the entity sets, through
        /// Mapper.Query with no name, so adding a set for a new mapped type needs only one more
        /// property of this form.
        /// </summary>
        public IQueryable<ProjectUsersView> ProjectUsersViews => Mapper.Query<ProjectUsersView>();
        public IQueryable<ProjectHoursSplitByUsersView> ProjectHoursSplitByUsersViews => Mapper.Query<ProjectHoursSplitByUsersView>();
        public IQueryable<ProjectHoursView> ProjectHoursViews => Mapper.Query<ProjectHoursView>();
        public IQueryable<SummaryLock> SummaryLocks => Mapper.Query<SummaryLock>();
        public IQueryable<UserLogonView> UserLogonViews => Mapper.Query<UserLogonView>();



    }
}
