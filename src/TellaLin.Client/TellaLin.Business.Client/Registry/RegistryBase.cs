using System;

namespace TellaLin.Business.Client.Registry
{
	/// <summary>
	/// All settings classes share the per-user TellaLin\TellaLin.ini under the application data
	/// folder; pValueKey picks the section.
	/// </summary>
	public class RegistryBase : PrilaVia.Utils.Registry.RegistryBase, IRegistry
	{
		public RegistryBase(string pValueKey) : base(Environment.SpecialFolder.ApplicationData, @"TellaLin\TellaLin.ini", pValueKey, false)
		{
		}

		T IRegistry.GetValue<T>(string key, T defaultValue) => GetValue(key, defaultValue);

		void IRegistry.SetValue<T>(string key, T value) => SetValue(key, value);

		protected int GetInteger(string key, int defaultValue, string mandant) => GetValue(key, defaultValue, mandant);

		protected void SetInteger(string key, int value, string mandant) => SetValue(key, value, mandant);
	}
}
