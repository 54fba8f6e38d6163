using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;

namespace TellaLin
{
	/// <summary>
	/// Paths of the document store ("/a/b", root "/") and absolute URLs of the web application.
	/// </summary>
	public static class PathHelper
	{
		private static readonly Regex InvalidNameChars = new Regex(@"[\\/:*?""<>|\x00-\x1f]");

		/// <summary>
		/// The non-empty elements of a path; both / and \ separate.
		/// </summary>
		public static string[] SplitPath(string path) => (path ?? string.Empty).Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);

		/// <summary>
		/// The elements (each may itself be a path) joined to "/a/b"; no elements give the root "/".
		/// </summary>
		public static string CombinePath(params string[] elements) => "/" + string.Join("/", elements.SelectMany(SplitPath));

		/// <summary>
		/// The name with characters a file or folder name may not hold replaced by "_", trimmed.
		/// </summary>
		public static string FixFileOrFolderName(string name) => InvalidNameChars.Replace(name ?? string.Empty, "_").Trim();

		/// <summary>
		/// An application-relative URL ("~/Account/LogOn") as an absolute URL of the current request's host.
		/// </summary>
		public static string ToAbsoluteUrl(this string relativeUrl) =>
			new Uri(HttpContext.Current.Request.Url, VirtualPathUtility.ToAbsolute(relativeUrl)).AbsoluteUri;
	}
}
