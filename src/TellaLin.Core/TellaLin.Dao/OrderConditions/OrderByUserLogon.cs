using System;
using PrilaVia.Data.Queries;
using TellaLin.Dao.Users;

namespace TellaLin.Dao.OrderConditions
{
    /// <summary>
    /// Order by user view.
    /// </summary>
    [Serializable]
    public class OrderByUserLogon : OrderBy
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:TellaLin.Dao.OrderConditions.OrderByUserLogon"/> class.
        /// </summary>
        public OrderByUserLogon()
            : base(typeof(UserLogonView), "UserName,LogonName", Ordering.Ascending)
        {
        }
    }  // End of class OrderByUserLogon
}
