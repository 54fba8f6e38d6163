/*
 * Wraps one UserRights value and exposes it as read-only boolean checks, each comparing the stored
 * value against a single rights level.
 */
using TellaLin.Enums.Users;

namespace TellaLin.UIDataModel.Databinding {
    public class UserRightsWrapper {
        private UserRights userRights;

        public UserRightsWrapper(UserRights userRightsParameter) {
            this.UserRights = userRightsParameter;
        }

        public bool HasNoRights => this.UserRights == UserRights.None;

        /// <summary>
        /// These &gt;= checks compare the enum's underlying numbers, so any value ordered at or
        /// above a level also passes the checks for all lower levels.
        /// </summary>
        public bool HasTheRightToView => this.UserRights >= UserRights.View;

        public bool HasTheRightToEdit => this.UserRights >= UserRights.Edit;

        public bool HasTheRightToFullAccess => this.UserRights >= UserRights.FullAccess;

        public bool HasTheRightToAdministrate => this.UserRights >= UserRights.Administrate;

        public UserRights UserRights {
            get { return this.userRights; }
            set { this.userRights = value; }
        }
    }
}
