/*
 * Wraps one UserRights value and turns it into yes/no checks. HasNoRights needs an exact match on
 * None. The HasTheRightTo checks compare the numeric enum values with >=, so their results depend
 * on the order of values in UserRights.
 */
using TellaLin.Dao.Enums;

namespace TellaLin.UIDataModel
{
    public class UserRightsWrapper
    {
        private UserRights userRights;

        public UserRightsWrapper(UserRights userRightsParameter)
        {
            this.UserRights = userRightsParameter;
        }

        public bool HasNoRights
        {
            get { return this.UserRights == UserRights.None; }
        }

        public bool HasTheRightToView
        {
            // A value that passes a higher check also passes every check on a lower numeric value.
            get { return this.UserRights >= UserRights.View; }
        }

        public bool HasTheRightToEdit
        {
            get { return this.UserRights >= UserRights.Edit; }
        }

        public bool HasTheRightToFullAccess
        {
            get { return this.UserRights >= UserRights.FullAccess; }
        }

        public bool HasTheRightToAdministrate
        {
            get { return this.UserRights >= UserRights.Administrate; }
        }

        public UserRights UserRights
        {
            get { return userRights; }
            set { userRights = value; }
        }

    }
}
