using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace PrilaVia.Utils.Localization
{
	public interface IReadLocalization
	{
		string GetRegisteredString(object owner, string key);

		string GetRegisteredString(object owner, Enum key);

		string GetRegisteredString(object owner, string key, string defaultText);
	}

	/// <summary>
	/// The texts of one source. The section of an owner is the owner itself when it is a string, the
	/// Name of a control (else its type name), the name of a type, or the type name of any other object.
	/// A missing text gives the default text, else the key.
	/// </summary>
	public class ReadLocalization : IReadLocalization
	{
		private readonly Localization localization;
		private readonly string source;
		private readonly HashSet<Component> registered = new HashSet<Component>();
		private Dictionary<string, string> texts = new Dictionary<string, string>();

		internal ReadLocalization(Localization localization, string source)
		{
			this.localization = localization;
			this.source = source;
		}

		internal void Load()
		{
			var loaded = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			var file = localization.FileOf(source);
			var section = string.Empty;
			foreach (var line in file == null ? new string[0] : File.ReadAllLines(file))
			{
				var text = line.Trim();
				if (text.StartsWith("[") && text.EndsWith("]"))
					section = text.Substring(1, text.Length - 2);
				else if (text.Contains("="))
					loaded[section + "|" + text.Substring(0, text.IndexOf('=')).Trim()] = text.Substring(text.IndexOf('=') + 1).Trim().Replace("\\n", Environment.NewLine);
			}
			texts = loaded;
			lock (registered)
				foreach (var component in registered)
					Apply(component);
		}

		private static string SectionOf(object owner)
		{
			switch (owner)
			{
				case string section: return section;
				case Type type: return type.Name;
				case Control control when !string.IsNullOrEmpty(control.Name): return control.Name;
				default: return owner.GetType().Name;
			}
		}

		public string GetRegisteredString(object owner, string key) => GetRegisteredString(owner, key, key);

		/// <summary>
		/// An enum field marked with a ResourceKeyAttribute (Section, Key, DefaultText) is looked up there.
		/// </summary>
		public string GetRegisteredString(object owner, Enum key)
		{
			var attribute = key.GetType().GetField(key.ToString())?.GetCustomAttributes(false).FirstOrDefault(a => a.GetType().Name == "ResourceKeyAttribute");
			if (attribute == null)
				return GetRegisteredString(owner, key.ToString());
			string Value(string name) => (string)attribute.GetType().GetProperty(name).GetValue(attribute, null);
			return GetRegisteredString(Value("Section"), Value("Key"), Value("DefaultText"));
		}

		public string GetRegisteredString(object owner, string key, string defaultText) =>
			texts.TryGetValue(SectionOf(owner) + "|" + key, out var text) ? text : defaultText;

		/// <summary>
		/// Sets the Text of the component (key "Text") and of its child controls, tool strip items and
		/// list view columns (key: the names below the component joined by "_"); also after a culture change.
		/// </summary>
		public void Register(Component component)
		{
			lock (registered)
				registered.Add(component);
			Apply(component);
		}

		public void DeRegister(Component component)
		{
			lock (registered)
				registered.Remove(component);
		}

		private void Apply(Component component)
		{
			var section = SectionOf(component);
			if (component is Control control && texts.TryGetValue(section + "|Text", out var own))
				control.Text = own;
			Apply(section, string.Empty, component);
		}

		private void Apply(string section, string prefix, object parent)
		{
			IEnumerable<object> children =
				parent is ToolStrip strip ? strip.Items.Cast<object>() :
				parent is ToolStripDropDownItem item ? item.DropDownItems.Cast<object>() :
				parent is ListView list ? list.Columns.Cast<object>().Concat(list.Controls.Cast<object>()) :
				parent is Control control ? control.Controls.Cast<object>() : Enumerable.Empty<object>();
			foreach (var child in children)
			{
				var name = (child as Control)?.Name ?? (child as ToolStripItem)?.Name ?? (child as ColumnHeader)?.Name;
				if (string.IsNullOrEmpty(name))
					continue;
				if (texts.TryGetValue(section + "|" + prefix + name, out var text))
				{
					if (child is Control c) c.Text = text;
					else if (child is ToolStripItem t) t.Text = text;
					else if (child is ColumnHeader h) h.Text = text;
				}
				Apply(section, prefix + name + "_", child);
			}
		}
	}
}
