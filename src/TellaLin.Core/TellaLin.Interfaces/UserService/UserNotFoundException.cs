/*
 * Localized exception that puts the logon name that was searched for into placeholder {0} of its
 * message.
 */
using System.Security.Permissions;
using TellaLin.Interfaces.Exceptions;

namespace TellaLin.Interfaces.UserService
{
    public class UserNotFoundException : LocalizedException
    {
        private const string MESSAGE = "The user with the logon name {0} could not be found.";

        public UserNotFoundException(string logonName)
            : base(typeof(UserNotFoundException), MESSAGE, logonName)
        { }
    }
}
