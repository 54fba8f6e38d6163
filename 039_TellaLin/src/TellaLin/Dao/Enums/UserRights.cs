using System;

namespace TellaLin.Dao.Enums {
	[Serializable()]
	public enum UserRights {
		/// <summary>
		/// None is -1 so that View through Admin keep their numbers; higher means more rights.
		/// </summary>
		None = -1,
		View = 0,
		Edit = 1,
		Full = 2,
		Admin = 3
	}
}
