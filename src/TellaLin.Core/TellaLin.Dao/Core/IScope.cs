/*
 * Supplies a data-layer condition; SearchCriteria exposes it as its Condition.
 */
using PrilaVia.Data;

namespace TellaLin.Dao.Core
{
    public interface IScope
    {
        ICondition Condition { get; }
    }
}
