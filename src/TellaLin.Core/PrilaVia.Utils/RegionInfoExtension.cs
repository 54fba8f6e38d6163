using System;
using System.Globalization;

namespace PrilaVia.Utils
{
	public static class RegionInfoExtension
	{
		/// <summary>
		/// The region of a two-letter ISO country code ("DE"); null for an unknown code.
		/// </summary>
		public static RegionInfo GetRegionInfoByTwoLetterIso(string twoLetterIso)
		{
			try
			{
				return new RegionInfo(twoLetterIso);
			}
			catch (ArgumentException)
			{
				return null;
			}
		}
	}
}
