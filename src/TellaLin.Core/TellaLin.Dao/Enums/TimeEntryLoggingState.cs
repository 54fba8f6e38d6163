/*
 * Lists the logging states of a time entry: undefined, none, work time, break time, inactive with
 * an unsaved entry, and logged from mobile. The alias names below reuse these six values.
 */
using System;

namespace TellaLin.Enums.TimeEntries
{
	/// <summary>
	/// Whether and what is currently being logged.
	/// </summary>
	[Serializable()]
	public enum TimeEntryLoggingState
	{
		/// <summary>
		/// Undefined is value 0, so a field that is never assigned reads as Undefined.
		/// </summary>
		Undefined,
		NoActiveEntry,
		WorkTimeLogging,
		BreakTimeLogging,
		InactiveWithUnsavedTimeEntry,
		LoggedMobile,

		EntryNotExist = NoActiveEntry, NotSet = NoActiveEntry, InactiveWithoutUnsavedTimeEntry = NoActiveEntry,
		InAction = WorkTimeLogging, ActiveWorkTimeLogging = WorkTimeLogging, LoggedOn = WorkTimeLogging,
		Paused = BreakTimeLogging, ActiveBreakTimeLogging = BreakTimeLogging, Onbreak = BreakTimeLogging
	}
}
