/*
 * Wraps a TimeSheetList grid as detailed content. Most properties pass straight through to the
 * grid, and grid events are raised again as this control's own events. The four state queries are
 * answered by whoever subscribes to the matching handler. Initialize ties the search filter to one
 * user id. Paste copies the time entries on the clipboard to the selected entry's date through the
 * time entry service. When the clipboard is marked as a cut, it then deletes the original entries
 * and their siblings.
 */
using PrilaVia.Utils.IoC;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;
using System.ComponentModel;
using PrilaVia.Utils;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.TimeEntryService;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.Core;
using TellaLin.Enums.Settings;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.TelviLia.Controls.TimeSheet;
using TellaLin.UIDataModel.Grids;
using Clipboard = System.Windows.Clipboard;
using IDataObject = System.Windows.IDataObject;

// ReSharper disable once CheckNamespace
namespace TellaLin.TelviLia.Content
{
	public partial class FilteredListContent : UserControl, IDetailedContent
	{
		/// <summary>
		/// Holds a factory rather than a resolved instance, so the TimeEntryService property asks
		/// the IoC container again on every access.
		/// </summary>
		private readonly Func<TimeEntryServiceDelegate> timeEntryService;
		private TimeEntrySearchDto filter;
		/// <summary>
		/// Stays Guid.Empty until Initialize runs, so a filter set before then is limited to
		/// Guid.Empty.
		/// </summary>
		private Guid userId = Guid.Empty;

		public FilteredListContent()
		{
			this.InitializeComponent();
			this.timeEntryService = () => IoC.Kernel.Get<TimeEntryServiceDelegate>();
		}

