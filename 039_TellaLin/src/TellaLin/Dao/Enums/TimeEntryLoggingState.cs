using System;

namespace TellaLin.Dao.Enums
{
	/// <summary>
	/// Whether and what is currently being logged.
	/// </summary>
	[Serializable()]
	public enum TimeEntryLoggingState
	{
		Undefined,
		NoActiveEntry,
		WorkTimeLogging,
		BreakTimeLogging
	}
}
