using System;

namespace TellaLin.Dao.Users
{
    /// <summary>
    /// Search values built by a caller; searches like UserSearch.
    /// </summary>
    [Serializable]
    public class UserSearchStub : UserSearch
    {
    }
}
