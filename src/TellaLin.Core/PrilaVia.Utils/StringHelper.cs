using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace PrilaVia.Utils
{
	/// <summary>
	/// String helpers; also usable as extension methods.
	/// </summary>
	public static class StringHelper
	{
		private static readonly Regex MultiLanguageText = new Regex(@"\{((?:\{[A-Za-z-]+:[^{}]*\})+)\}");
		private static readonly Regex LanguagePart = new Regex(@"\{([A-Za-z-]+):([^{}]*)\}");

		/// <summary>
		/// Replaces each {{de:text}{en:text}} block by the text of the current UI language, else English, else the first.
		/// </summary>
		public static string Translate(this string text) => Translate(text, Thread.CurrentThread.CurrentUICulture);

		/// <param name="cultureName">e.g. "de-DE"; empty: the current UI language</param>
		public static string Translate(this string text, string cultureName) =>
			Translate(text, string.IsNullOrEmpty(cultureName) ? Thread.CurrentThread.CurrentUICulture : new CultureInfo(cultureName));

		public static string Translate(this string text, CultureInfo culture)
		{
			if (text == null)
				return null;

			return MultiLanguageText.Replace(text, block =>
			{
				var parts = LanguagePart.Matches(block.Groups[1].Value).Cast<Match>().ToList();
				var part = parts.FirstOrDefault(p => p.Groups[1].Value.Equals(culture.TwoLetterISOLanguageName, StringComparison.OrdinalIgnoreCase))
				           ?? parts.FirstOrDefault(p => p.Groups[1].Value.Equals("en", StringComparison.OrdinalIgnoreCase))
				           ?? parts[0];
				return part.Groups[2].Value;
			});
		}

		/// <summary>
		/// The text cut to at most length characters.
		/// </summary>
		public static string Limit(this string text, int length) => text != null && text.Length > length ? text.Substring(0, length) : text;

		/// <summary>
		/// Breaks the text into lines of at most width characters, at spaces where possible; lines are joined by Environment.NewLine.
		/// </summary>
		public static string WordWrap(string text, int width)
		{
			if (string.IsNullOrEmpty(text))
				return text;

			var result = new StringBuilder();
			foreach (var paragraph in text.Replace("\r\n", "\n").Split('\n'))
			{
				var line = paragraph;
				do
				{
					var cut = line.Length;
					if (cut > width)
					{
						cut = line.LastIndexOf(' ', width);
						if (cut <= 0)
							cut = width;
					}
					if (result.Length > 0)
						result.Append(Environment.NewLine);
					result.Append(line.Substring(0, cut).TrimEnd());
					line = line.Substring(cut).TrimStart();
				}
				while (line.Length > 0);
			}
			return result.ToString();
		}

		/// <summary>
		/// The text without the given ending, if it ends with it.
		/// </summary>
		public static string RemoveSuffix(this string text, string suffix) =>
			text != null && text.EndsWith(suffix) ? text.Substring(0, text.Length - suffix.Length) : text;
	}
}
