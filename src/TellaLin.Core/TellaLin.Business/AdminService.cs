/*
 * Generates one-time IT support keys and controls the login state of a single virtual IT support
 * user. StartItSupport records a new support session. It then gives that user administrator rights
 * and stores the MD5 hash of a freshly generated key as the user's password. EndItSupport checks a
 * supplied key against the stored hash. If it matches, it locks the account again and closes the
 * session record. ForceEndItSupport does the same without the check. CreateKey builds keys from
 * characters picked with NextRandom, which draws unbiased values from one shared cryptographic
 * random generator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Mapping;
using TellaLin.Business.DataAccess;
using TellaLin.Dao.Admin;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.AdminService;
using TellaLin.Interfaces.UserService;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business
{
    /// <summary>
    /// Implementing IAdminService interface. 
    /// </summary>
    public class AdminService : BusinessServiceBase, IAdminService
    {
        /// <summary>
        /// Number of characters in every key produced by CreateKey.
        /// </summary>
        private const int KEY_LENGTH = 6;

        #region Service Registration

        /// <summary>
        /// Registers IAdminService intefrace in the service bus.
        /// </summary>
        public static void InitBinding()
        {
            // The IoC binding is added only when Mapper.TryRegister succeeds for this type's full
            // name; otherwise the method returns without touching the kernel.
            if (false == Mapper.TryRegister(typeof(AdminService).FullName))
            {
                return;
            }

            IoC.Kernel.Bind<IAdminService>().To<AdminService>().InSingletonScope();
        }

        #endregion

        #region Constructor & Fields

        /// <summary>
        /// One static generator is shared by all instances and is the only randomness source for
        /// CreateKey through NextRandom.
        /// </summary>
        private static readonly RandomNumberGenerator random = RandomNumberGenerator.Create();

        /// <summary>
        /// DefaultConstructor 
        /// </summary>
        public AdminService()
            : this(null, null)
        {
        }

        /// <summary>
        /// DefaultConstructor 
        /// </summary>
        public AdminService(IAdminStorage adminStorage, IUserService userService) : base(null, null)
        {
            // A null argument falls back to resolving the dependency from the IoC kernel, so the
            // parameterless constructor takes both storage and user service from the container.
            this.AdminStorage = adminStorage ?? IoC.Kernel.Get<IAdminStorage>();
            this.UserService = userService ?? IoC.Kernel.Get<IUserService>();
        }

        private IAdminStorage AdminStorage { get; }
        private IUserService UserService { get; }

        #endregion

        #region Admin Support

        /// <summary>
        /// Starts IT admin support.
        /// The admin is logged in under a virtual account "it admin".
        /// As for her/his password, a random key is created &
        /// saved in the db in hashed form on the user row.
        /// The key (IT admin key) is returned once to display to the support staff member.
        /// At a later point input is required from them to validate it against the hash in the db &
        /// set a new one via EndItSupport, finally terminating the support session.
        /// </summary>
        /// <param name="connection">Database Connection.</param>
        /// <param name="support">Support.</param>
        /// <returns>Returns the IT admin key.</returns>
        public string StartItSupport(ITellaLinConnection connection, IItSupport support)
        {
            // The plaintext key exists only in memory and in the return value; only its MD5 hash
            // is written to the user row below.
            string itAdminKey = CreateKey();
            string md5PassHash = Crypt.ComputeMd5Hash(itAdminKey);

            // Setting StartTime to now and clearing EndTime marks the session as open before the
            // storage call records it.
            support.StartTime = TimeHelper.Now();
            support.EndTime = null;

            this.AdminStorage.StartItSupport(connection, support);

            // The support session is stored before the IT support user is unlocked, and the
            // account only becomes usable once SaveUser persists the new rights and hash.
            var user = this.UserService.LoadUser(connection, DataAccess.AdminStorage.IT_SUPPORT_ID);
            user.Rights = UserRights.UserAdministrator;
            user.Md5PassHash = md5PassHash;
            this.UserService.SaveUser(connection, user);

            return itAdminKey;
        }

        /// <summary>
        /// Ends IT support.
        /// </summary>
        /// <param name="connection">Database Connection.</param>
        /// <param name="password">Password.</param>
        /// <returns>Returns a boolean indicating whether the end support session was successfully.</returns>
        public bool EndItSupport(ITellaLinConnection connection, string password)
        {
            // The input is hashed the same way StartItSupport hashed the key, so the comparison
            // below is hash against hash.
            string newPassword = Crypt.ComputeMd5Hash(password);
            var user = this.UserService.LoadUser(connection, DataAccess.AdminStorage.IT_SUPPORT_ID);

            // On a missing user or a wrong key nothing is saved and the support session stays
            // open.
            if (user == null || user.Md5PassHash != newPassword)
            {
                return false;
            }

            user.Rights = UserRights.NoLoginAllowed;
            // The hash of a new random GUID replaces the key's hash, so the key handed out by
            // StartItSupport no longer matches.
            user.Md5PassHash = Crypt.ComputeMd5Hash(Guid.NewGuid().ToString());
            this.UserService.SaveUser(connection, user);

            // The session record is closed only after the account has been locked and saved.
            this.AdminStorage.EndItSupport(connection);

            return true;
        }

        /// <summary>
        /// Ends IT support in case of an emergency.
        /// </summary>
        /// <param name="connection">Database Connection.</param>
        public void ForceEndItSupport(ITellaLinConnection connection)
        {
            var user = this.UserService.LoadUser(connection, DataAccess.AdminStorage.IT_SUPPORT_ID);

            // Without the IT support user the method returns early and the support session record
            // is left unchanged.
            if (user == null)
            {
                return;
            }

            user.Rights = UserRights.NoLoginAllowed;
            user.Md5PassHash = Crypt.ComputeMd5Hash(Guid.NewGuid().ToString());
            this.UserService.SaveUser(connection, user);

            this.AdminStorage.EndItSupport(connection);
        }

        /// <summary>
        /// Gets all support records.
        /// </summary>
        /// <param name="connection">Database Connection.</param>
        public List<IItSupport> GetItSupports(ITellaLinConnection connection)
        {
            return this.AdminStorage.GetItSupports(connection);
        }

        /// <summary>
        /// Creates a key.
        /// </summary>
        public static string CreateKey()
        {
            var stringBuilder = new StringBuilder();

            for (int i = 0; i < KEY_LENGTH; i++)
            {
                // NextRandom excludes its upper bound, so seed is 1, 2 or 3 and every iteration
                // hits one switch case and appends exactly one character.
                var seed = NextRandom(1, 4);

                switch (seed)
                {
                    case 1:
                        // The random value is cast to a single byte, decoded with UTF-8, and the
                        // one resulting char is appended.
                        stringBuilder.Append(Encoding.UTF8.GetChars(new byte[] { (byte) NextRandom(97, 123) }).First());
                        break;
                    case 2:
                        stringBuilder.Append(Encoding.UTF8.GetChars(new byte[] { (byte) NextRandom(48, 58) }).First());
                        break;
                    case 3:
                        stringBuilder.Append(Encoding.UTF8.GetChars(new byte[] { (byte) NextRandom(65, 90) }).First());
                        break;
                }
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns a cryptographically secure random number in the range [minValue, maxValue).
        /// </summary>
        private static int NextRandom(int minValue, int maxValue)
        {
            // Rejection sampling: limit is the largest multiple of range not above 2^32. For range
            // 3, 2^32 % 3 = 1, so limit = 4294967295 and only the value 4294967295 is redrawn,
            // which keeps value % range uniform. maxValue must be greater than minValue.
            var range = (ulong)(maxValue - minValue);
            var total = 1UL << 32;
            var limit = total - (total % range);
            var buffer = new byte[4];
            ulong value;

            do
            {
                random.GetBytes(buffer);
                value = BitConverter.ToUInt32(buffer, 0);
            }
            while (value >= limit);

            // The remainder lies in [0, range), so the result lies in [minValue, maxValue).
            return (int)((ulong)minValue + (value % range));
        }
        #endregion
    }
}
