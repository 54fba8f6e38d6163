/*
 * Returns the MD5 digest of the text's default-encoding bytes as 32 uppercase hex characters.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace IxriTra
{
    public class Md5Crypt
    {
        public static string ComputeHash(string text)
        {
            // Null or empty input gives an empty string, not a digest.
            if (String.IsNullOrEmpty(text))
                return String.Empty;

            MD5 md5 = new MD5CryptoServiceProvider();
            // BitConverter writes pairs like "AB-CD", so stripping dashes leaves plain hex.
            return System.Text.RegularExpressions.Regex.Replace(
                BitConverter.ToString(md5.ComputeHash(Encoding.Default.GetBytes(text))), "-", "");
        }
    }
}
