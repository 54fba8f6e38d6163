/*
 * Formats an ARGB integer as a "#rrggbb" string and reports this assembly's version number.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

namespace TellaLin.Utils
{
	public class ReportHelper
	{
		public static string ToKnownColor(int color)
		{
			string colorName = Color.FromArgb(color).Name;
			// An eight-character Name holds alpha plus RGB, so the alpha pair is cut; otherwise
			// the low 24 bits are padded to six hex digits.
			string prefix = colorName.Length == 8 ? colorName.Substring(2) : (color & 0xFFFFFF).ToString("x6");
			return "#" + prefix;
		}

		public static String GetAssemblyVersion()
		{
		    // retrieve the version number
		    return typeof(ReportHelper).Assembly.GetName().Version.ToString(); 
		}
	}
}
