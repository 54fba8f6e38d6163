using System;

namespace TellaLin.Dao.Users
{
    /// <summary>
    /// Search values built by a caller; searches like SummarySearch.
    /// </summary>
    [Serializable]
    public class SummarySearchStub : SummarySearch
    {
    }
}
