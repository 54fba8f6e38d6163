/*
 * XML root mapped from uipConfig that holds the state sections and a name-keyed dictionary of
 * them. Assigning StateSectionsList rebuilds the dictionary, both during deserialization and in
 * the copy constructor, which converts each section through SerializableStateSection's own copy
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace CtrlState {
	/// <summary>
	/// Serializable UIP configuration section
	/// </summary>
	[XmlType("uipConfig")]
	[Serializable]
	public class SerializableUIPConfigSection :  IUIPConfigSection {
		
		private SerializableStateSection[] stateSectionsList;
		[XmlArray("StateSections")]
		public SerializableStateSection[] StateSectionsList { 
			get { return stateSectionsList; }
			set { 
				stateSectionsList = value;
				// A duplicate or null section name makes Add throw; names are matched exactly,
				// including case.
				stateHash = new Dictionary<string,SerializableStateSection>(stateSectionsList.Length);
				foreach (SerializableStateSection section in stateSectionsList)
					StateHash.Add(section.Name, section);
			}
		}

		/// <summary>
		/// Null when the default constructor is used and no list is ever assigned.
		/// </summary>
		private Dictionary<string,SerializableStateSection> stateHash;
		[XmlIgnore]
		public Dictionary<string,SerializableStateSection> StateHash {
			get { return stateHash; }
		}

		#region Explicit IUIPConfigSection

		[XmlIgnore()]
		IStateSection[] IUIPConfigSection.StateSectionsArray {
			get { return stateSectionsList; }
		}
		#endregion

		public SerializableUIPConfigSection() { }

		public SerializableUIPConfigSection(IUIPConfigSection section) {
			SerializableStateSection [] stateSections = new SerializableStateSection[section.StateSectionsArray.Length];
			for (int i = 0; i < section.StateSectionsArray.Length; i++)
				stateSections[i] = new SerializableStateSection(section.StateSectionsArray[i]);
			StateSectionsList = stateSections;
		}

	}
}
