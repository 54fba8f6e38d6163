using System;
using PrilaVia.Data;
using PrilaVia.Data.Queries;

namespace TellaLin.Dao.Core
{
    /// <summary>
    /// Search values with a row window, carried to a storage that builds its own query from them; as criteria it
    /// adds no condition and no order.
    /// </summary>
    [Serializable]
    public class PagingContextStub : AuditEntityStub, IPagingContext, ISearchCriteria
    {
        public int FirstRow { get; set; }
        public int LastRow { get; set; } = int.MaxValue;
        public int RowCount { get; set; }
        public IScope Scope { set { } }
        public OrderBy OrderBy => null;
        public ICondition Condition => null;
    }
}
