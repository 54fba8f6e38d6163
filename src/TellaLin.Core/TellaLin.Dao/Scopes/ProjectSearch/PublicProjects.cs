using System;
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using TellaLin.Dao.Core;
using TellaLin.Dao.Projects;
using TellaLin.Enums.Projects;

namespace TellaLin.Dao.Scopes.ProjectSearch
{
    /// <summary>
    /// Scope for public projects
    /// </summary>
    [Serializable]
    public class PublicProjects : IScope
    {
        /// <summary>
        /// Gets the condition.
        /// </summary>
        /// <value>
        /// The condition.
        /// </value>
        public ICondition Condition
        {
            // No user filter is applied; every public project matches for everyone.
            get { return new AndCondition(typeof (Project), "ProjectAvailability", ProjectAvailability.Public); }
        }
    }
}
