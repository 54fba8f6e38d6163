using System;

namespace PrilaVia.Utils
{
	public static class EnvironmentHelper
	{
		/// <summary>
		/// The name the current user logged on to the system with.
		/// </summary>
		public static string LogonName => Environment.UserName;
	}
}
