/*
 * Contract for search criteria: a settable scope, plus read-only ordering and condition.
 */
using PrilaVia.Data;
using PrilaVia.Data.Queries;

namespace TellaLin.Dao.Core
{
	public interface ISearchCriteria
	{
		#region Methods

		IScope Scope { set; }
		OrderBy OrderBy { get; }
		ICondition Condition { get; }

		#endregion
	}
}
