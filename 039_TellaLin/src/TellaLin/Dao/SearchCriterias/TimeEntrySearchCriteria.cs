/*
 * Enums for time-entry searches: confidentiality, preset or user-defined time frames, and a paid
 * or non-paid filter.
 */
namespace TellaLin.Dao.SearchCriterias {
	public enum Confidentiality {
		Undefined = 0,
		Private = 1,
		Public
	}

	public enum TimeEntrySearchTimeFrame {
		AllEntries = 0,
		UserDefined,
		CurrentWeek,
		CurrentMonth,
		CurrentYear,
		PreviousWeek,
		PreviousMonth,
		PreviousYear,
		Last30Days,
		Last3Month,
		Last6Month
	}

	public enum TimeEntrySearchPayment {
		SearchAllEntries = 0,
		PaidEntries,
		NonPaidEntries
	}
}
