/*
 * XML-mapped settings for one control, read from an add element whose attributes fill the
 * properties below. The copy constructor builds one from any IControlElement, and RolesArray
 * derives a trimmed role list from the comma-separated Roles string.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
namespace CtrlState {
	/// <summary>
	/// Serializable control element
	/// </summary>
	[XmlType("add")]
	[Serializable]
	public class SerializableControlElement : IControlElement
	{
		private string key;
		/// <summary>
		/// DefaultValue only stops XmlSerializer from writing the attribute when it equals the
		/// default; a missing attribute leaves the string field null rather than empty.
		/// </summary>
		[XmlAttribute("key")]
		[DefaultValue("")]
		public string Key { 
			get { return key; }
			set { key = value; }
		}

		private TriState state;
		[XmlAttribute("state")]
		[DefaultValue(TriState.None)]
		public TriState State { 
			get { return state; }
			set { state = value; }
		}

		private string roles;
		[XmlAttribute("roles")]
		[DefaultValue("")]
		public string Roles { 
			get { return roles; }
			set { roles = value; }
		}

		[XmlIgnore()]
		public string [] RolesArray {
			get { 
				// Splits on commas and trims each part, so "a, b" gives "a" and "b"; an empty
				// Roles gives one empty entry, and Roles must not be null here.
				string [] result = Roles.Split(',');
				string [] trimmedResult = new string [result.Length];
				for (int i=0;i<result.Length;i++)
					trimmedResult[i] = result[i].Trim();
				return trimmedResult;
			}
		}

		private string checkMethod;
		[XmlAttribute("check")]
		[DefaultValue("")]
		public string CheckMethod { 
			get { return checkMethod; }
			set { checkMethod = value; }
		}

		private bool changeVisiblity;
		[XmlAttribute("changeVisibility")]
		[DefaultValue(false)]
		public bool ChangeVisiblity { 
			get { return changeVisiblity; }
			set { changeVisiblity = value; }
		}

		private string visibilityMethod;
		[XmlAttribute("visibility")]
		[DefaultValue("")]
		public string VisibilityMethod { 
			get { return visibilityMethod; }
			set { visibilityMethod = value; }
		}

		public SerializableControlElement() { }

		/// <summary>
		/// Copies each stored value; RolesArray is computed from Roles and needs no copy.
		/// </summary>
		public SerializableControlElement(IControlElement element) {
			key = element.Key;
			state = element.State;
			roles = element.Roles;
			checkMethod = element.CheckMethod;
			changeVisiblity = element.ChangeVisiblity;
			visibilityMethod = element.VisibilityMethod;
		}
	}
}
