/*
 * Settable holder for IUserDelete with a user's id, logon details, rights, entry dates and a
 * nullable DeleteUntil. Unlike the other holders here it carries no Serializable attribute, and
 * SaveAsName is a plain settable string.
 */
using System;
using TellaLin.Enums.Users;

namespace TellaLin.Dao.Users
{
    public class UserDeleteStub : IUserDelete
    {
        public Guid Id { get; set; }
        public bool IsNew { get; set; }
        public string LogonName { get; set; }
        public string UserName { get; set; }
        public UserRights Rights { get; set; }
        public DateTime? FirstEntry { get; set; }
        public DateTime? LastEntry { get; set; }
        public string Email { get; set; }
        public string OAuth2Provider { get; set; }
        public string SaveAsName { get; set; }
        public DateTime? DeleteUntil { get; set; }
    }
}
