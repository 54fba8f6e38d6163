using System;

namespace TellaLin.Business.Client.Registry
{
	/// <summary>
	/// All settings classes share the per-user TellaLin\TellaLin.ini under the application data
	/// folder; pValueKey picks the section.
	/// </summary>
	public class RegistryBase : PrilaVia.Utils.Registry.RegistryBase
	{
		public RegistryBase(string pValueKey) : base(Environment.SpecialFolder.ApplicationData, @"TellaLin\TellaLin.ini", pValueKey, false)
		{
		}
	}
}
