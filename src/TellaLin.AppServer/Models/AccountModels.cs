/*
 * View models for the administrator's account pages and for the licence upgrade request. Their
 * checks come only from the data annotations.
 */
using System.ComponentModel.DataAnnotations;
using TellaLin.Web.Infrastructure;

namespace TellaLin.AppServer.Models
{
    /// <summary>The logon of the server administrator ("Administrator").</summary>
    public class LogonModel : BaseModel
    {
        /// <summary>
        /// Only a password is entered; the model carries no logon name.
        /// </summary>
        [Required, DataType(DataType.Password)]
        public string Password { get; set; }

        public bool RememberMe { get; set; }
    }

    public class RegisterModel : BaseModel
    {
        /// <summary>
        /// At least 6 characters. ConfirmPassword must equal Password for the model to be valid.
        /// </summary>
        [Required, DataType(DataType.Password), MinLength(6)]
        public string Password { get; set; }

        [DataType(DataType.Password), System.ComponentModel.DataAnnotations.Compare(nameof(Password))]
        public string ConfirmPassword { get; set; }
    }

    public class ChangePasswordModel : BaseModel
    {
        [Required, DataType(DataType.Password), MinLength(6)]
        public string NewPassword { get; set; }

        /// <summary>
        /// Compare fails unless ConfirmPassword equals NewPassword.
        /// </summary>
        [DataType(DataType.Password), System.ComponentModel.DataAnnotations.Compare(nameof(NewPassword))]
        public string ConfirmPassword { get; set; }
    }

    public class SecuritySettingsModel : BaseModel
    {
        /// <summary>
        /// Only the format is checked; the property is not Required.
        /// </summary>
        [EmailAddress]
        public string EmailOfApplicationServerAdmin { get; set; }

        public bool AllowLogonOnlyInLocalNetwork { get; set; }

        public bool SendEmailOnLogon { get; set; }
    }

    /// <summary>A request for an upgrade offer of the licences.</summary>
    public class RequestModel : BaseModel
    {
        /// <summary>
        /// Optional. Company, name and e-mail are required, and the e-mail must also have a valid
        /// format.
        /// </summary>
        public string CustomerRefNr { get; set; }

        [Required]
        public string Company { get; set; }

        [Required]
        public string FullName { get; set; }

        [Required, EmailAddress]
        public string Email { get; set; }

        public string Phone { get; set; }
    }
}
