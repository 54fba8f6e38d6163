/*
 * Maps TP_USERPICS rows, each holding a required picture byte array for the user named by UserId,
 * which is also marked Unique; CreateNewObject returns an empty instance.
 */
using System;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Users
{
    [Table("TP_USERPICS")]
    [Serializable]
    public class UserPicture : Entity, IUserPicture
    {
        [Required]
        [Unique]
        [PropertyName("USER")]
        public Guid UserId { get; set; }


        [Required]
        [PropertyName("PICTURE")]
        public Byte[] Picture { get; set; }


        public override IValueObject CreateNewObject()
        {
            return new UserPicture();
        }
    }
}
