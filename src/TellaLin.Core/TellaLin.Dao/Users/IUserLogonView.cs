/*
 * Entity contract with a user's logon name, user name, rights, nullable first and last entry
 * times, email and OAuth2 provider.
 */
using System;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Users
{
    /// <summary>
    /// Contract of UserLogonView.
    /// </summary>
    public interface IUserLogonView : IEntity
    {
        String LogonName { get; set; }
        String UserName { get; set; }
        UserRights Rights { get; set; }
        DateTime? FirstEntry { get; set; }
        DateTime? LastEntry { get; set; }
        string Email { get; set; }
        string OAuth2Provider { get; set; }
        /// <summary>
        /// The only member of this contract without a setter.
        /// </summary>
        string SaveAsName { get; }
    }
}
