/*
 * Delegate type for callbacks that receive a single value object.
 */
using PrilaVia.Data;

namespace TellaLin.Dao.Core
{
	public delegate void DataBoundDelegate(IValueObject entity);
}
