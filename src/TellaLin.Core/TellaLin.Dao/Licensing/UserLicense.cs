using System;
using TellaLin.Common.DataAccess;
using PrilaVia.Data;
using TellaLin.Dao.Users;
using User = TellaLin.Dao.Users.User;

namespace TellaLin.Dao.Licensing
{
    /// <summary> Entity to sellable user licenses (n users per product version). </summary>
    [Serializable]
    [Table("TP_USRLICENSES")]
    public class UserLicense : Entity, IUserLicense
    {
        /// <summary>
        /// UserId and AppKey share this key, forming one composite unique constraint: each user
        /// holds at most one licence per application key.
        /// </summary>
        private const int UNIQUE_USER_APP = 1;

        private Guid userId;
        /// <summary>Gets or sets the userid.</summary>
        [PropertyName("USERID")]
        [Required]
        [Unique(UNIQUE_USER_APP)]
        [ForeignKey(typeof(User), "Id", DeleteCascade.True)]
        public Guid UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        private string appKey;
        /// <summary>Gets or sets the application key.</summary>
        [PropertyName("APPKEY")]
        [Required]
        [Unique(UNIQUE_USER_APP)]
        public string AppKey
        {
            get { return appKey; }
            set { appKey = value; }
        }

        /// <summary>
        /// Deleting the application licence pack cascades to every user licence that points at it.
        /// </summary>
        private Guid applicationLicenseId;
        /// <summary>Gets or sets the application license id.</summary>
        [PropertyName("APPLICATIONLICENSEID")]
        [Required]
        [ForeignKey(typeof(ApplicationLicense), "Id", DeleteCascade.True)]
        public Guid ApplicationLicenseId
        {
            get { return applicationLicenseId; }
            set { applicationLicenseId = value; }
        }

        /// <see cref="PrilaVia.Data.ValueObject.CreateNewObject()" />
        public override IValueObject CreateNewObject()
        {
            // A new instance has Guid.Empty for both ids, so the required foreign keys must be
            // assigned before saving.
            return new UserLicense();
        }
    } // End of class UserLicense
}
