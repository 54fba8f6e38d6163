/*
 * Maps application users to the TP_ANWENDER table as an auditable entity. The logon name is stored
 * in lower case, and ToAuditString supplies the text shown when an audit record refers to a user.
 */
using System;
using System.ComponentModel;
using PrilaVia.Data;
using TellaLin.Dao.Security;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Common.DataAccess
{
    [Serializable]
    [Table("TP_ANWENDER")]
    public class User : AuditEntity, ICoreUser, IAuditEntity, IEntity, IAuditDisplay
    {
        /// <summary>
        /// Ignored by the mapper because it only aliases the inherited Id, which is already
        /// persisted.
        /// </summary>
        [Ignore]
        public Guid UserId
        {
            get
            {
                return base.Id;
            }
            set
            {
                base.Id = value;
            }
        }

        [PropertyName("LOGON")]
        public string LogonName
        {
            get
            {
                return logonName;
            }
            set
            {
                // Stores the logon in lower case, so 'Admin' is kept as 'admin'.
                logonName = value.ToLower();
            }
        }
        
        [PropertyName("USERNAME")]
        public string UserName { get; set; }

        [PropertyName("EMAIL")]
        [PropertyLength(255)]
        public string Email { get; set; }
        
        [DefaultValue(UserRights.None)]
        public UserRights Rights { get; set; }

        [PropertyName("INT_CODE")]
        [PropertyLength(32)]
        public string UserCode { get; set; }

        /// <summary>
        /// Lets the mapper create empty User instances to fill from rows.
        /// </summary>
        public override IValueObject CreateNewObject()
        {
            return new User();
        }

        private string logonName;

        /// <summary>
        /// Falls back to the logon name when UserName is null or empty.
        /// </summary>
        public string ToAuditString()
        {
            if (string.IsNullOrEmpty(UserName))
            {
                return LogonName;
            }
            else
            {
                return UserName;
            }
        }
    }
}
