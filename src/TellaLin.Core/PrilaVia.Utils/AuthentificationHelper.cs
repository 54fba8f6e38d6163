using System;
using System.Security.Cryptography;
using System.Text;

namespace PrilaVia.Utils
{
	public static class AuthentificationHelper
	{
		/// <summary>
		/// SHA-1 of the UTF-8 text as 40 uppercase hex digits.
		/// </summary>
		public static string GetSha1Hash(this string text)
		{
			using (var sha = SHA1.Create())
				return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "");
		}
	}
}
