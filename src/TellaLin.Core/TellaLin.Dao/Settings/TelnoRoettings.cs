/*
 * Persistable settings entity whose one setting, the default rights for users, is mapped to a
 * table column and starts at the ordinary User level.
 */
using System;
using PrilaVia;
using PrilaVia.Data;
using TellaLin.Enums.Users;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Core;

namespace TellaLin.Dao.Settings
{
	[Serializable]
	[Table("TP_PROF_SETTINGS")]
	[System.Obsolete]
	public class TelnoRoettings : Entity, ITelnoRoettings
	{
		UserRights defaultUserRights = UserRights.User;

		[PropertyName("DEFAULT_USER_RIGHTS")]
		public UserRights DefaultUserRights
		{
			get { return this.defaultUserRights; }
			set { this.defaultUserRights = value; }
		}

		public override IValueObject CreateNewObject()
		{
			// Each call returns a separate new instance at the User default, sharing no state with
			// this one.
			return new TelnoRoettings();
		}
	}
}
