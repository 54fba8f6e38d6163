/*
 * A plain holder that maps a web login to a database connection string; each property reads and
 * writes its own field, with no validation or conversion.
 */
namespace TellaLin.Dao.Settings {
	public class TpWebToDbMappingStub: ITpWebToDbMapping {

		private string webId;
		private string webPwd;
		/// <summary>
		/// Kept separately from webPwd; nothing here computes the hash or checks it against the
		/// plain password.
		/// </summary>
		private string hashedWebPwd;
		private string connectionString;

		#region ITpWebToDbMapping Members

		public string WebId {
			get {
				return webId;
			}
			set {
				webId = value;
			}
		}

		public string WebPwd {
			get {
				return webPwd;
			}

			set {
				webPwd = value;
			}
		}

		public string HashedWebPwd {
			get {
				return hashedWebPwd;
			}

			set {
				hashedWebPwd = value;
			}
		}

		public string ConnectionString {
			get {
				return connectionString;
			}

			set {
				connectionString = value;
			}
		}

		#endregion

	}
}