		public TimeEntryServiceDelegate TimeEntryService => this.timeEntryService();
		/// <summary>
		/// Reapplies the current filter so its FilteredUsers list is rebuilt for the new user. A
		/// filter must already be set, because the setter writes into it.
		/// </summary>
		public void Initialize(Guid identityIdParam)
		{
			this.Initialize(identityIdParam, this.TimeEntryFilter);
		}
		/// <summary>
		/// The user id is assigned first because the TimeEntryFilter setter reads it when it builds
		/// FilteredUsers.
		/// </summary>
		public void Initialize(Guid identityIdParam, TimeEntrySearchDto filterParam)
		{
			this.userId = identityIdParam;
			this.TimeEntryFilter = filterParam;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<ITimeEntry> TimeEntries
		{
			get
			{
				return this.timeSheet.TimeEntries;
			}

			set
			{
				// Drops every entry whose runtime type implements IActiveTimeEntry before handing
				// the list to the grid. The getter then returns the grid's list, not the one
				// passed in. The value must not be null, since Where is called on it.
				this.timeSheet.TimeEntries = value.Where(t => !t.GetType().ImplementsInterface(typeof(IActiveTimeEntry))).ToList();
			}
		}
		public TimeSheetColumn SortColumn
		{
			get
			{
				return this.timeSheet.SortColumn;
			}

			set
			{
				this.timeSheet.SortColumn = value;
			}
		}

		public int SortOrder
		{
			get
			{
				return this.timeSheet.SortOrder;
			}

			set
			{
				this.timeSheet.SortOrder = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<Guid> SelectedTimeEntryIds
		{
			get
			{
				return this.timeSheet.SelectedTimeEntryIds;
			}

			set
			{
				this.timeSheet.SelectedTimeEntryIds = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<ITimeEntry> SelectedTimeEntries
		{
			get
			{
				return this.timeSheet.SelectedTimeEntries;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<Guid> TimeEntryIds
		{
			get
			{
				return this.timeSheet.TimeEntryIds;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TimeSheetColumns TimeSheetColumns
		{
			get
			{
				return this.timeSheet.Columns;
			}

			set
			{
				this.timeSheet.Columns = value;
			}
		}

		public DateTime SelectedDate
		{
			get
			{
				// Takes the LogonDate of the first selected entry, or DateTime.MinValue when
				// nothing is selected. The setter ignores any value it is given.
				return this.SelectedTimeEntries.FirstOrDefault()?.LogonDate ?? DateTime.MinValue;
			}

			set
			{
			}
		}
		public DateTime? LockedUpTo
		{
			get
			{
				return this.timeSheet.LockedUpTo;
			}
			set
			{
				this.timeSheet.LockedUpTo = value;
			}
		}

		public TimeEntrySearchDto TimeEntryFilter
		{
			get
			{
				return this.filter;
			}
			set
			{
				// Keeps the given object itself, then replaces its FilteredUsers with a
				// one-element list holding the current user id, discarding any users it carried.
				this.filter = value;
				this.filter.FilteredUsers = new List<Guid> { this.userId };
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ITimeEntry SelectedTimeEntry
		{
			get
			{
				return this.timeSheet.SelectedTimeEntry;
			}

			set
			{
				this.timeSheet.SelectedTimeEntry = value;
			}
		}

		public ViewingSystem ViewingSystem
		{
			get
			{
				return this.timeSheet.ViewingSystem;
			}
			set
			{
				this.timeSheet.ViewingSystem = value;
			}
		}
		/// <summary>
		/// Each grid event handler passes the grid's sender and arguments on unchanged. When no one
		/// has subscribed, nothing is raised.
		/// </summary>
		private void OnCreateNewEntry(object sender, EventArgs e)
		{
			this.CreateNewEntry?.Invoke(sender, e);
		}

		private void OnCreateNewEntryCopies(object sender, EventArgs e)
		{
			this.CreateNewEntryCopies?.Invoke(sender, e);
		}

		private void OnCreateNewEntrySeries(object sender, EventArgs e)
		{
			this.CreateNewEntrySeries?.Invoke(sender, e);
		}

		private void OnEditEntry(object sender, EventArgs e)
		{
			this.EditEntry?.Invoke(sender, e);
		}

		private void OnCopy(object sender, EventArgs e)
		{
			this.CopyEntries?.Invoke(sender, e);
		}

		private void OnCut(object sender, EventArgs e)
		{
			this.CutEntries?.Invoke(sender, e);
		}

		private void OnPaste(object sender, EventArgs e)
		{
			this.PasteEntries?.Invoke(sender, e);
		}

		private void OnDelete(object sender, EventArgs e)
		{
			this.DeleteEntries?.Invoke(sender, e);
		}

		private void OnSelectAll(object sender, EventArgs e)
		{
			this.SelectAll?.Invoke(sender, e);
		}

		private void OnMarkAsPaid(object sender, EventArgs e)
		{
			this.MarkAsPaid?.Invoke(sender, e);
		}

		private void OnMarkAsOpen(object sender, EventArgs e)
		{
			this.MarkAsOpen?.Invoke(sender, e);
		}

		private void OnMarkAsImportant(object sender, EventArgs e)
		{
			this.MarkAsImportant?.Invoke(sender, e);
		}

		private void OnMarkAsUnimportant(object sender, EventArgs e)
		{
			this.MarkAsUnimportant?.Invoke(sender, e);
		}

		private void OnMarkAsOnsite(object sender, EventArgs e)
		{
			this.MarkAsOnsite?.Invoke(sender, e);
		}

		private void OnMarkAsOffsite(object sender, EventArgs e)
		{
			this.MarkAsOffsite?.Invoke(sender, e);
		}

		private void OnMarkAsInvoiced(object sender, EventArgs e)
		{
			this.MarkAsInvoiced?.Invoke(sender, e);
		}

		private void OnMarkAsNotInvoiced(object sender, EventArgs e)
		{
			this.MarkAsNotInvoiced?.Invoke(sender, e);
		}

		public event ControlState AccessStateHandler;
		public event ControlState EditStateHandler;
		public event ControlState PasteStateHandler;
		public event ControlState EditItemStateHandler;

		public event EventHandler CreateNewEntry;
		public event EventHandler CreateNewEntrySeries;
		public event EventHandler CreateNewEntryCopies;
		public event EventHandler CopyEntries;
		public event EventHandler CutEntries;
		public event EventHandler PasteEntries;
		public event EventHandler EditEntry;
		public event EventHandler DeleteEntries;
		public event EventHandler SelectAll;
		public event EventHandler MarkAsPaid;
		public event EventHandler MarkAsOpen;
		public event EventHandler MarkAsImportant;
		public event EventHandler MarkAsUnimportant;
		public event EventHandler MarkAsOnsite;
		public event EventHandler MarkAsOffsite;
		public event EventHandler MarkAsInvoiced;
		public event EventHandler MarkAsNotInvoiced;

		/// <summary>
		/// The comparison with true turns a missing subscriber (null) into false. With several
		/// subscribers, the multicast delegate returns only the last one's result.
		/// </summary>
		public bool GetAccessState(object callingCtrl)
		{
			return this.AccessStateHandler?.Invoke(callingCtrl) == true;
		}

		public bool GetEditState(object callingCtrl)
		{
			return this.EditStateHandler?.Invoke(callingCtrl) == true;
		}

		public bool GetPasteState(object callingCtrl)
		{
			return this.PasteStateHandler?.Invoke(callingCtrl) == true;
		}

		public bool GetEditItemState(object callingCtrl)
		{
			return this.EditItemStateHandler?.Invoke(callingCtrl) == true;
		}

		public void Copy()
		{
			this.timeSheet.Copy();
		}

		public IDataObject CopyAll()
		{
			return this.timeSheet.CopyAll();
		}

		public void Cut()
		{
			this.timeSheet.Cut();
		}

		/// <summary>
		/// Does nothing unless the clipboard holds data in the TimeEntryDto format and the grid has
		/// a selected entry.
		/// </summary>
		public void Paste()
		{
			if (!Clipboard.ContainsData(typeof(TimeEntryDto).FullName))
				return;

			var selectedEntry = this.timeSheet.SelectedTimeEntry;
			if (selectedEntry == null)
				return;

			// The as cast yields null when the clipboard data is not a List<TimeEntryDto>, and the
			// method then returns quietly.
			var entriesToCopy = Clipboard
				.GetData(typeof(TimeEntryDto).FullName) as List<TimeEntryDto>;
            if (entriesToCopy == null)
				return;

            var authentication = TpClientServiceLocator.Authentication;


            string error = null;
            var result = false;
            TpFault fault = null;

            // Runs the copy inside SecuredWebCall, which returns a success flag and reports
            // problems through error. The service returns a fault object. Cast throws if any
            // clipboard entry is not a TimeEntrySaveDto. Only the date part of the selected
            // entry's LogonTime is sent, so an entry logged at 14:30 gives that day at midnight.
            TimeEntryService((ts) =>
            {
                result = StaticServiceCallHelper.SecuredWebCall(
                    ts as ICommunicationObject,
                    out error,
                    () =>
                    {
                        fault = ts.CopyTimeEntries(
                                authentication,
                                entriesToCopy.Cast<TimeEntrySaveDto>().ToList(),
                                selectedEntry.LogonTime.Date);
                    });
            });
            // A failed copy throws a FaultException carrying the error text, so the cut deletion
            // below never runs after a failed copy.
            if (!StaticServiceCallHelper.EvaluateFault(fault, result, ref error))
            {
                throw new FaultException(error);
            }

            // The originals are deleted only when the clipboard also carries ClipboardCommand.Cut,
            // so a plain copy leaves them in place.
            if ((Clipboard.GetData(typeof(ClipboardCommand).FullName) as ClipboardCommand?) == ClipboardCommand.Cut &&
				entriesToCopy != null)
			{
                TimeEntryService((ts) =>
                {
                    result = StaticServiceCallHelper.SecuredWebCall(
                        ts as ICommunicationObject,
                        out error,
                        () =>
                        {
                            // Gathers the ids and then the sibling ids, skipping empty ones. For
                            // example, entries A (sibling C) and B (no sibling) give A, B, C.
                            // Duplicates are not removed.
                            var entriesToRemove = entriesToCopy
                                .Select(t => t.Id)
                                .Concat(entriesToCopy.Select(e => e.SiblingId))
                                .Where(id => id != Guid.Empty)
                                .ToList();
                            // Deletion runs only after the copy has succeeded, so a failure here
                            // leaves both the originals and the new copies in place.
                            fault = ts.DeleteTimeEntries(
                                    authentication,
                                    entriesToRemove);
                        });
                });
                if (!StaticServiceCallHelper.EvaluateFault(fault, result, ref error))
                {
                    throw new FaultException(error);
                }
            }
        }

		/// <summary>
		/// Has an empty body, so calling it has no effect.
		/// </summary>
		public void ForceUpdate() { }
		/// <summary>
		/// Forwards the grid's customer assignment event the same way as the other handlers.
		/// </summary>
		private void OnAssignToCustomer(object sender, EventArgs e)
		{
			this.AssignToCustomer?.Invoke(sender, e);
		}
		public event EventHandler AssignToCustomer;
	}
}
