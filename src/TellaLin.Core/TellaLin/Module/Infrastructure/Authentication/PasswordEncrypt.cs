/*
 * Marks stored password hashes with a fixed prefix so that code can tell a hash from a plain
 * password. The prefix is the character with code 2 followed by "hash:". Hashing, adding, removing
 * and testing the prefix are separate calls, and none of them adds the prefix on its own.
 */
using System;
using PrilaVia.Utils;

namespace TellaLin.Module.Infrastructure.Authentication
{
    public class PasswordEncrypt
    {
        public static string EncryptWithMd5ForMembershipProvider(string password)
        {
            if (string.IsNullOrEmpty(password))
            {
                return null;
            }

            // A value that already has the prefix is treated as hashed and is returned unchanged,
            // so it is never hashed twice.
            if (!password.StartsWith(hashPrefix))
            {
                // The hash comes back without the prefix; AddHashPrefix is a separate step.
                return Crypt.ComputeMd5Hash(password);
            }
            return password;
        }

        public static string CutHashPrefix(string password)
        {
            if (!ContainsHashPrefix(password))
            {
                return password;
            }
            // Example: prefix followed by "abc" gives "abc". A null password returns null through
            // the branch above.
            return password.Substring(hashPrefix.Length);
        }

        public static string AddHashPrefix(string hashedPassword)
        {
            if (string.IsNullOrEmpty(hashedPassword))
            {
                return null;
            }
            
            // Adding is idempotent, so calling it twice yields only one prefix.
            if (ContainsHashPrefix(hashedPassword))
            {
                return hashedPassword;
            }

            return hashPrefix + hashedPassword;
        }

        public static bool ContainsHashPrefix(string hashedPassword)
        {
            return hashedPassword != null && hashedPassword.StartsWith(hashPrefix);
        }

        /// <summary>
        /// The prefix is 6 characters long: one control character plus the five of "hash:".
        /// </summary>
        private static readonly string hashPrefix = Convert.ToChar(2) + "hash:";
    }
}
