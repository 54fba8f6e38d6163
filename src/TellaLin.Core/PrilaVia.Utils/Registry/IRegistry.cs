/*
 * Contract to get and set typed values by key, with a default and an optional mandant.
 */
namespace PrilaVia.Utils.Registry
{
	public interface IRegistry
	{
		T GetValue<T>(string key, T defaultValue, string mandant = null);

		void SetValue<T>(string key, T value, string mandant = null);
	}
}
