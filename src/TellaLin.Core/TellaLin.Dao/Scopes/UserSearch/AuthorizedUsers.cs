/*
 * Supplies a user search scope whose condition selects User records whose Rights compare to
 * UserRights.Authenticated through QueryOperator.EqualsLike.
 */
namespace TellaLin.Dao.Scopes.UserSearch
{
	using System;
	using PrilaVia.Data;
	using PrilaVia.Data.Queries;
	using TellaLin.Dao.Core;
	using TellaLin.Dao.Users;
	using TellaLin.Enums.Users;

	/// <summary>
	/// returns all authorized users
	/// </summary>
	[Serializable]
	public class AuthorizedUsers : IScope
	{
		public ICondition Condition
		{
			get
			{
				// Each read of Condition builds a new AndCondition, so callers never share or
				// mutate one instance.
				return new AndCondition(
					typeof(User), 
					"Rights", 
					QueryOperator.EqualsLike, 
					UserRights.Authenticated);
			}
		}
	}
}
