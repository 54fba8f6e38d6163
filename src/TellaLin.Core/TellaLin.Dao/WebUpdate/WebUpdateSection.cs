/*
 * Configuration section with three string settings, Release, Beta and Nightly, each stored under
 * the attribute of the same name and read back by casting the stored value.
 */
using System.Configuration;

namespace TellaLin.Dao.WebUpdate {
	/// <summary>
	/// Summary description for WebUpdateSection.
	/// </summary>
	public class WebUpdateSection: ConfigurationSection {

		/// <summary>
		/// Section name, kept as a constant for callers.
		/// </summary>
		public const string Section = "uipWebUpdate";

		#region Properties

		[ConfigurationProperty("Release")]
		public string Release {
			get { return (string) this["Release"]; }
			set { this["Release"] = value; }
		}

		[ConfigurationProperty("Beta")]
		public string Beta {
			get { return (string) this["Beta"]; }
			set { this["Beta"] = value; }
		}

		[ConfigurationProperty("Nightly")]
		public string Nightly {
			get { return (string) this["Nightly"]; }
			set { this["Nightly"] = value; }
		}
		#endregion

	}
}
