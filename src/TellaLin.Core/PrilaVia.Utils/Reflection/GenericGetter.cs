/*
 * Delegate that reads a value from a target object, both typed as object.
 */
namespace PrilaVia.Utils.Reflection
{ 
	public delegate object GenericGetter(object target);
}
