/*
 * Keeps the application server's own accounts in one database table reached through
 * DbProviderFactories. Initialize must run first: it reads the connection string and the lockout
 * threshold and creates the table. ValidateUser counts consecutive wrong passwords and locks the
 * row at the threshold. UnlockUser clears the lock, and SetPassword writes a fresh salt and hash
 * for CreateUser's counterpart paths ChangePassword and ResetPassword. Every statement goes
 * through Run, which opens its own connection and binds positional @p parameters.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Data.Common;
using System.Security.Cryptography;
using System.Text;
using System.Web.Security;

namespace TellaLin.AppServer.Core
{
    /// <summary>
    /// The application server's own accounts (the administrator): one table in the database of the connection
    /// string named by "connectionStringName", created on first use; salted password hashes; an account is
    /// locked after "maxInvalidPasswordAttempts" wrong passwords in a row.
    /// </summary>
    public class SqliteMembershipProvider : MembershipProvider
    {
        /// <summary>
        /// Looked up by name in Initialize. Each command opens a new connection from its
        /// ProviderName and ConnectionString.
        /// </summary>
        private ConnectionStringSettings connection;
        /// <summary>
        /// Defaults to 5 when the configuration has no maxInvalidPasswordAttempts entry. int.Parse
        /// throws on a value that is not a number.
        /// </summary>
        private int maxInvalidPasswordAttempts;

        public override void Initialize(string name, NameValueCollection config)
        {
            base.Initialize(name, config);
            connection = ConfigurationManager.ConnectionStrings[config["connectionStringName"]];
            maxInvalidPasswordAttempts = int.Parse(config["maxInvalidPasswordAttempts"] ?? "5");
            // Runs on every Initialize. IF NOT EXISTS keeps existing rows. IsLockedOut holds 0 or
            // 1, and the dates are stored as round-trip ("o") strings.
            Execute("CREATE TABLE IF NOT EXISTS AppServerUsers (UserName TEXT PRIMARY KEY, Salt TEXT NOT NULL, PasswordHash TEXT NOT NULL, FailedAttempts INTEGER NOT NULL, IsLockedOut INTEGER NOT NULL, CreationDate TEXT NOT NULL, LastLockoutDate TEXT)");
        }

        public override bool ValidateUser(string username, string password)
        {
            var row = Read(username);
            // row[3] is IsLockedOut in Read's column order. Unknown or locked users fail without
            // changing FailedAttempts, so a locked account stays locked until UnlockUser runs.
            if (row == null || Convert.ToInt64(row[3]) != 0)
            {
                return false;
            }
            // row[0] is Salt and row[1] is PasswordHash. The stored hash must equal the hash of
            // this salt followed by the given password.
            var valid = (string)row[1] == Hash((string)row[0], password);
            // A correct password resets the count to 0 and clears the lock. A wrong one adds one
            // to FailedAttempts. Reaching the threshold sets IsLockedOut and stamps
            // LastLockoutDate; otherwise the previous LastLockoutDate (row[5]) is written back.
            // For example, with a threshold of 5 and 4 failures stored, a wrong password stores 5,
            // locks the row and records the current time.
            var failed = valid ? 0 : Convert.ToInt64(row[2]) + 1;
            Execute("UPDATE AppServerUsers SET FailedAttempts = @p1, IsLockedOut = @p2, LastLockoutDate = @p3 WHERE UserName = @p0",
                username, failed, failed >= maxInvalidPasswordAttempts ? 1 : 0, failed >= maxInvalidPasswordAttempts ? DateTime.Now.ToString("o") : row[5]);
            return valid;
        }

        public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status)
        {
            // An existing name gives DuplicateUserName and null. The email, question, answer,
            // isApproved and providerUserKey arguments are not stored.
            if (Read(username) != null)
            {
                status = MembershipCreateStatus.DuplicateUserName;
                return null;
            }
            // Each user gets a fresh salt: the 16 bytes of a new Guid, Base64-encoded to 24
            // characters.
            var salt = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
            Execute("INSERT INTO AppServerUsers (UserName, Salt, PasswordHash, FailedAttempts, IsLockedOut, CreationDate) VALUES (@p0, @p1, @p2, 0, 0, @p3)",
                username, salt, Hash(salt, password), DateTime.Now.ToString("o"));
            status = MembershipCreateStatus.Success;
            return GetUser(username, false);
        }

        public override MembershipUser GetUser(string username, bool userIsOnline)
        {
            var row = Read(username);
            if (row == null)
            {
                return null;
            }
            // Only CreationDate is stored, so it also fills the last login, activity and password
            // change dates. A null LastLockoutDate arrives as DBNull, which is not a string, so
            // the user gets DateTime.MinValue. The user key is the name, and the user always
            // counts as approved.
            var created = DateTime.Parse((string)row[4]);
            return new MembershipUser(Name, username, username, null, null, null, true, Convert.ToInt64(row[3]) != 0, created, created, created, created,
                row[5] is string locked ? DateTime.Parse(locked) : DateTime.MinValue);
        }

        public override bool ChangePassword(string username, string oldPassword, string newPassword)
        {
            // Going through ValidateUser means a wrong old password counts toward the lockout, and
            // a right one resets the count.
            if (!ValidateUser(username, oldPassword))
            {
                return false;
            }
            SetPassword(username, newPassword);
            return true;
        }

        public override string ResetPassword(string username, string answer)
        {
            // The generated password is 12 characters long, with no minimum of non-alphanumeric
            // ones. It replaces the old one under a new salt and is returned to the caller.
            var password = Membership.GeneratePassword(12, 0);
            SetPassword(username, password);
            return password;
        }

        public override bool UnlockUser(string userName)
        {
            // Returns true only when a row was updated, so an unknown name gives false.
            // LastLockoutDate is kept.
            return Execute("UPDATE AppServerUsers SET FailedAttempts = 0, IsLockedOut = 0 WHERE UserName = @p0", userName) > 0;
        }

        public override string ApplicationName { get; set; }

        public override bool EnablePasswordReset => true;

        public override bool EnablePasswordRetrieval => false;

        public override int MaxInvalidPasswordAttempts => maxInvalidPasswordAttempts;

        public override int MinRequiredNonAlphanumericCharacters => 0;

        public override int MinRequiredPasswordLength => 0;

        /// <summary>
        /// No time window applies: failures count in a row until a correct password or UnlockUser
        /// resets them.
        /// </summary>
        public override int PasswordAttemptWindow => 0;

        public override MembershipPasswordFormat PasswordFormat => MembershipPasswordFormat.Hashed;

        public override string PasswordStrengthRegularExpression => string.Empty;

        public override bool RequiresQuestionAndAnswer => false;

        public override bool RequiresUniqueEmail => false;

        /// <summary>
        /// This member and the remaining overrides down to UpdateUser throw NotSupportedException.
        /// </summary>
        public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer) => throw new NotSupportedException();

        public override bool DeleteUser(string username, bool deleteAllRelatedData) => throw new NotSupportedException();

        public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords) => throw new NotSupportedException();

        public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) => throw new NotSupportedException();

        public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords) => throw new NotSupportedException();

        public override int GetNumberOfUsersOnline() => throw new NotSupportedException();

        public override string GetPassword(string username, string answer) => throw new NotSupportedException();

        public override MembershipUser GetUser(object providerUserKey, bool userIsOnline) => throw new NotSupportedException();

        public override string GetUserNameByEmail(string email) => throw new NotSupportedException();

        public override void UpdateUser(MembershipUser user) => throw new NotSupportedException();

        /// <summary>
        /// Replaces salt and hash only. FailedAttempts and IsLockedOut stay as they are, and an
        /// unknown name updates nothing.
        /// </summary>
        private void SetPassword(string username, string password)
        {
            var salt = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
            Execute("UPDATE AppServerUsers SET Salt = @p1, PasswordHash = @p2 WHERE UserName = @p0", username, salt, Hash(salt, password));
        }

        private static string Hash(string salt, string password)
        {
            // SHA-256 over the UTF-8 bytes of salt followed by password, Base64-encoded to 44
            // characters.
            using (var sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(salt + password)));
            }
        }

        /// <summary>Salt, PasswordHash, FailedAttempts, IsLockedOut, CreationDate, LastLockoutDate of the user, or null.</summary>
        private object[] Read(string username)
        {
            // The reader is consumed inside the delegate, because Run disposes the command and
            // connection as soon as the delegate returns. With no matching row, Read returns false
            // and the result is null.
            return Run("SELECT Salt, PasswordHash, FailedAttempts, IsLockedOut, CreationDate, LastLockoutDate FROM AppServerUsers WHERE UserName = @p0", new object[] { username }, command =>
            {
                using (var reader = command.ExecuteReader())
                {
                    var row = new object[reader.FieldCount];
                    return reader.Read() && reader.GetValues(row) > 0 ? row : null;
                }
            });
        }

        /// <summary>
        /// Returns the number of affected rows, which UnlockUser uses to report success.
        /// </summary>
        private int Execute(string sql, params object[] values)
        {
            return Run(sql, values, command => command.ExecuteNonQuery());
        }

        private T Run<T>(string sql, object[] values, Func<DbCommand, T> run)
        {
            using (var db = DbProviderFactories.GetFactory(connection.ProviderName).CreateConnection())
            {
                db.ConnectionString = connection.ConnectionString;
                db.Open();
                using (var command = db.CreateCommand())
                {
                    command.CommandText = sql;
                    for (var i = 0; i < values.Length; i++)
                    {
                        var parameter = command.CreateParameter();
                        parameter.ParameterName = "@p" + i;
                        parameter.Value = values[i] ?? DBNull.Value;
                        command.Parameters.Add(parameter);
                    }
                    return run(command);
                }
            }
        }
    }
}
