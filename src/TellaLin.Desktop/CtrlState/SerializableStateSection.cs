/*
 * XML-mapped named section of control settings that keeps a key-to-element dictionary alongside
 * the element array. The dictionary is rebuilt whenever ElementsList is assigned, which is how it
 * gets filled after deserialization and in the copy constructor.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace CtrlState {
	/// <summary>
	/// Serializable state section
	/// </summary>
	[XmlType("section")]
	[Serializable]
	public class SerializableStateSection : IStateSection
	{
		private string name;
		[XmlAttribute("name")]
		public string Name { 
			get { return name; }
			set { name = value; }
		}

		private SerializableControlElement[] elementsList;
		[XmlArray("Elements")]
		public SerializableControlElement[] ElementsList { 
			get { return elementsList; }
			set { 
				elementsList = value;
				// XmlSerializer assigns the finished array through this setter, so the lookup is
				// built here; a duplicate or null key makes Add throw, and a null array throws on
				// Length.
				elementHash = new Dictionary<string,SerializableControlElement>(elementsList.Length);
				foreach (SerializableControlElement element in elementsList)
					ElementHash.Add(element.Key, element);
			}
		}

		/// <summary>
		/// Stays null until ElementsList is set, for example when a section has no Elements array.
		/// </summary>
		private Dictionary<string,SerializableControlElement> elementHash;
		[XmlIgnore]
		public Dictionary<string,SerializableControlElement> ElementHash {
			get { return elementHash; }
		}

		#region Explicit IStateSection
		[XmlIgnore()]
		IControlElement[] IStateSection.ElementsArray {
			get { return elementsList; }
		}
		#endregion

		public SerializableStateSection() { }

		public SerializableStateSection(IStateSection section) {
			name = section.Name;
			SerializableControlElement [] elements = new SerializableControlElement[section.ElementsArray.Length];
			for (int i = 0; i < section.ElementsArray.Length; i++)
				elements[i] = new SerializableControlElement(section.ElementsArray[i]);
			ElementsList = elements;
		}

	}
}
