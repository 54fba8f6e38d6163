/*
 * Delegate that takes a category, a key and the original value, and returns a string.
 */
namespace PrilaVia.Utils.Registry
{
	public delegate string GetInjectRegistryValue(string category, string key, string originalValue); 
}
