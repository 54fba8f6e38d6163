/*
 * Keeps typed settings as text in an INI file, under a section taken from the mandant when one is
 * given and from the category otherwise. Reads use a per-file line cache shared by all instances
 * behind one static lock, and writes rewrite the whole file and then refresh that cache. With
 * inject set, the static handlers can replace each value read and each text before it is written.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;

namespace PrilaVia.Utils.Registry
{
	/// <summary>
	/// Settings kept in an INI file below a special folder ([category] sections of key=value lines). A
	/// mandant names its own section in place of the category. With inject set, the static handlers may
	/// replace what is read and written.
	/// </summary>
	public class RegistryBase : IRegistry
	{
		private static readonly object FileLock = new object();
		/// <summary>
		/// Keyed by full path, so instances on the same file share lines. Edits made to the file
		/// elsewhere stay unseen until ClearCache.
		/// </summary>
		private static readonly Dictionary<string, string[]> Cache = new Dictionary<string, string[]>();

		public static GetInjectRegistryValue GetInjectValue;
		public static SetInjectRegistryValue SetInjectValue;

		private readonly string category;
		private readonly bool inject;

		public RegistryBase(Environment.SpecialFolder folder, string fileName, string category, bool inject = false)
		{
			// Backslashes in fileName become the platform separator, so "Sub\\app.ini" still names
			// a subfolder where the separator is "/".
			FileName = Path.Combine(Environment.GetFolderPath(folder), fileName.Replace('\\', Path.DirectorySeparatorChar));
			this.category = category;
			this.inject = inject;
		}

		public string FileName { get; }

		public string AppDataPath => FileName;

		/// <summary>
		/// Drops the lines kept from the file; the next read loads it again.
		/// </summary>
		public void ClearCache()
		{
			lock (FileLock)
				Cache.Remove(FileName);
		}

		public T GetValue<T>(string key) => GetValue(key, default(T));

		/// <summary>
		/// A missing or empty entry, or one that does not convert to T, gives defaultValue.
		/// </summary>
		public T GetValue<T>(string key, T defaultValue, string mandant = null)
		{
			var section = mandant ?? category;
			var value = Read(section, key);
			if (inject && GetInjectValue != null)
				value = GetInjectValue(section, key, value);
			if (string.IsNullOrEmpty(value))
				return defaultValue;
			try
			{
				// Invariant parsing matches the invariant text SetValue writes, so a double such
				// as 1.5 reads back the same under any culture.
				return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(value);
			}
			catch (Exception)
			{
				return defaultValue;
			}
		}

		public void SetValue<T>(string key, T value, string mandant = null)
		{
			var section = mandant ?? category;
			var text = Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
			if (inject && SetInjectValue != null)
				SetInjectValue(section, key, ref text);
			Write(section, key, text);
		}

		protected string GetString(string key) => GetValue(key, string.Empty);

		protected string GetString(string key, string defaultValue) => GetValue(key, defaultValue);

		protected int GetInteger(string key, int defaultValue) => GetValue(key, defaultValue);

		protected long GetLong(string key, long defaultValue) => GetValue(key, defaultValue);

		protected bool GetBoolean(string key, bool defaultValue = false) => GetValue(key, defaultValue);

		protected void SetString(string key, string value) => SetValue(key, value);

		protected void SetInteger(string key, int value) => SetValue(key, value);

		protected void SetLong(string key, long value) => SetValue(key, value);

		protected void SetBoolean(string key, bool value) => SetValue(key, value);

		private static bool IsSection(string line, string section) => line.Trim().Equals("[" + section + "]", StringComparison.OrdinalIgnoreCase);

		private static bool IsKey(string line, string key) => line.Contains("=") && line.Substring(0, line.IndexOf('=')).Trim().Equals(key, StringComparison.OrdinalIgnoreCase);

		private string Read(string section, string key)
		{
			lock (FileLock)
			{
				// A missing file is not cached, so each read checks the disk again until the file
				// exists.
				if (!Cache.TryGetValue(FileName, out var lines) && File.Exists(FileName))
					Cache[FileName] = lines = File.ReadAllLines(FileName);
				if (lines == null)
					return null;
				// Only the first matching section is searched, up to the next line starting with
				// "[", and the first key matching case-insensitively wins. For example, "[Main]"
				// followed by "Port = 80" gives "80" for key "port".
				var line = lines.SkipWhile(l => !IsSection(l, section)).Skip(1)
					.TakeWhile(l => !l.TrimStart().StartsWith("[")).FirstOrDefault(l => IsKey(l, key));
				return line?.Substring(line.IndexOf('=') + 1).Trim();
			}
		}

		private void Write(string section, string key, string value)
		{
			lock (FileLock)
			{
				var lines = File.Exists(FileName) ? File.ReadAllLines(FileName).ToList() : new List<string>();
				var start = lines.FindIndex(l => IsSection(l, section));
				if (start < 0)
				{
					lines.Add("[" + section + "]");
					start = lines.Count - 1;
				}
				var end = lines.FindIndex(start + 1, l => l.TrimStart().StartsWith("["));
				if (end < 0)
					end = lines.Count;
				// The search covers only this section's lines. A new key goes just before the next
				// header, and a new section is appended at the end of the file.
				var at = lines.FindIndex(start + 1, end - start - 1, l => IsKey(l, key));
				if (at >= 0)
					lines[at] = key + "=" + value;
				else
					lines.Insert(end, key + "=" + value);
				Directory.CreateDirectory(Path.GetDirectoryName(FileName));
				File.WriteAllLines(FileName, lines);
				// Storing the written lines means the next read needs no disk access.
				Cache[FileName] = lines.ToArray();
			}
		}
	}
}
