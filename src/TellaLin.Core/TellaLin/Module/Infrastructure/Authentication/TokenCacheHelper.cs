/*
 * Keeps an MSAL token cache on disk between runs, in msalcache.bin under a TellaLin folder in the
 * user's local application data. EnableSerialization registers two callbacks on a cache. Before
 * each access the file is decrypted and loaded into the cache. After an access that changed the
 * cache, the whole cache is serialized, encrypted and written back. Encryption uses Windows DPAPI
 * bound to the current user, and one static lock keeps reads and writes within the process from
 * overlapping.
 */
using Microsoft.Identity.Client;
using System.IO;
using System.Security.Cryptography;

namespace TellaLin.Module.Infrastructure.Authentication
{
    // For more details on the token cache and serialization, see https://aka.ms/msal-net-cache-serialization
    public static class TokenCacheHelper
    {
        /// <summary>
        /// Path to the token cache
        /// </summary>
        public static string CacheFilePath { get; private set; }
        public static string CacheFileDirectory { get; private set; }
        /// <summary>
        /// Shared by both callbacks so a read never sees a half-written file from another thread of
        /// this process.
        /// </summary>
        private static readonly object fileLock = new object();

        static TokenCacheHelper()
        {
            // Set in the static constructor, so both paths are fixed for the whole process before
            // any callback can run.
            CacheFileDirectory = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "TellaLin");
            CacheFilePath = Path.Combine(CacheFileDirectory, "msalcache.bin");
        }

        public static void BeforeAccessNotification(TokenCacheNotificationArgs args)
        {
            lock (fileLock)
            {
                // Creating the folder here as well lets the first read run on a machine where
                // nothing was written yet.
                if (!Directory.Exists(CacheFileDirectory))
                {
                    Directory.CreateDirectory(CacheFileDirectory);
                }

                // DPAPI data protected with CurrentUser scope can only be decrypted by the same
                // Windows user, so a file written by another account fails here with a
                // cryptographic exception.
                byte[] CacheFileContent = File.Exists(CacheFilePath) ? ProtectedData.Unprotect(File.ReadAllBytes(CacheFilePath), null, DataProtectionScope.CurrentUser) : null;
                // Passing false merges the file contents into the cache in memory instead of
                // replacing it.
                args.TokenCache.DeserializeMsalV3(CacheFileContent, shouldClearExistingCache: false);
            }
        }

        public static void AfterAccessNotification(TokenCacheNotificationArgs args)
        {
            // if the access operation resulted in a cache update
            if (args.HasStateChanged)
            {
                lock (fileLock)
                {
                    if (!Directory.Exists(CacheFileDirectory))
                    {
                        Directory.CreateDirectory(CacheFileDirectory);
                    }
                    // The full cache is rewritten each time; nothing is appended.
                    File.WriteAllBytes(CacheFilePath, ProtectedData.Protect(args.TokenCache.SerializeMsalV3(), null, DataProtectionScope.CurrentUser));
                }
            }
        }

        /// <summary>
        /// Must be called once per cache before that cache is used, or nothing is read from or
        /// written to disk.
        /// </summary>
        public static void EnableSerialization(ITokenCache tokenCache)
        {
            tokenCache.SetBeforeAccess(BeforeAccessNotification);
            tokenCache.SetAfterAccess(AfterAccessNotification);
        }
    }
}
