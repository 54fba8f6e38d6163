namespace TellaLin.Web.Infrastructure.Encryption
{
    public static class HashPrefixExtensions
    {
        /// <summary>Marks an already hashed password ("hash:…") for the membership provider, which then skips hashing it.</summary>
        public static string AddHashPrefix(this string hashedPassword) => "hash:" + hashedPassword;
    }
}
