using System.Configuration;
using System.Collections.Generic;
using System;

namespace CtrlState
{
	/// <summary>
	/// Any reference to this type is a compile error. The rules are read through
	/// SerializableUIPConfigSection instead.
	/// </summary>
	[Obsolete("Use the SerializableUIPConfigSection", true)]
	public class UIPConfigSection : ConfigurationSection, IUIPConfigSection {

		/// <summary>
		/// As the default collection, section entries sit directly inside this element without a
		/// wrapper.
		/// </summary>
		[ConfigurationProperty("StateSections", IsDefaultCollection = true)]
		public StateSectionCollection StateSections {
			get { return (StateSectionCollection)this["StateSections"]; }
			set { this["StateSections"] = value; }
		}

		public IStateSection[] StateSectionsArray {
			get { 
				List<IStateSection> list = new List<IStateSection>();
				// The configuration collection is copied into an array for the interface.
				foreach (StateSection section in StateSections)
					list.Add(section);
				return list.ToArray(); 
			}
		}
	}

	/// <summary>
	/// Collection of StateSections.
	/// </summary>
	public class StateSectionCollection : ConfigurationElementCollection {

		#region ConfigurationElementCollection Implementation
		/// <summary>
		/// Method that creates a new ConfigurationElement.
		/// </summary>
		/// <returns></returns>
		protected override ConfigurationElement CreateNewElement() {
			return new StateSection();
		}
		/// <summary>
		/// Method that gets element key of a configuration element.
		/// </summary>
		/// <param name="element"></param>
		/// <returns></returns>
		protected override object GetElementKey(ConfigurationElement element) {
			StateSection section = element as StateSection;
			if (section != null)
				return section.Name;
			// CreateNewElement only produces StateSection, so other element types end up here.
			throw new NotImplementedException();
		}
		#endregion

		#region Publique Properties
		/// <summary>
		/// Indexer that returns the configuration element that matches the specified
		/// key.
		/// </summary>
		public StateSection this[string index] { 
			// Returns null for an unknown name.
			get { return BaseGet(index) as StateSection; }
		}
		#endregion

	}

	/// <summary>
	/// Stat section.
	/// </summary>
	public class StateSection : ConfigurationElement, IStateSection {
		#region Publique Properties
		/// <summary>
		/// Holds the name of the state section used in config to
		/// resolve the states from.
		/// </summary>
		[ConfigurationProperty("name", DefaultValue = "", IsRequired = true, IsKey = true)]
		public string Name {
			get { return (string)this["name"]; }
			set { this["name"] = value; }
		}

		/// <summary>
		/// Holds an array of ControllElements.
		/// </summary> 
		public IControlElement[] ElementsArray {
			get {
				List<IControlElement> list = new List<IControlElement>();
				foreach (ControlElement element in Elements)
					list.Add(element);
				return list.ToArray();
			}
		}

		/// <summary>
		/// Holds a collection of ControllElements.
		/// </summary>
		[ConfigurationProperty("Elements", IsDefaultCollection = true)]
		public ControlElementCollection Elements {
			get { return this["Elements"] as ControlElementCollection; }
			set { this["Elements"] = value; }
		}
		#endregion
	}

	/// <summary>
	/// Collection of ControlElements.
	/// </summary>
	public class ControlElementCollection : ConfigurationElementCollection {

		#region ConfigurationElementCollection Implementation
		/// <summary>
		/// Method that creates a new ConfigurationElement.
		/// </summary>
		/// <returns></returns>
		protected override ConfigurationElement CreateNewElement() {
			return new ControlElement();
		}
		/// <summary>
		/// Method that gets element key of a configuration element.
		/// </summary>
		/// <param name="element"></param>
		/// <returns></returns>
		protected override object GetElementKey(ConfigurationElement element) {
			ControlElement section = element as ControlElement;
			if (section != null)
				return section.Key;
			// CreateNewElement only produces ControlElement, so other element types end up here.
			throw new NotImplementedException();
		}
		#endregion

		#region Publique Properties
		/// <summary>
		/// Indexer that returns the configuration element that matches the specified
		/// key.
		/// </summary>
		public ControlElement this[string index] {
			// Returns null for an unknown key.
			get { return BaseGet(index) as ControlElement; }
		}
		#endregion
	}

	/// <summary>
	/// Configurationelement holding the properties hwo to
	/// state configure a control. This class holds properties for key, state
	/// roles check method for state control and change visibility (in order
	/// to hide controls).
	/// </summary>
	public class ControlElement : ConfigurationElement, IControlElement {
		/// <summary>
		/// Holds the key (in most cases the name of the control).
		/// </summary>
		#region Publique Properties
		[ConfigurationProperty("key", DefaultValue="", IsRequired=true, IsKey=true)]
		public string Key { 
			get { return this["key"] as string; }
			set { this["key"] = value; }
		}

		/// <summary>
		/// None means no fixed state, leaving the decision to roles and methods.
		/// </summary>
		[ConfigurationProperty("state", DefaultValue = TriState.None, IsRequired=false, IsKey = false)]
		public TriState State { 
			get { return (TriState)this["state"]; }
			set { this["state"] = value; }
		}

		[ConfigurationProperty("roles", DefaultValue = "", IsRequired=false, IsKey = false)]
		public string Roles {
			get { return this["roles"] as string; }
			set { this["roles"] = value; }
		}

		public string [] RolesArray {
			get { 
				// Same splitting as the serializable element. Roles defaults to "", which gives
				// one empty entry.
				string [] result = Roles.Split(',');
				string [] trimmedResult = new string [result.Length];
				for (int i=0;i<result.Length;i++)
					trimmedResult[i] = result[i].Trim();
				return trimmedResult;
			}
		}

		[ConfigurationProperty("check", DefaultValue = "", IsRequired = false, IsKey = false)]
		public string CheckMethod {
			get { return this["check"] as string; }
			set { this["check"] = value; }
		}

		[ConfigurationProperty("changeVisibility", DefaultValue = "false", IsRequired=false, IsKey = false)]
		public bool ChangeVisiblity { 
			get { return (bool) this["changeVisibility"]; }
			set { this["changeVisibility"] = value; }
		}

		[ConfigurationProperty("visibility", DefaultValue = "", IsRequired=false, IsKey = false)]
		public string VisibilityMethod {
			get { return this["visibility"] as string; }
			set { this["visibility"] = value; }
		}
		#endregion

	}

}
