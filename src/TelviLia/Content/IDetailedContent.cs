using System;
using System.Collections.Generic;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.Settings;
using TellaLin.UIDataModel.Grids;

namespace TellaLin.TelviLia.Content
{
	/// <summary>
	/// A time sheet the main window shows: it holds the entries of its filter and carries out the edit commands.
	/// </summary>
	public interface IDetailedContent
	{
		void Initialize(Guid identityIdParam);

		List<ITimeEntry> TimeEntries { get; set; }

		List<Guid> TimeEntryIds { get; }

		List<Guid> SelectedTimeEntryIds { get; set; }

		ITimeEntry SelectedTimeEntry { get; }

		TimeEntrySearchDto TimeEntryFilter { get; }

		TimeSheetColumns TimeSheetColumns { get; set; }

		ViewingSystem ViewingSystem { get; set; }

		void Copy();

		void Cut();

		void Paste();

		void ForceUpdate();

		// The time sheet's context menu and double-click.
		event EventHandler CreateNewEntry;
		event EventHandler CreateNewEntrySeries;
		event EventHandler CreateNewEntryCopies;
		event EventHandler EditEntry;
		event EventHandler CutEntries;
		event EventHandler CopyEntries;
		event EventHandler PasteEntries;
		event EventHandler DeleteEntries;
		event EventHandler SelectAll;
		event EventHandler AssignToCustomer;
		event EventHandler MarkAsPaid;
		event EventHandler MarkAsOpen;
		event EventHandler MarkAsImportant;
		event EventHandler MarkAsUnimportant;
		event EventHandler MarkAsOnsite;
		event EventHandler MarkAsOffsite;
		event EventHandler MarkAsNotInvoiced;
		event EventHandler MarkAsInvoiced;
	}
}
