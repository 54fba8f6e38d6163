/*
 * Delegate that writes a value into a target object, both typed as object.
 */
namespace PrilaVia.Utils.Reflection
{
	public delegate void GenericSetter(object target, object value);
}
