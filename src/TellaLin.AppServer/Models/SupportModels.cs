/*
 * View models for the support access pages and the update settings page. SelectListItem lists feed
 * the drop-downs, and the matching Selected string holds the value of the chosen item.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using TellaLin.Web.Infrastructure;

namespace TellaLin.AppServer.Models
{
    /// <summary>A request for support access: who asks, why, for how long and which administrator is told.</summary>
    public class SupportModel : BaseModel
    {
        public string Error { get; set; }

        public string SelectedTimeSpan { get; set; }

        /// <summary>
        /// Starts empty, like UserList, so the view can render it before it is filled.
        /// </summary>
        public List<SelectListItem> TimeSpanList { get; set; } = new List<SelectListItem>();

        /// <summary>"id|logon name" of the administrator to tell.</summary>
        public string SelectedUser { get; set; }

        public List<SelectListItem> UserList { get; set; } = new List<SelectListItem>();

        public string RequestText { get; set; }

        public string Signature { get; set; }
    }

    public class SupportProtocolModel
    {
        /// <summary>
        /// Start and end are kept as text, ready for display.
        /// </summary>
        public string StartTime { get; set; }

        public string EndTime { get; set; }

        public string RequestText { get; set; }

        public string Signature { get; set; }
    }

    public class SupportResultModel
    {
        /// <summary>
        /// Carries a new password and the text of the time span back to the page.
        /// </summary>
        public string NewPassword { get; set; }

        public string TimeSpanText { get; set; }
    }

    public class SupportDeactivateModel : BaseModel
    {
    }

    public class UpdateSettingsModel : BaseModel
    {
        public string UpdateEmailAddress { get; set; }

        /// <summary>
        /// Unlike SupportModel's lists, the update settings lists are not initialized and stay null
        /// until set.
        /// </summary>
        public List<SelectListItem> ValidUpdateBehaviours { get; set; }

        public string SelectedUpdateBehaviour { get; set; }

        public List<SelectListItem> ValidClientDownloadUrls { get; set; }

        public string SelectedClientDownloadUrl { get; set; }

        /// <summary>
        /// The time is kept as text, as entered and shown.
        /// </summary>
        public string UpdateInstallationTime { get; set; }

        public List<SelectListItem> ValidDayOfWeeks { get; set; }

        public string SelectedDayOfWeek { get; set; }

        public List<SelectListItem> ValidWeekOfMonths { get; set; }

        public string SelectedWeekOfMonth { get; set; }

        public string UpdateBackupFolder { get; set; }
    }
}
