/*
 * Entity contract storing a picture as a raw byte array alongside the user id it belongs to.
 */
using System;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Users
{
    /// <summary>
    /// Contract of UserPicture.
    /// </summary>
    public interface IUserPicture : IEntity
    {
        Guid UserId { get; set; }
        Byte[] Picture { get; set; }
    }
}
