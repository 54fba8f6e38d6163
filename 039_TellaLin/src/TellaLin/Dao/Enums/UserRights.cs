using System;

namespace TellaLin.Enums.Users {
	[Serializable()]
	public enum UserRights {
		/// <summary>
		/// None is -1 so that View through Admin keep their numbers; higher means more rights.
		/// </summary>
		None = -1,
		View = 0,
		Edit = 1,
		Full = 2,
		Admin = 3,
		HumanResourceAndProjectManager = 4,
		HumanResource = 5,
		PrivacyOfficer = 6,
		Deleted = -2,
		Fired = -3,
		Inactive = -4,
		Anonymized = -5,
		Pending = -6,
		NoLoginAllowed = -7,
		OutdatedUser = -8,
		TellaLinAppUser = 7,
		Authenticated = 8,
		Proxy = 9,
		Manager = 10,
		Assistant = 11,
		Designer = 12,
		CompetenceManagement = 13,
		GroupAdministrator = 14,
		UserAdministrator = 15,
		SystemAdmin = 16,
		WorkmodelEdit = 17,
		PublicHolidayRead = 18,
		HrClient = 19,
		System = 20,

		ReadOnly = View, Timerecording = View,
		Mutate = Edit, User = Edit, Employee = Edit, Presettings = Edit,
		FullAccess = Full,
		Administrator = Admin, Administrate = Admin, Client = Admin,
		Personnel = HumanResource,
		PersonnelAndProjectManager = HumanResourceAndProjectManager, HumanResourceAndProjectManagement = HumanResourceAndProjectManager,
		PrivacyOffice = PrivacyOfficer
	}
}
