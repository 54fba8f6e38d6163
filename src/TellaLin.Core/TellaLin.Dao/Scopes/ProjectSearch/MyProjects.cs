using System;
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using TellaLin.Dao.Core;
using TellaLin.Dao.Projects;

namespace TellaLin.Dao.Scopes.ProjectSearch
{
    /// <summary>
    /// Scope for my projects
    /// </summary>
    [Serializable]
    public class MyProjects : IScope
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MyProjects"/> class.
        /// </summary>
        /// <param name="myId">My id.</param>
        public MyProjects(Guid myId)
        {
            MyId = myId;
        }

        /// <summary>
        /// Gets my id
        /// </summary>
        /// <value>
        /// My id.
        /// </value>
        public Guid MyId { get; }

        /// <summary>
        /// Gets the condition for this scope
        /// </summary>
        /// <value>
        /// The condition.
        /// </value>
        public ICondition Condition
        {
            // Matches ownership only, whatever the project's availability, so owned confidential
            // projects are included.
            get { return new AndCondition(typeof (Project), "ProjectOwnerId", MyId); }
        }
    }
}
