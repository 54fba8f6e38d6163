using System;
using PrilaVia.Data.Queries;
using TellaLin.Dao.Projects;

namespace TellaLin.Dao.OrderConditions
{
    /// <summary>
    /// Order by Project.
    /// </summary>
    [Serializable]
    public class OrderByProject : OrderBy
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:TellaLin.Dao.OrderConditions.OrderByProject"/> class.
        /// </summary>
        public OrderByProject()
            : base(typeof(Project), "ProjectName", Ordering.Ascending)
        {
        }
    }  // End of class OrderByProject
}
