using System;

namespace TellaLin.Dao.Core
{
    public static class ProjectDefaults
    {
        /// <summary>
        /// Stands for "no project" in a project filter: no stored project has this id.
        /// </summary>
        public static readonly Guid DEFAULT_PROJECT_ID = Guid.Empty;
    }
}
