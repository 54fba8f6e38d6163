using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace PrilaVia.Utils.Localization
{
	/// <summary>
	/// Hands out one reader per text source. Texts live in BaseDirectoryReader as INI files named
	/// source.culture.ini (e.g. TpClientComponents.de-DE.ini), else source.language.ini (TpClientComponents.de.ini),
	/// else source.ini; a section per owner, key=text lines.
	/// </summary>
	public class Localization
	{
		private readonly Dictionary<string, ReadLocalization> readers = new Dictionary<string, ReadLocalization>();
		private CultureInfo culture = CultureInfo.CurrentUICulture;

		public static Localization Singleton { get; } = new Localization();

		public static string BaseDirectoryReader { get; set; } = "locale";

		/// <summary>
		/// Setting another culture reloads the texts and re-applies them to registered components.
		/// </summary>
		public CultureInfo Culture
		{
			get => culture;
			set
			{
				culture = value;
				lock (readers)
					foreach (var reader in readers.Values)
						reader.Load();
			}
		}

		public ReadLocalization GetReader(string source)
		{
			lock (readers)
			{
				if (!readers.TryGetValue(source, out var reader))
				{
					readers[source] = reader = new ReadLocalization(this, source);
					reader.Load();
				}
				return reader;
			}
		}

		internal string FileOf(string source)
		{
			var directory = BaseDirectoryReader.Replace('\\', Path.DirectorySeparatorChar);
			foreach (var name in new[] { source + "." + Culture.Name, source + "." + Culture.TwoLetterISOLanguageName, source })
			{
				var file = Path.Combine(directory, name + ".ini");
				if (File.Exists(file))
					return file;
			}
			return null;
		}
	}
}
