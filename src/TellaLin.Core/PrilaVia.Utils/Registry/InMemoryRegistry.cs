using System.Collections.Generic;

namespace PrilaVia.Utils.Registry
{
	/// <summary>
	/// Settings held only for the running process, per mandant.
	/// </summary>
	public class InMemoryRegistry : IRegistry
	{
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public T GetValue<T>(string key, T defaultValue, string mandant = null)
		{
			return values.TryGetValue(mandant + "/" + key, out var value) ? (T)value : defaultValue;
		}

		public void SetValue<T>(string key, T value, string mandant = null)
		{
			values[mandant + "/" + key] = value;
		}
	}
}
