/*
 * Delegate that gets a category and key and may replace the value by ref.
 */
namespace PrilaVia.Utils.Registry
{
	public delegate void SetInjectRegistryValue(string category, string key, ref string value);
}
