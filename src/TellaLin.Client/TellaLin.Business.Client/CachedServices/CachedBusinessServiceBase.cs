using PrilaVia.Utils;

namespace TellaLin.Business.Client.CachedServices
{
	/// <summary>
	/// Base for cached service wrappers: holds the uncached service and a cache keyed by the
	/// concrete subclass type, so subclasses do not share entries.
	/// </summary>
	public class CachedBusinessServiceBase<TServiceInterface>
	{
		 private readonly Cache cache;
		 private readonly TServiceInterface service;

		 /// <summary>
		/// Zugriff auf den Cache
		 /// </summary>
		 protected Cache Cache
		{
			get { return cache; }
		 }

		/// <summary>
		/// Zugriff auf den Service für die Businesslogik
		/// </summary>
		protected TServiceInterface Service
		{
			get { return service; }
		}

		/// <summary>
		/// Der Konstruktor
		    /// </summary>
		public CachedBusinessServiceBase(TServiceInterface serviceImpl)
		 {
			 service = serviceImpl;
			 cache = new Cache(GetType());
		 }

		private string startUpPath;
		protected string StartUpPath
		{
			get
			{
				// The path is computed once per instance and then reused; an empty result would be
				// computed again on the next call.
				if (!string.IsNullOrEmpty(startUpPath))
				{
					return startUpPath;
				}
				// Erst mal muß man den Pfad zu den Dlls bekommen!
				var strPath = System.IO.Path.GetDirectoryName(GetType().Assembly.CodeBase.Replace("file:///", "").Replace("/", @"\"));
				// When the assembly lies in a "bin" folder, its parent folder is used instead,
				// e.g. C:\App\bin gives C:\App.
				if (strPath.EndsWith(@"\bin"))
				{
					strPath = strPath.Substring(0, strPath.Length - 4);
				}

				// Unter Umständen steht der Pfad als File Protokoll vorne dran
				// Also muß man sich mal dieses Protokoll vom Pfad holen
				var uriObject = new System.Uri(strPath);
				// und schon steht der Pfad wieder da ohne das File Protokoll ...
		       startUpPath = uriObject.LocalPath;
		       return startUpPath;

			}
		}
	}//Ende Class CachedBusinessServiceBase
}//Ende Namespace TellaLin.Business.Client.CachedServices
