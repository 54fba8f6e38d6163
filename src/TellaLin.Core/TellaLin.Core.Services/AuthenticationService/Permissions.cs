/*
 * Defines the permission names that TellaLinPrincipal.IsInRole checks, the dependencies between
 * them, and the fixed permission sets TpAuthenticationService grants for each UserRights level.
 */
using System.Collections.Generic;

namespace TellaLin.Core.Services.AuthenticationService
{
    /// <summary>
    /// Each name is an area@action string. In PermissionDependencies a key needs every permission
    /// in its array; for example CAN_DOWNLOAD_TIMEENTRIES needs CAN_MANAGE_TIMEENTRIES,
    /// CAN_MANAGE_PROJECTS, CAN_MANAGE_TASKS and CAN_ACCESS_SYNC. Entries list direct dependencies
    /// only, so CAN_MANAGE_LOGGING needs CAN_ACCESS_LOGGING, which in turn needs CAN_ACCESS_TASKS
    /// and CAN_ACCESS_PROJECTS.
    /// </summary>
    public class Permissions
    {
        /// <summary>
        /// The user is allowed to impersonate other users.
        /// </summary>
        public const string CAN_SWITCH_IDENTITY = "core@switchIdentity";

        /// <summary>
        /// The user is allowed to create a session and to access the empty TellaLin main window.
        /// </summary>
        public const string CAN_LOGON = "core@logon";


        #region Synchronizing Right

        /// <summary>
        /// The user is allowed to use the TellaLin synchronization.
        /// </summary>
        public const string CAN_ACCESS_SYNC = "sync@access";

        #endregion

        #region Logging Rights

        /// <summary>
        /// The user is allowed to access all Logging related controls.
        /// </summary>
        public const string CAN_ACCESS_LOGGING = "logging@access";

        /// <summary>
        /// The user is allowed to start and stop a <see cref="TellaLin.Dao.Logging.ILog"/>.
        /// </summary>
        public const string CAN_MANAGE_LOGGING = "logging@manage";

        /// <summary>
        /// The user is allowed to change the Logger Settings.
        /// </summary>
        public const string CAN_CHANGE_LOGGING = "logging@settings";

        #endregion

        #region Project Rights

        /// <summary>
        /// The user is allowed to access all Project related controls.
        /// </summary>
        public const string CAN_ACCESS_PROJECTS = "projects@access";

        /// <summary>
        /// The user is allowed to manage <see cref="TellaLin.Dao.Projects.IProject"/>s and is used for the Project Management tool.
        /// </summary>
        public const string CAN_MANAGE_PROJECTS = "projects@manage";

        /// <summary>
        /// The user is allowed to upload <see cref="TellaLin.Dao.Projects.IProject"/>s and their dependencies.
        /// </summary>
        public const string CAN_UPLOAD_PROJECTS = "projects@upload";

        /// <summary>
        /// The user is allowed to download <see cref="TellaLin.Dao.Projects.IProject"/>s and their dependencies.
        /// </summary>
        public const string CAN_DOWNLOAD_PROJECTS = "projects@download";

        #endregion

        #region CommonTask Rights

        /// <summary>
        /// The user is allowed to access all CommonTask related controls.
        /// !!ATTENTION!! Only the general CommonTask right holds the right to manage CommonTasks.
        /// </summary>
        public const string CAN_ACCESS_TASKS = "commonTasks@access";

        /// <summary>
        /// The user is allowed to manage <see cref="TellaLin.Dao.CommonTasks.ICommonTask"/>s and is used for the <see cref="TellaLin.Dao.Projects.IProject"/> Management tool.
        /// </summary>
        public const string CAN_MANAGE_TASKS = "commonTasks@manage";

        #endregion

        #region TimeEntry Rights

        /// <summary>
        /// The user is allowed to look at his <see cref="TellaLin.Dao.TimeEntries.ITimeEntry"/>s and access all related controls.
        /// </summary>
        public const string CAN_ACCESS_TIMEENTRIES = "timeEntries@access";

        /// <summary>
        /// The user is allowed to manage his <see cref="TellaLin.Dao.TimeEntries.ITimeEntry"/>s and is used for the direct <see cref="TellaLin.Dao.Projects.IProject"/> Accounting tool.
        /// </summary>
        public const string CAN_MANAGE_TIMEENTRIES = "timeEntries@manage";

        /// <summary>
        /// The user is allowed to edit other people <see cref="TellaLin.Dao.TimeEntries.ITimeEntry"/>s but needs to accept his changes.
        /// </summary>
        public const string CAN_RESTRICTEDEDIT_TIMEENTRIES = "timeEntries@restrictedEdit";

        /// <summary>
        /// The user is allowed to upload his <see cref="TellaLin.Dao.TimeEntries.ITimeEntry"/>s.
        /// </summary>
        public const string CAN_UPLOAD_TIMEENTRIES = "timeEntries@upload";

        /// <summary>
        /// The user is allowed to download <see cref="TellaLin.Dao.TimeEntries.ITimeEntry"/>s.
        /// </summary>
        public const string CAN_DOWNLOAD_TIMEENTRIES = "timeEntries@download";

        #endregion

