using System;
using System.Security.Cryptography;
using System.Text;

namespace PrilaVia.Utils
{
	/// <summary>
	/// Hashes as uppercase hex strings.
	/// </summary>
	public static class Crypt
	{
		/// <summary>
		/// The password hash the clients send (IxriTra.Md5Crypt); empty for an empty text.
		/// </summary>
		public static string ComputeMd5Hash(string text) => IxriTra.Md5Crypt.ComputeHash(text);

		public static string ComputeSha256Hash(string text)
		{
			using (var sha = SHA256.Create())
				return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "");
		}
	}
}
