/*
 * Links a user to an application licence, holding both the AppKey and the ApplicationLicenseId of
 * that licence.
 */
using System;
using TellaLin.Common.DataAccess;
using PrilaVia.Data;
using TellaLin.Dao.Users;

namespace TellaLin.Dao.Licensing
{
    /// <summary>
    /// Contract of UserLicense.
    /// </summary>
    public interface IUserLicense : IEntity
    {
        Guid UserId { get; set; }
        string AppKey { get; set; }
        Guid ApplicationLicenseId { get; set; }
    }
}
