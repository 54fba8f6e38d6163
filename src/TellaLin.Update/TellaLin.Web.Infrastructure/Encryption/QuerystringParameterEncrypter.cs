/*
 * Carries sign-in data between processes as encrypted query-string text. Both sides build their
 * AES instance from a SHA-256 hash of the CryptKey setting, so encrypter and decrypter must read
 * the same setting. The encrypter turns the cipher bytes into URL-safe Base64, and the decrypter
 * reverses that step before decrypting.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Module.Infrastructure.Configuration;

namespace TellaLin.Web.Infrastructure.Encryption
{
    /// <summary>
    /// What the Windows sign-in host hands to the web modules in the query parameter "u".
    /// </summary>
    public class LoginQueryParameter
    {
        public bool IsAuthenticated { get; set; }

        public TpAuthentication TpAuthentication { get; set; }

        public string Checkcode { get; set; }

        /// <summary>UTC ticks of the sign-in.</summary>
        public long Timestamp { get; set; }
    }

    /// <summary>
    /// AES with a key from the server's CryptKey setting, URL-safe Base64; the update service encrypts, the web modules decrypt.
    /// </summary>
    public abstract class QuerystringParameterCrypter
    {
        protected static Aes CreateAes()
        {
            var aes = Aes.Create();
            using (var sha = SHA256.Create())
            {
                // SHA-256 always yields 32 bytes, so the key is 256 bits whatever the length of
                // CryptKey.
                var key = sha.ComputeHash(Encoding.UTF8.GetBytes(IoC.Kernel.Get<IApplicationServerSettings>().CryptKey ?? string.Empty));
                aes.Key = key;
                aes.IV = new byte[16];
                // The IV is the first 16 bytes of the same hash, so neither side has to carry an
                // IV inside the message.
                Array.Copy(key, aes.IV, 16);
            }
            return aes;
        }
    }

    public class QuerystringParameterEncrypter : QuerystringParameterCrypter
    {
        public string Encrypt(string plainText)
        {
            using (var aes = CreateAes())
            using (var encryptor = aes.CreateEncryptor())
            {
                var plain = Encoding.UTF8.GetBytes(plainText);
                var cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                // Aes.Create uses CBC with PKCS7 padding by default. The Base64 padding '=' is
                // dropped and '+' and '/' become '-' and '_', so the text needs no URL escaping.
                return Convert.ToBase64String(cipher).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            }
        }
    }

    public class QuerystringParameterDecrypter : QuerystringParameterCrypter
    {
        public string Decrypt(string cipherText)
        {
            var s = cipherText.Replace('-', '+').Replace('_', '/');
            // Restores the padding: a 22-character string gets (4 - 2) % 4 = 2 '=' signs, a
            // 24-character string gets none. A length one more than a multiple of 4 makes
            // FromBase64String throw.
            var cipher = Convert.FromBase64String(s.PadRight(s.Length + (4 - s.Length % 4) % 4, '='));
            using (var aes = CreateAes())
            using (var decryptor = aes.CreateDecryptor())
            {
                // The key is rebuilt from the current setting, so it must match the one in use
                // when the text was encrypted.
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }
    }
}
