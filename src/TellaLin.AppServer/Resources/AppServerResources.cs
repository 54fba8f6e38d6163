/*
 * Holds the fixed English texts of the application server's pages and mails, one static class per
 * area: administrator account, tenant database, support access, API, requests and update settings.
 * Each text is a get-only property that returns a constant string. Texts containing {0} or {1} are
 * composite format strings, so the caller must supply that many arguments. The texts ending in
 * Body are HTML fragments meant for mail bodies.
 */
namespace TellaLin.AppServer.Resources
{
    /// <summary>Texts of the administrator's account pages and mails.</summary>
    public static class Account
    {
        public static string AccountLocked => "TellaLin application server: administrator account locked";
        /// <summary>
        /// One format argument fills both the link target and its visible text, so the caller
        /// passes the unlock address only once.
        /// </summary>
        public static string AccountLockedBody => "<p>The administrator account of the TellaLin application server was locked after too many failed logons.</p><p>Open <a href=\"{0}\">{0}</a> to unlock it.</p>";
        public static string AdminSuccessfullyLoggedOn => "TellaLin application server: administrator logged on";
        /// <summary>
        /// Takes two format arguments in order, {0} then {1}; formatting with fewer arguments
        /// throws a FormatException.
        /// </summary>
        public static string AdminSuccessfullyLoggedOnBody => "<p>The administrator logged on to the TellaLin application server {0} from {1}.</p>";
        public static string PasswordCouldNotBeChanged => "The password could not be changed.";
        public static string PasswordDoesNotMatch => "The password is wrong.";
    }

    /// <summary>Texts of the tenant database pages.</summary>
    public static class Database
    {
        public static string ConnectionStatusFailed => "Failed";
        public static string ConnectionStatusOk => "OK";
        /// <summary>
        /// Needs one format argument, the tenant named in the question.
        /// </summary>
        public static string DeleteMessage => "Delete the configuration of the tenant {0}?";
        public static string ErrMsgApplicationUrlInvalid => "Please enter an absolute http or https address.";
        public static string ErrMsgDatabaseRequired => "Please enter the database.";
        /// <summary>
        /// {0} is the address that clashes with another tenant's configuration.
        /// </summary>
        public static string ErrMsgDuplicateToken => "The address {0} is already configured for another tenant.";
        public static string ErrMsgSqlServerRequired => "Please enter the database server.";
        public static string ErrMsgTokenRequired => "Please enter the customer token.";
        public static string ErrorMsgCustomerTokenIsNull => "No customer token was given.";
        public static string NoConnection => "No database connection is configured for this tenant.";
        public static string UpdateAlreadyRunning => "An update is already running.";
        public static string UpdateBackupFailed => "The backup failed; the database was not updated.";
        /// <summary>
        /// Two format arguments: the database first, then the backup target.
        /// </summary>
        public static string UpdateDoBackup => "Backing up the database {0} to {1} ...";
        public static string UpdateFailed => "The update failed.";
        public static string UpdateFinished => "The update has finished.";
        public static string UpdateNotNeeded => "The database is up to date.";
        public static string UpdatePreRequisites => "The prerequisites of the update are not met.";
    }

    /// <summary>Texts of the support access pages and mail.</summary>
    public static class Support
    {
        public static string DeactivateAccess => "End the support access";
        public static string ErrMsgReasonRequired => "Please give the reason.";
        public static string ErrMsgSignatureRequired => "Please sign the request.";
        public static string ErrMsgUserRequired => "Please select the administrator to inform.";
        public static string Estimated => "estimated";
        /// <summary>
        /// Both texts take the count as {0}; Hours covers singular and plural in one text, so no
        /// choice by count is needed.
        /// </summary>
        public static string Hours => "{0} hour(s)";
        public static string Minutes => "{0} minutes";
        public static string ProhibitAccess => "If you did not agree to this access:";
        public static string SupportAccess => "TellaLin support access";
        /// <summary>
        /// {0} names whom the access was opened for.
        /// </summary>
        public static string SupportAccessBody => "<p>Support access to your TellaLin data was opened for {0}.</p>";
        public static string SupportReason => "Reason:";
    }

    /// <summary>
    /// Returned to API callers when the request address matches no configured tenant.
    /// </summary>
    public static class Api
    {
        public static string MissingConfiguration => "No tenant is configured for this address.";
    }

    /// <summary>
    /// Text for an upgrade request that finds no tenant to upgrade.
    /// </summary>
    public static class Requests
    {
        public static string NoCustomerForUpgradeException => "No tenant can be upgraded.";
    }

    /// <summary>
    /// Labels of the update behaviour and schedule choices; each name is the option group, then an
    /// underscore, then the option.
    /// </summary>
    public static class UpdateSettings
    {
        public static string UpdateBehaviour_Download => "Download updates and inform";
        public static string UpdateBehaviour_Inform => "Inform about updates";
        public static string UpdateBehaviour_Install => "Download and install updates and inform";
        public static string UpdateDay_Every => "Every day";
        public static string UpdateWeek_Every => "Every week";
        public static string UpdateWeek_First => "First week";
        public static string UpdateWeek_Fourth => "Fourth week";
        public static string UpdateWeek_Second => "Second week";
        public static string UpdateWeek_Thrid => "Third week";
    }
}
