/*
 * Defines the permission sets for the user roles as string arrays of "area@function" entries.
 * Several sets build on each other with Concat: edit rights plus four make full rights, full
 * rights plus four make the human resource rights, those plus one make the combined set, and that
 * set plus a long list makes the admin rights. Static readonly fields initialize in text order, so
 * a set must be declared after the sets it concatenates; otherwise Concat receives null and type
 * initialization throws. Concat keeps duplicates, so a string added twice appears twice.
 */
using System.Linq;

namespace TellaLin.Enums.Core
{
    /// <summary>
    /// The permission strings ("area@function") each user role is granted, from the least to the most.
    /// </summary>
    public static class Permissions
    {
        /// <summary>
        /// Standalone set outside the chain, so adding a string here does not reach any higher
        /// role.
        /// </summary>
        public static readonly string[] ImportantViewRights =
        {
            "core@logon", "logging@access", "projects@access", "commonTasks@access", "timeEntries@access", "timeEntries@restrictedEdit",
            "timeAccounts@access"
        };

        public static readonly string[] ImportantEditRights =
        {
            "core@logon", "sync@access", "logging@access", "logging@manage", "logging@settings", "projects@access", "projects@upload",
            "commonTasks@access", "timeEntries@manage", "timeEntries@access", "timeEntries@restrictedEdit", "timeEntries@upload",
            "timeAccounts@access"
        };

        /// <summary>
        /// The 13 edit rights plus these 4 give 17 entries; the human resource set adds 4 more for
        /// 21, and the combined set adds 1 for 22.
        /// </summary>
        public static readonly string[] ImportantFullRights = ImportantEditRights.Concat(new[]
        {
            "projects@manage", "projects@download", "commonTasks@manage", "timeEntries@download"
        }).ToArray();

        public static readonly string[] ImportantHumanResourceRights = ImportantFullRights.Concat(new[]
        {
            "userProfiles@access", "userSensitive@access", "summary@access", "salaryExport@access"
        }).ToArray();

        public static readonly string[] ImportantHumanResourceAndProjectManagerRights = ImportantHumanResourceRights.Concat(new[]
        {
            "projectsMonetary@access"
        }).ToArray();

        /// <summary>
        /// Standalone as well; its dsgvo entries reach the admin set only because the admin list
        /// names them again.
        /// </summary>
        public static readonly string[] ImportantPrivacyOfficeRights = { "core@logon", "dsgvo@report", "dsgvo@access", "dsgvo@manage", "userProfiles@access" };

        /// <summary>
        /// Edit rights plus two, 15 entries; it skips the full and human resource sets declared in
        /// between.
        /// </summary>
        public static readonly string[] ImportantAssistantRights = ImportantEditRights.Concat(new[] { "userProfiles@access", "summary@access" }).ToArray();

        /// <summary>
        /// Extends the combined set, so a right added to any set in that chain also reaches the
        /// admin set.
        /// </summary>
        public static readonly string[] ImportantAdminRights = ImportantHumanResourceAndProjectManagerRights.Concat(new[]
        {
            "core@administrate", "core@switchIdentity", "userProfiles@manage", "userGroups@access", "userGroups@manage", "summary@manage",
            "salaryExport@manage", "publicHolidays@manage", "customers@access", "customers@manage", "licenses@manage", "documentStore@access",
            "documentStore@manage", "document@access", "document@upload", "projectsMonetary@manage", "timeEntryFilter@manage",
            "timeEntryFilter@managePublic",
            // the further functions the services and screens check
            "attendance@report", "auditTrail@access", "commonTasks@export", "commonTasks@import", "convertOvertimeAndLeave@manage",
            "coverPerson@manage", "customFields@access", "customFields@manage", "customers@import", "device@manage", "device@update",
            "devicelogs@access", "document@manage", "dsgvo@access", "dsgvo@manage", "lastUpdate@access", "legalhold@manage",
            "licenses@access", "mails@access", "monthend@access", "monthend@manage", "monthend@reset", "password@manage",
            "permissions@access", "permissions@manage", "projects@export", "projects@import", "projects@report", "projects@seeall",
            "projectsMonetary@export", "projectsMonetary@import", "publicHolidays@export", "salary@export", "summary@reportAnon",
            "timeAccounts@report", "timeEntries@accessApprover", "timeEntries@accessProjectApproval", "timeEntries@accessWorkTimesApproval",
            "timeEntries@adminWorkTimesApproval", "timeEntries@ignoreRestrictions", "timeEntries@import", "timeEntries@manageTimesApproval",
            "timeEntryFilter@access", "transponder@export", "transponder@import", "userProfiles@export", "userProfiles@import",
            "userProfiles@seeall", "userSensitive@export", "userSensitive@import", "userSensitive@manage", "withinOvertimelimit@manage",
            "workdayModels@access", "workdayModels@manage"
        }).ToArray();
    }
}
