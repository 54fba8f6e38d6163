using System;

namespace TellaLin.Dao.Users
{
    /// <summary>
    /// A user profile offered for deletion, with the date up to which its data is deleted.
    /// </summary>
    public interface IUserDelete : IUserLogonView
    {
        DateTime? DeleteUntil { get; set; }
    }
}
