/*
 * Serializable IUserPicture implementation on EntityStub that keeps the user id and the picture
 * byte array as assigned.
 */
using TellaLin.Dao.Core;
using PrilaVia.Data;
using System;
using TellaLin.Common.DataAccess;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Users
{
    [Serializable]
    public class UserPictureStub : EntityStub, IUserPicture
    {
        public Guid UserId { get; set; }
        public Byte[] Picture { get; set; }
    }
}
