using System;

namespace TellaLin.Dao.Users.Events
{
    /// <summary>
    /// Published when the cached data of a user of a customer (tenant) is out of date.
    /// </summary>
    public class RemoveUserFromCache
    {
        public RemoveUserFromCache(string customerToken, Guid userId)
        {
            CustomerToken = customerToken;
            UserId = userId;
        }

        public string CustomerToken { get; }

        public Guid UserId { get; }
    }
}
