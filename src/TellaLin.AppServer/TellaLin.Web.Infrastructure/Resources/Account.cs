/*
 * Holds the fixed English texts of the web modules' logon, password reset and password change
 * pages and the reset mail. Texts with placeholders are composite format strings that need the
 * matching number of arguments.
 */
namespace TellaLin.Web.Infrastructure.Resources
{
    /// <summary>
    /// Texts of the account pages and mails of the web modules.
    /// </summary>
    public static class Account
    {
        public static string AuthenticationFailed => "The authentication failed.";
        public static string LogonNameRequired => "Please enter your logon name.";
        public static string MandantNotFound => "No tenant is configured for this address.";
        public static string PasswordCouldNotBeChanged => "The password could not be changed.";
        /// <summary>
        /// The same text serves a wrong logon name and a wrong password alike.
        /// </summary>
        public static string PasswordDoesNotMatch => "The logon name or the password is wrong.";
        public static string PasswordRequired => "Please enter your password.";
        /// <summary>
        /// Three format arguments: {0} is the greeting name, {1} is the link, used as both target
        /// and text, and {2} is where the request came from.
        /// </summary>
        public static string PasswordResetRequestBody => "<p>Hello {0},</p><p>a new password was requested for your profile. Open <a href=\"{1}\">{1}</a> to receive it by mail.</p><p>The request came from {2}.</p>";
        public static string PasswordResetRequestSubject => "Password reset request";
        public static string PasswordResetted => "Your password has been reset.";
        public static string PleaseUseTheNewPassword => "Please log on with the new password:";
        public static string UserHasNoEmail => "No e-mail address is stored for this profile.";
        public static string UserNameRequired => "Please select your profile.";
        public static string UserNotFound => "The profile was not found.";
    }
}
