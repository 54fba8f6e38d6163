using System;

namespace TellaLin.Dao.Projects
{
    /// <summary>
    /// Search values built by a caller; searches like ProjectSearch.
    /// </summary>
    [Serializable]
    public class ProjectSearchStub : ProjectSearch
    {
    }
}