        /// <summary>
        /// The permission dependency table. The key represents the needing permission and the value array contains all permissions
        /// on which the key depends.
        /// </summary>
        internal readonly Dictionary<string, string[]> PermissionDependencies = new Dictionary<string, string[]>
                                                    {
                                                        {CAN_ACCESS_LOGGING, new[] {CAN_ACCESS_TASKS, CAN_ACCESS_PROJECTS}},
                                                        {CAN_MANAGE_LOGGING, new[] {CAN_ACCESS_LOGGING}},
                                                        {CAN_CHANGE_LOGGING, new[] {CAN_ACCESS_LOGGING}},
                                                        {CAN_MANAGE_TASKS, new[] {CAN_ACCESS_TASKS}},
                                                        {CAN_MANAGE_PROJECTS, new[] {CAN_ACCESS_PROJECTS}},
                                                        {CAN_DOWNLOAD_PROJECTS, new[] {CAN_MANAGE_PROJECTS, CAN_MANAGE_TASKS, CAN_ACCESS_SYNC}},
                                                        {CAN_UPLOAD_PROJECTS, new[] {CAN_ACCESS_PROJECTS, CAN_ACCESS_SYNC}},
                                                        {CAN_MANAGE_TIMEENTRIES, new[] {CAN_ACCESS_TIMEENTRIES}},
                                                        {CAN_RESTRICTEDEDIT_TIMEENTRIES, new[] {CAN_ACCESS_TIMEENTRIES}},
                                                        {CAN_DOWNLOAD_TIMEENTRIES, new[] {CAN_MANAGE_TIMEENTRIES, CAN_MANAGE_PROJECTS, CAN_MANAGE_TASKS, CAN_ACCESS_SYNC}},
                                                        {CAN_UPLOAD_TIMEENTRIES, new[] {CAN_ACCESS_TIMEENTRIES, CAN_ACCESS_SYNC}},
                                                    };

        /// <summary>
        /// Returned for UserRights.Admin. It equals ImportantFullRights plus CAN_SWITCH_IDENTITY,
        /// which lets Evaluate accept a differing Identity and makes GetCoveredUserProfiles return
        /// all users.
        /// </summary>
        internal static readonly string[] ImportantAdminRights =
        {
            CAN_LOGON,
            CAN_SWITCH_IDENTITY,
            CAN_ACCESS_SYNC,
            CAN_ACCESS_LOGGING,
            CAN_MANAGE_LOGGING,
            CAN_CHANGE_LOGGING,
            CAN_ACCESS_PROJECTS,
            CAN_MANAGE_PROJECTS,
            CAN_UPLOAD_PROJECTS,
            CAN_DOWNLOAD_PROJECTS,
            CAN_MANAGE_TASKS,
            CAN_ACCESS_TASKS,
            CAN_ACCESS_TIMEENTRIES,
            CAN_MANAGE_TIMEENTRIES,
            CAN_UPLOAD_TIMEENTRIES,
            CAN_DOWNLOAD_TIMEENTRIES,
        };

        /// <summary>
        /// Returned for UserRights.Full: every permission except CAN_SWITCH_IDENTITY and
        /// CAN_RESTRICTEDEDIT_TIMEENTRIES. Each entry's dependencies are also in the set; for
        /// example CAN_DOWNLOAD_PROJECTS comes with CAN_MANAGE_PROJECTS, CAN_MANAGE_TASKS and
        /// CAN_ACCESS_SYNC.
        /// </summary>
        internal static readonly string[] ImportantFullRights =
        {
            CAN_LOGON,
            CAN_ACCESS_SYNC,
            CAN_ACCESS_LOGGING,
            CAN_MANAGE_LOGGING,
            CAN_CHANGE_LOGGING,
            CAN_ACCESS_PROJECTS,
            CAN_MANAGE_PROJECTS,
            CAN_UPLOAD_PROJECTS,
            CAN_DOWNLOAD_PROJECTS,
            CAN_MANAGE_TASKS,
            CAN_ACCESS_TASKS,
            CAN_MANAGE_TIMEENTRIES,
            CAN_ACCESS_TIMEENTRIES,
            CAN_UPLOAD_TIMEENTRIES,
            CAN_DOWNLOAD_TIMEENTRIES,
        };

        /// <summary>
        /// Returned for UserRights.Edit. Compared with ImportantFullRights it lacks
        /// CAN_MANAGE_PROJECTS, CAN_MANAGE_TASKS, CAN_DOWNLOAD_PROJECTS and
        /// CAN_DOWNLOAD_TIMEENTRIES, so no download permission remains. The upload permissions stay
        /// because they depend only on access and sync permissions, which are present.
        /// </summary>
        internal static readonly string[] ImportantEditRights =
        {
            CAN_LOGON,
            CAN_ACCESS_SYNC,
            CAN_ACCESS_LOGGING,
            CAN_MANAGE_LOGGING,
            CAN_CHANGE_LOGGING,
            CAN_ACCESS_PROJECTS,
            CAN_UPLOAD_PROJECTS,
            CAN_ACCESS_TASKS,
            CAN_MANAGE_TIMEENTRIES,
            CAN_ACCESS_TIMEENTRIES,
            CAN_UPLOAD_TIMEENTRIES,
        };

        /// <summary>
        /// Returned for UserRights.View, which Evaluate also assigns to users who fail the license
        /// check. It holds CAN_LOGON, the four access permissions and
        /// CAN_RESTRICTEDEDIT_TIMEENTRIES, which no higher set contains. CAN_ACCESS_SYNC is absent,
        /// so no upload or download permission has its dependencies met.
        /// </summary>
        internal static readonly string[] ImportantViewRights =
        {
            CAN_LOGON,
            CAN_ACCESS_LOGGING,
            CAN_ACCESS_PROJECTS,
            CAN_ACCESS_TASKS,
            CAN_ACCESS_TIMEENTRIES,
            CAN_RESTRICTEDEDIT_TIMEENTRIES,
        };
    }
}
