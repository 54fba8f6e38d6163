using System;

namespace PrilaVia.Utils
{
	/// <summary>
	/// Guids as 32 hex digits without dashes or braces.
	/// </summary>
	public static class GuidHelper
	{
		public static string ConvertGuidToRawString(Guid guid) => guid.ToString("N");

		public static Guid ConvertStringToGuid(string raw) => Guid.ParseExact(raw, "N");
	}
}
