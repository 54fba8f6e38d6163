/*
 * Localized exception that fills {0} with the given logon name. A null name leaves the placeholder
 * empty.
 */
using System.Security.Permissions;
using TellaLin.Interfaces.Exceptions;

namespace TellaLin.Interfaces.UserService
{
    public class UserAlreadyExistsException : LocalizedException
    {
        private const string MESSAGE = "The user with the logon name {0} does already exsits.";

        public UserAlreadyExistsException(string @logonName)
            : base(typeof(UserAlreadyExistsException), MESSAGE, @logonName) { }
    }
}
