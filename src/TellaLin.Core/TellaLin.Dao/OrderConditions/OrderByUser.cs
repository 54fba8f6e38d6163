using System;
using PrilaVia.Data.Queries;
using TellaLin.Dao.Users;

namespace TellaLin.Dao.OrderConditions
{
    /// <summary>
    /// Order by user.
    /// </summary>
    [Serializable]
    public class OrderByUser : OrderBy
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TellaLin.Dao.OrderConditions.OrderByUser"/> class.
        /// </summary>
        public OrderByUser()
            : base(typeof(User), "UserName,LogonName", Ordering.Ascending)
        {
        }
    }  // End of class OrderByUser
}
