/*
 * View models of the logon, password reset and change-password forms. The logon model picks the
 * user from a profile list when the form sends a display name or logon name. The reset model
 * reuses the logon fields unchanged.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web.Mvc;
using TellaLin.Enums.Configuration;
using TellaLin.Web.Infrastructure.Controller;

namespace TellaLin.Web.Infrastructure.Models
{
    /// <summary>
    /// Shared by the logon and reset forms; ServerLogonMethod decides whether the validators
    /// require the typed logon name or the picked profile name.
    /// </summary>
    public class LogonModel<TSessionStore> : BaseModel<TSessionStore> where TSessionStore : SessionStoreBase
    {
        public string ReturnUrl { get; set; }

        public LogonMethod ServerLogonMethod { get; set; }

        public string LogonName { get; set; }

        /// <summary>Display name of the profile picked from the list (volatile profiles).</summary>
        public string UserName { get; set; }

        [DataType(DataType.Password)]
        public string Password { get; set; }

        public bool RememberMe { get; set; }

        public List<SelectListItem> Users { get; set; } = new List<SelectListItem>();

        /// <summary>Takes the profile list; a picked user (value = logon name) sets the logon name.</summary>
        public void EnrichModel(List<SelectListItem> users)
        {
            Users = users;
            // Matches on display text or logon name, and the first item matching either wins; with
            // no match, both fields stay as the form sent them.
            var picked = users.FirstOrDefault(u => u.Text == UserName || u.Value == LogonName);
            if (picked != null)
            {
                // Marks the entry for the dropdown and overwrites both fields, so the name and the
                // logon name always belong to the same profile.
                picked.Selected = true;
                UserName = picked.Text;
                LogonName = picked.Value;
            }
        }
    }

    public class ResetModel<TSessionStore> : LogonModel<TSessionStore> where TSessionStore : SessionStoreBase
    {
    }

    public class ChangePasswordModel<TSessionStore> : BaseModel<TSessionStore> where TSessionStore : SessionStoreBase
    {
        [Required, DataType(DataType.Password)]
        public string OldPassword { get; set; }

        [Required, DataType(DataType.Password)]
        public string NewPassword { get; set; }

        /// <summary>
        /// Must equal NewPassword; a null confirmation with a non-null new password fails the
        /// comparison.
        /// </summary>
        [DataType(DataType.Password), System.ComponentModel.DataAnnotations.Compare(nameof(NewPassword))]
        public string ConfirmPassword { get; set; }
    }
}
