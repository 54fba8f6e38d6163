using System;

namespace TellaLin.Dao.Users
{
    /// <summary>
    /// Search values built by a caller; searches like UserSearch. Its callers page nothing, so it starts at
    /// row 0, as MailingService's unpaged UserSearch does (the user storages skip FirstRow rows).
    /// </summary>
    [Serializable]
    public class UserSearchStub : UserSearch
    {
        public UserSearchStub()
        {
            FirstRow = 0;
        }
    }
}
