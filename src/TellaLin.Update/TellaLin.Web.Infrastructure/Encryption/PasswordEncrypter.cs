/*
 * Hashes a password with IxriTra.Md5Crypt unless it is already marked as a hash.
 */
namespace TellaLin.Web.Infrastructure.Encryption
{
    // ReSharper disable once ClassNeverInstantiated.Global
    public class PasswordEncrypter
    {
        public static string EncryptWithMd5ForMembershipProvider(string password)
        {
            // A password containing "hash:" is returned without its first five characters, so
            // "hash:abc" gives "abc".
            if (!password.Contains("hash:"))
            {
                return IxriTra.Md5Crypt.ComputeHash(password);
            }
            return password.Substring(5);
        }
    }
}
