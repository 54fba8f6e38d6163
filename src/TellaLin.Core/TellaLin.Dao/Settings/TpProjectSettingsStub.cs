/*
 * A serializable plain holder that implements the project settings interface by keeping the flag
 * in one backing field.
 */
namespace TellaLin.Dao.Settings {
	[System.Serializable]
	public class TpProjectSettingsStub: TellaLin.Dao.Core.EntityStub, ITpProjectSettings {
		/// <summary>
		/// Defaults to false until the setter is called.
		/// </summary>
		private bool instantProjectCreation;

		#region ITpProjectSettings Members

		public bool InstantProjectCreation {
			get {
				return instantProjectCreation;
			}

			set {
				instantProjectCreation = value;
			}
		}

		#endregion
	}
}
