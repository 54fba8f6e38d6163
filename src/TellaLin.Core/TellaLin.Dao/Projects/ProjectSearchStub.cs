using System;
using TellaLin.Enums.Projects;

namespace TellaLin.Dao.Projects
{
    /// <summary>
    /// Search values built by a caller; searches like ProjectSearch.
    /// </summary>
    [Serializable]
    public class ProjectSearchStub : ProjectSearch
    {
        /// <summary>
        /// True: new and running projects (the default); false: the others; null: every life cycle.
        /// </summary>
        public bool? ActiveProjects
        {
            get => ProjectLifeCycle == Active ? true : ProjectLifeCycle == ProjectLifeCycle.All ? (bool?)null : false;
            set => ProjectLifeCycle = value == null ? ProjectLifeCycle.All : value.Value ? Active : ProjectLifeCycle.All & ~Active;
        }

        private const ProjectLifeCycle Active = ProjectLifeCycle.Running | ProjectLifeCycle.New;
    }
}
