/*
 * Maps rows of the VW_USERLOGON view into a read model keyed by USERID. Each row holds a user's
 * logon name, display name, rights, email, OAuth2 provider, and first and last entry times.
 * SaveAsName is derived rather than mapped, and CreateNewObject supplies blank instances.
 */
using System;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Users
{
    [View("VW_USERLOGON")]
    [Serializable]
    public class UserLogonView : Entity, IUserLogonView
    {
        #region IEntity Members

        /// <summary>
        /// Unlike UserCoverage, the id here is mapped from the USERID column as primary key; the
        /// override itself only forwards to base.Id.
        /// </summary>
        [PrimaryKey]
        [PropertyName("USERID")]
        public override Guid Id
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

        #endregion //IEntity-Members

        #region IUserLogonView-Members
        /// <summary>
        /// Anmeldename des Benutzers.
        /// </summary>
        [PropertyName("USERLOGON")]
        public String LogonName { get; set; }
        /// <summary>
        /// Vor- und Nachname des Benutzers.
        /// </summary>
        [PropertyName("USERNAME")]
        public String UserName { get; set; }

        [PropertyName("RIGHTS")]
        public UserRights Rights { get; set; }

        [PropertyName("FIRSTENTRY")]
        public DateTime? FirstEntry { get; set; }

        [PropertyName("LASTENTRY")]
        public DateTime? LastEntry { get; set; }

        [PropertyName("EMAIL")]
        public string Email { get; set; }

        [PropertyName("OAUTH2_PROV")]
        public string OAuth2Provider { get; set; }

        [Ignore]
        public string SaveAsName 
        { 
            get
            {
                // Uses the same UserStub helper as User.SaveAsName, so both types build the name
                // the same way from UserName and LogonName.
                return UserStub.GetSaveAsName(this.UserName, this.LogonName);
            }
        }
        #endregion IUserLogonView-Members

        #region IValueObject-Members
        public override IValueObject CreateNewObject()
        {
            return new UserLogonView();
        }
        #endregion IValueObject-Members
    }

    public class UserLogonSearch
    {
    }
}
