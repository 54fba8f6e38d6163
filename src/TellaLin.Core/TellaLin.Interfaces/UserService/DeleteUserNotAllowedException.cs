/*
 * Localized exception with a fixed text. It takes no user, so the message does not say which user
 * was refused.
 */
using System.Security.Permissions;
using TellaLin.Interfaces.Exceptions;

namespace TellaLin.Interfaces.UserService
{
    public class DeleteUserNotAllowedException : LocalizedException
    {
        private const string MESSAGE = "The user can't be deleted, because there have been time entries assigned.";

        public DeleteUserNotAllowedException()
            : base(typeof(DeleteUserNotAllowedException), MESSAGE) { }
    }
}
