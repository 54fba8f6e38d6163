/*
 * Shows a list of time entries as rows of a details list view, with per-column display settings,
 * sorting, row colouring, clipboard export and a context menu. Assigning TimeEntries stores the
 * list and calls SortEntries, which sorts it in place by SortColumn and SortOrder and then assigns
 * it back with the sorted flag set. That second pass through the setter rebuilds the rows through
 * the export service and keeps the selection and scroll position. The Columns setter decides which
 * headers exist and in what order, and GetVisibleColumns reads that order back from the header
 * tags for row export, Cut and header-click sorting. Every row's tag is its entry's Guid Id, which
 * the selection, lookup and tooltip code casts back, while commands are raised as public events
 * and state queries go to four ControlState handlers.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using CtrlState;
using MoreLinq;
using Ninject;
using TellaLin.Business.Client;
using TellaLin.Business.Client.Timesheet;
using TellaLin.ClientInterfaces.ConfigurationProvider;
using TellaLin.CommonDialogs.Core;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Dao.Core;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.Core;
using TellaLin.Enums.Settings;
using TellaLin.Enums.TimeEntries;
using TellaLin.Locale;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.TelviLia.Properties;
using TellaLin.UIDataModel.Grids;
using TellaLin.UIDataModel.Settings;
using TellaLin.Utils;

#endregion

namespace TellaLin.TelviLia.Controls.TimeSheet
{
    /// <summary>
    /// Commands from the context menu, a double click and the Return key are not carried out here;
    /// each raises a public event for the host to handle. Copy, CopyAll and Cut are the exceptions,
    /// because they build clipboard data themselves through the export service.
    /// </summary>
    public class TimeSheetList : LocalizedControl
    {
        /// <summary>
        /// Settings object holding per-column visibility, display index, width and the bound
        /// header. It stays null until Columns is set, and while it is null the Columns getter also
        /// returns null.
        /// </summary>
        private TimeSheetColumns columns;

        /// <summary>
        /// Item index from the last selection event that was forwarded; -1 means none has been
        /// forwarded yet. OnSeletedIndexChanged reads it to decide whether to drop an event.
        /// </summary>
        public int LastIndex { get; set; } = -1;

        /// <summary>
        /// Backing list that SortEntries sorts in place. After an outside assignment it is the same
        /// list object the caller passed, so sorting also reorders the caller's list.
        /// </summary>
        private List<ITimeEntry> timeEntries = new List<ITimeEntry>();

        /// <summary>
        /// Default viewing system until the host sets ViewingSystem.
        /// </summary>
        private ViewingSystem viewingSystem = ViewingSystem.Local;

        /// <summary>
        /// Handshake flag between SortEntries and the TimeEntries setter; it is true only for the
        /// instant between SortEntries setting it and the setter clearing it.
        /// </summary>
        private bool sorted;

        /// <summary>
        /// Loaded once in the constructor and read only by the Columns property to decide per
        /// product line which headers exist. The TimeEntries setter reloads the settings on each
        /// rebuild instead of using this copy.
        /// </summary>
        private readonly IRegTpClientSettings regTpClientSettings;

        /// <summary>
        /// Container that owns the context menu and the tooltip; Dispose disposes it.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Designer headers, most of them bound to a column enum value in the Columns setter.
        /// SortEntries also has cases for columns that have no header field in this class, such as
        /// TaskId.
        /// </summary>
        private ColumnHeader columnDate;
        private ColumnHeader columnDay;
        private ColumnHeader columnPaid;
        private ColumnHeader columnTask;
        private ColumnHeader columnProject;
        private ColumnHeader columnStart;
        private ColumnHeader columnEnd;
        private ColumnHeader columnWorktime;
        private ColumnHeader columnBreak;
        private ColumnHeader columnLeave;
        private ColumnHeader columnOvertime;
        private ColumnHeader columnSick;
        private ColumnHeader columnJourney;
        private ColumnHeader columnCustomerName;
        private ColumnHeader columnCustomerRefNr;
        /// <summary>
        /// List view that shows the rows. OwnerDraw is on, but the three draw handlers only ask for
        /// default drawing.
        /// </summary>
        private TellaLinListView sheet;
        private ContextMenuStrip timeSheetContextMenu;
        private ToolStripMenuItem editCreateNewEntry;
        private ToolStripMenuItem editCreateNewSeries;
        private ToolStripMenuItem editEditEntry;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem editCopy;
        private ToolStripMenuItem editDelete;
        private ToolStripMenuItem editSelectAll;
        private ToolStripSeparator toolStripMenuItem3;
        /// <summary>
        /// Extender created in InitializeComponent under the section TimeSheetList; the list view,
        /// the control itself and every menu item are registered with it under a key.
        /// </summary>
        private ControlStateExtender controlState;
        private ToolStripMenuItem editPaste;
        private ToolStripMenuItem editCut;
        private ColumnHeader columnDescription;
        /// <summary>
        /// Shown by hand from OnMouseHover instead of being attached to a control.
        /// </summary>
        private ToolTip toolTip;
        private ToolStripMenuItem editCreateNewCopies;
        private ToolStripMenuItem editAssignToCustomer;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripSeparator toolStripMenuItem5;
        private ColumnHeader columnIsImportant;
        private ColumnHeader columnOnSite;
        private ToolStripMenuItem toolStripMenuItem2;
        private ToolStripMenuItem markPaid;
        private ToolStripMenuItem markImportant;
        private ToolStripMenuItem markOnsite;
        private ToolStripMenuItem toolStripMenuItem6;
        private ToolStripMenuItem unmarkPaid;
        private ToolStripMenuItem unmarkImportant;
        private ToolStripMenuItem unmarkOnsite;
        private ColumnHeader columnCreated;
        private ColumnHeader columnCreatedBy;
        private ColumnHeader columnLastupdate;
        private ColumnHeader columnLastupdateBy;
        private ToolStripMenuItem markNotInvoiced;
        private ToolStripMenuItem unmarkNotInvoiced;
        private ColumnHeader columnNotInvoiced;
        private ColumnHeader columnOnCallService;
        private ColumnHeader columnLogonOrigin;
        private ColumnHeader columnLogonGeoAddress;
        private ColumnHeader columnLogoffOrigin;
        private ColumnHeader columnLogoffGeoAddress;
        private ColumnHeader columnCut;

        /// <summary>
        /// SortOrder starts at 1 and SortColumn at Date, so the first assignment to TimeEntries
        /// sorts ascending by logon time.
        /// </summary>
        public TimeSheetList()
        {
            SortOrder = 1;
            SortColumn = TimeSheetColumn.Date;
            InitializeComponent();
            // The extender is created and given its control keys inside InitializeComponent, so it
            // can only be initialized after that call.
            controlState.Initialize(this);
            // In the designer, or when no GUI provider is registered, the settings stay null.
            if (IoC.Kernel.IsRegistered<ITelviLiaProvider>()) regTpClientSettings = ClientFactory.TelviLiaProvider.LoadRegTpClientSettings();
        }

        /// <summary>
        /// Hidden from designer serialization, so the form designer never writes the settings
        /// object into generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeSheetColumns Columns
        {
            // The getter copies the live header state back into the settings before returning
            // them. Visibility becomes false for any header that is no longer in the list view,
            // and display index and width are saved only for headers with a valid display index.
            get
            {
                // Before Columns has first been set there is nothing to copy back.
                if (columns == null) return null;

                // The authentication service supplies the permission list that is checked below.
                var auth = TpClientServiceLocator.Authentication;
                // Every enum value is visited, including values that have no header; the
                // Header.ContainsKey test below skips those values.
                foreach (TimeSheetColumn column in Enum.GetValues(typeof(TimeSheetColumn)))
                {
                    // The product line is read from regTpClientSettings, which is loaded only when
                    // the GUI provider is registered. Without it, this getter and the setter fail
                    // for any non-null columns.
                    if (regTpClientSettings.ProductLine == ProductLine.WebApp && column == TimeSheetColumn.Overtime)
                        continue;

                    // && binds tighter than ||. The condition is true for a Mobile product line
                    // with the lastUpdate@access permission, and otherwise for every column except
                    // the four created and last-update columns. This matches the setter, which
                    // binds those four headers only in that case.
                    if (regTpClientSettings.ProductLine == ProductLine.Mobile &&
                        auth.Permissions.Contains("lastUpdate@access") ||
                        column != TimeSheetColumn.Created &&
                        column != TimeSheetColumn.CreatedBy &&
                        column != TimeSheetColumn.LastUpdate &&
                        column != TimeSheetColumn.LastUpdateBy)
                    {
                        // On MobileGuard the two geo address headers are removed and never bound,
                        // so their saved state is left untouched.
                        if (regTpClientSettings.ProductLine == ProductLine.MobileGuard)
                            switch (column)
                            {
                                case TimeSheetColumn.LogoffGeoAddress:
                                    continue;
                                case TimeSheetColumn.LogonGeoAddress:
                                    continue;
                            }

                        // Only columns that are still marked visible and bound to a header are
                        // copied back. A column that is already hidden keeps its stored index and
                        // width.
                        if (columns.Visibility[column] && columns.Header.ContainsKey(column))
                        {
                            // A header that has been taken out of the list view has no ListView,
                            // so it is saved as hidden.
                            columns.Visibility[column] = columns.Header[column].ListView != null;
                            // The guard keeps a negative display index from overwriting the saved
                            // position and width.
                            if (columns.Header[column].DisplayIndex >= 0)
                            {
                                columns.DisplayIndex[column] = columns.Header[column].DisplayIndex;
                                columns.Width[column] = columns.Header[column].Width;
                            }
                        }
                    }
                }
                // The returned object is the same instance that was set, updated in place.
                return columns;
            }
            // The setter binds each column enum to its designer header and removes the headers
            // that this product line or permission set must not show. It then rebuilds the list
            // view in saved display order.
            set
            {
                // The object is stored before the null check, so setting null clears the bound
                // settings and leaves the headers as they are.
                columns = value;
                if (columns == null) return;

                // The columns bound here get their header on every product line.
                columns.SetColumn(TimeSheetColumn.Break, columnBreak);
                columns.SetColumn(TimeSheetColumn.Date, columnDate);
                columns.SetColumn(TimeSheetColumn.Day, columnDay);
                columns.SetColumn(TimeSheetColumn.End, columnEnd);
                columns.SetColumn(TimeSheetColumn.Leave, columnLeave);
                columns.SetColumn(TimeSheetColumn.Paid, columnPaid);
                columns.SetColumn(TimeSheetColumn.Project, columnProject);
                columns.SetColumn(TimeSheetColumn.Start, columnStart);
                columns.SetColumn(TimeSheetColumn.Task, columnTask);
                columns.SetColumn(TimeSheetColumn.Worktime, columnWorktime);
                columns.SetColumn(TimeSheetColumn.Description, columnDescription);
                columns.SetColumn(TimeSheetColumn.Journey, columnJourney);
                columns.SetColumn(TimeSheetColumn.OnCallService, columnOnCallService);
                columns.SetColumn(TimeSheetColumn.Sick, columnSick);
                columns.SetColumn(TimeSheetColumn.CutTime, columnCut);
                
                columns.SetColumn(TimeSheetColumn.CustomerName, columnCustomerName);
                columns.SetColumn(TimeSheetColumn.CustomerRefNr, columnCustomerRefNr);
                columns.SetColumn(TimeSheetColumn.IsImportant, columnIsImportant);
                columns.SetColumn(TimeSheetColumn.IsOnSite, columnOnSite);
                columns.SetColumn(TimeSheetColumn.IsNotInvoiced, columnNotInvoiced);

                var auth = TpClientServiceLocator.Authentication;
                // Unless the product line is Mobile and the lastUpdate@access permission is held,
                // the four created and last-update headers are taken out of the list view and
                // never bound, so they can't be shown or saved.
                if (regTpClientSettings.ProductLine != ProductLine.Mobile ||
                    !auth.Permissions.Contains("lastUpdate@access"))
                {
                    sheet.Columns.Remove(columnCreated);
                    sheet.Columns.Remove(columnCreatedBy);
                    sheet.Columns.Remove(columnLastupdate);
                    sheet.Columns.Remove(columnLastupdateBy);
                }
                else
                {
                    columns.SetColumn(TimeSheetColumn.Created, columnCreated);
                    columns.SetColumn(TimeSheetColumn.CreatedBy, columnCreatedBy);
                    columns.SetColumn(TimeSheetColumn.LastUpdate, columnLastupdate);
                    columns.SetColumn(TimeSheetColumn.LastUpdateBy, columnLastupdateBy);
                }

                // On MobileGuard the geo address headers are removed without being bound.
                if (regTpClientSettings.ProductLine == ProductLine.MobileGuard)
                {
                    sheet.Columns.Remove(columnLogonGeoAddress);
                    sheet.Columns.Remove(columnLogoffGeoAddress);
                }
                else
                {
                    columns.SetColumn(TimeSheetColumn.LogonGeoAddress, columnLogonGeoAddress);
                    columns.SetColumn(TimeSheetColumn.LogoffGeoAddress, columnLogoffGeoAddress); 
                }
                

                // The origin columns are bound on every product line.
                columns.SetColumn(TimeSheetColumn.LogonOrigin, columnLogonOrigin);
                columns.SetColumn(TimeSheetColumn.LogoffOrigin, columnLogoffOrigin);

                // On WebApp the overtime header is removed. Both the getter and the rebuild loop
                // below also skip Overtime there.
                if (regTpClientSettings.ProductLine == ProductLine.WebApp) sheet.Columns.Remove(columnOvertime);
                else columns.SetColumn(TimeSheetColumn.Overtime, columnOvertime);

                // Redrawing is held off while the headers are removed and added back.
                sheet.BeginUpdate();
                // All headers are removed, and then only the visible, bound headers are added back
                // in ascending saved display index. Each one gets a consecutive display index and
                // a tag holding its column enum; GetVisibleColumns relies on that tag.
                sheet.Columns.Clear();
                // Only keys in DisplayIndex are visited, so a bound column with no stored display
                // index is never added back. For example, saved indexes Day=0, Paid=1 and Date=2,
                // all visible, give the order Day, Paid, Date. OrderBy is stable, so columns with
                // equal saved indexes keep their dictionary order.
                foreach (var c in columns.DisplayIndex.Select(v => new { column = v.Key, index = v.Value }).OrderBy(c => c.index))
                {
                    if (columns.Visibility[c.column] && columns.Header.ContainsKey(c.column))
                    {
                        // Overtime is skipped on WebApp whatever its saved visibility says.
                        if (regTpClientSettings.ProductLine == ProductLine.WebApp && c.column == TimeSheetColumn.Overtime) continue;
                        if (columns.Visibility[c.column])
                            if (columns.Header[c.column].ListView == null)
                            {
                                var header = columns.Header[c.column];
                                header.Tag = c.column;
                                // The next free position becomes the display index, so positions
                                // come out without gaps. For example, saved indexes 0, 3 and 7
                                // become 0, 1 and 2.
                                header.DisplayIndex = sheet.Columns.Count;
                                sheet.Columns.Add(header);
                                // The width is set after the header has been added.
                                header.Width = columns.Width[c.column];
                            }
                    }
                }
                sheet.EndUpdate();
            }
        }

        /// <summary>
        /// Returns the string form of each item's tag and skips null or untagged items. The result
        /// is copied into a list, so it still holds after sheet.Items.Clear.
        /// </summary>
        private IEnumerable<string> ToTags(IEnumerable<ListViewItem> items)
        {
            return items.Where(i => i != null && i.Tag != null).Select(i => i.Tag.ToString()).ToList();
        }

        /// <summary>
        /// Finds the items in listview whose tag string appears in tags by joining on the string.
        /// The result follows the list view's item order, and an item appears once for each
        /// matching tag, so duplicate tags return it more than once.
        /// </summary>
        private IEnumerable<ListViewItem> ToItems(ListView listview, IEnumerable<string> tags)
        {
            return listview.Items.OfType<ListViewItem>().Where(i => i != null && i.Tag != null)
                .Join(tags, i => i.Tag.ToString(), t => t, (i, t) => i).ToList();

        }

        /// <summary>
        /// Hidden from designer serialization, like Columns.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<ITimeEntry> TimeEntries
        {
            get { return timeEntries; }
            set
            {
                // In design mode the assignment is ignored, so the field keeps its current list.
                if (DesignMode) return;
                // The setter can be called from a worker thread; it re-invokes itself on the list
                // view's thread, because list view items may only be changed on the thread that
                // created the control.
                if (sheet.InvokeRequired)
                    sheet.Invoke(new Action(() => { TimeEntries = value; }));
                else
                {
                    // The sorted flag is a one-shot handshake with SortEntries: a refresh here
                    // runs only after SortEntries has set the flag, and the flag is cleared at
                    // once so the next outside assignment goes through sorting first. Without the
                    // reset every later assignment would skip sorting, and without the flag this
                    // setter and SortEntries would call each other without end.
                    if (sorted)
                    {
                        sorted = false;
                        // An empty or null list clears the rows and returns before the entries
                        // field is replaced, so TimeEntries keeps its previous list while the view
                        // is empty.
                        if (value == null || value.Count == 0) { sheet.Items.Clear(); return; }

                        // The settings are reloaded on each rebuild, so changed colours and the
                        // popup setting take effect at the next assignment.
                        var rs = ClientFactory.TelviLiaProvider.LoadRegTpClientSettings();
                        // The first string from the export becomes the item text and the rest
                        // become sub items in order. They line up with the headers only when the
                        // export returns one string for each listed column.
                        var visibleColumns = GetVisibleColumns();
                        var auth = TpClientServiceLocator.Authentication;
                        // The permission is checked once per rebuild, not once per row.
                        var lastUpdatePermission = auth.Permissions.Contains("lastUpdate@access");

                        // EndUpdate is called on the success path and again in the catch block.
                        sheet.BeginUpdate();
                        try
                        {
                            // The new list is stored before any row is built, so TimeEntries
                            // returns the new value even if building a row fails and the error is
                            // shown.
                            timeEntries = value;
                            // The top item and the selected item Ids are captured before the items
                            // are cleared, because clearing discards both the scroll position and
                            // the selection.
                            var topItem = sheet.TopItem;
                            // When there is no top item, as in an empty list, the scroll position
                            // falls back to row 0.
                            var lastView = topItem?.Index ?? 0;
                            // The selection is kept as the string form of each item's Guid tag.
                            // After the rebuild the new items are matched by the same string, so
                            // the selection follows entries even when sorting has moved them to
                            // other rows.
                            var selectedItemsTags = ToTags(sheet.SelectedItems.OfType<ListViewItem>());

                            sheet.Items.Clear();

                            // Only TimeEntryDecorator instances become rows; other ITimeEntry
                            // implementations stay in TimeEntries but are not shown.
                            foreach (var te in timeEntries.OfType<TimeEntryDecorator>())
                            {
                                var itemDto = new ListViewItem();
                                if (rs.ShowTimeEntryPopups)
                                    itemDto.ToolTipText = te.Description;
                                // The tag holds the entry Id as a Guid. SelectedTimeEntryIds,
                                // TimeEntryIds, SelectedTimeEntry and the hover tooltip all cast
                                // the tag back to Guid, so every item must carry one.
                                itemDto.Tag = te.Id;
                                // The export gets the visible columns, the decorator and the
                                // current viewing system.
                                var subItems = ClientFactory.TimeEntryExportService.ExportToLine(visibleColumns, te, viewingSystem);

                                // When the export returns no cells the item is still added, with
                                // no text and no styling, so the row count always matches the
                                // number of decorators.
                                if (subItems.Count > 0)
                                {
                                    itemDto.Text = subItems[0];
                                    // Style flags are collected first and applied once to a new
                                    // Font further down.
                                    var font = FontStyle.Regular;
                                    // Vacation entries get bold in addition to any italic set
                                    // below.
                                    if (te.Usage == TimeEntryType.Vacation) font |= FontStyle.Bold;
                                    // The row colour is chosen by priority. An active entry comes
                                    // first. Then a virtual break-only entry, with break above
                                    // zero and work time of zero. Then an entry changed after it
                                    // was created, shown only with the permission and the
                                    // ShowChanges setting. Then a missing entry, then a virtual
                                    // web entry preview, and last the entry's own colours. Only
                                    // the first match applies.
                                    if (te.IsActiveTimeEntry)
                                    {
                                        font |= FontStyle.Italic;
                                        itemDto.ForeColor = Color.FromArgb(rs.ActiveTextColor);
                                        itemDto.BackColor = Color.FromArgb(rs.ActiveBackgroundColor);
                                    }
                                    else
                                    {
                                        // Entries dated on or before LockedUpTo are drawn in
                                        // italics, in addition to any bold style for vacation
                                        // entries.
                                        if (LockedUpTo != null && te.LogonDate <= (DateTime)LockedUpTo)
                                        {
                                            font |= FontStyle.Italic;
                                        }

                                        if (te.IsVirtual && te.BreakTime100 > 0 && te.WorkTime100 == 0)
                                        {
                                            itemDto.ForeColor = Color.FromArgb(rs.BreakTextColor);
                                            itemDto.BackColor = Color.FromArgb(rs.BreakBackgroundColor);
                                        }
                                        else if (lastUpdatePermission && rs.ShowChanges && !TimeHelper.EqualsCreated(te.LastUpdate, te.Created, 5))
                                        {
                                            itemDto.ForeColor = Color.FromArgb(rs.UpdatedTextColor);
                                            itemDto.BackColor = Color.FromArgb(rs.UpdatedBackgroundColor);
                                        }
                                        else if (te.Usage == TimeEntryType.Missing)
                                        {
                                            itemDto.ForeColor = Color.FromArgb(rs.MissingTextColor);
                                            itemDto.BackColor = Color.FromArgb(rs.MissingBackgroundColor);
                                        }
                                        else if (te.Usage == TimeEntryType.WebEntry && te.IsVirtual)
                                        {
                                            itemDto.ForeColor = Color.FromArgb(rs.DataPreviewTextColor);
                                            itemDto.BackColor = Color.FromArgb(rs.DataPreviewBackgroundColor);
                                        }
                                        else
                                        {
                                            // The entry's colour values are cast to int for
                                            // Color.FromArgb, which reads each one as a 32-bit
                                            // ARGB value.
                                            itemDto.ForeColor = Color.FromArgb((int)te.TextColor);
                                            itemDto.BackColor = Color.FromArgb((int)te.BackgroundColor);
                                        }
                                    }

                                    // The font is rebuilt from the item's current family and size
                                    // with the combined style flags, so bold and italic can both
                                    // apply to one row.
                                    itemDto.Font = new Font(itemDto.Font.FontFamily, itemDto.Font.SizeInPoints, font);

                                    // Index 0 has already become the item text, so sub items start
                                    // at 1.
                                    for (var i = 1; i < subItems.Count; i++)
                                    {
                                        itemDto.SubItems.Add(subItems[i]);
                                    }
                                }
                                // With UseItemStyleForSubItems set, the item's fore colour, back
                                // colour and font also apply to every cell in the row.
                                itemDto.UseItemStyleForSubItems = true;
                                sheet.Items.Add(itemDto);
                            }

                            // Updating is ended before the selection and scroll are restored,
                            // because EnsureVisible and TopItem need the list view to lay out its
                            // items.
                            sheet.EndUpdate();

                            // Failures while restoring the selection or scroll position are
                            // swallowed, so that they never hide the refreshed rows. Other
                            // failures during the rebuild are shown to the user.
                            try
                            {
                                // Rows are matched to the saved selection by tag string. Entries
                                // that are no longer in the list are simply not selected again.
                                var items = ToItems(sheet, selectedItemsTags);
                                foreach (var it in items)
                                {
                                    // Setting Selected raises ItemSelectionChanged, so restoring
                                    // the selection also goes through OnSeletedIndexChanged.
                                    it.Selected = true;
                                }

                                // The scroll position is restored by row index, not by entry. If
                                // the list has become shorter than the old top index, no scrolling
                                // is done.
                                if (sheet.Items.Count > lastView)
                                {
                                    // EnsureVisible only scrolls as far as needed, so TopItem is
                                    // also set to bring the old top row back to the top.
                                    sheet.Items[lastView].EnsureVisible();
                                    sheet.TopItem = sheet.Items[lastView];
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        catch (Exception e)
                        {
                            // Rows that were added before the failure stay in the list view,
                            // because the items were cleared earlier.
                            sheet.EndUpdate();
                            // The error is shown with this control as owner and a fixed caption.
                            ApplicationHelper.ShowException(this, "Update Time Entries", e);
                        }
                    }
                    else
                    {
                        // An outside assignment only stores the list and sorts it; SortEntries
                        // then sets the flag and assigns the list back, which re-enters this
                        // setter and builds the rows. A null value becomes an empty list, so
                        // TimeEntries never returns null afterwards.
                        timeEntries = value ?? new List<ITimeEntry>();
                        SortEntries();
                    }
                }
            }
        }

        /// <summary>
        /// The list follows column position, not display order, and only headers with a tag are
        /// included. The export uses it to decide which cells each row gets, and sorting uses it to
        /// map a clicked column index to a column enum.
        /// </summary>
        private List<TimeSheetColumn> GetVisibleColumns()
        {
            // The capacity is sized to the header count. Headers without a tag are left out, so
            // the list can be shorter than the header count.
            var visibleColumns = new List<TimeSheetColumn>(sheet.Columns.Count);
            foreach (var ch in sheet.Columns.Cast<ColumnHeader>().Where(ch => ch.Tag != null))
            {
                // The tag was set to the column enum when the Columns setter added the header.
                visibleColumns.Add((TimeSheetColumn)ch.Tag);
            }
            return visibleColumns;
        }

        /// <summary>
        /// A change takes effect at the next row rebuild or clipboard export; setting it does not
        /// refresh the rows.
        /// </summary>
        public ViewingSystem ViewingSystem
        {
            get { return viewingSystem; }
            set { viewingSystem = value; }
        }

        /// <summary>
        /// Ids come back in the list view's selection order. Every selected row must carry a Guid
        /// tag, as the TimeEntries setter gives it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<Guid> SelectedTimeEntryIds
        {
            get
            {
                var result = new List<Guid>();
                foreach (ListViewItem item in sheet.SelectedItems)
                {
                    result.Add((Guid)item.Tag);
                }
                return result;
            }
            // The value must not be null. Rows whose Id is not in the list are deselected.
            set
            {
                sheet.BeginUpdate();
                foreach (ListViewItem item in sheet.Items)
                {
                    // List.Contains searches linearly, so this costs rows times ids comparisons.
                    item.Selected = value.Contains((Guid)item.Tag);
                }
                sheet.EndUpdate();
            }
        }

        /// <summary>
        /// Results follow TimeEntries order, not selection order. Entries are matched by Id, so
        /// every entry whose Id belongs to a selected row is included, even several entries that
        /// share one Id.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<ITimeEntry> SelectedTimeEntries
        {
            get
            {
                var result = new List<ITimeEntry>();
                // The Ids are read once before the loop instead of once per entry.
                var ids = SelectedTimeEntryIds;

                foreach (var te in TimeEntries)
                {
                    if (ids.Contains(te.Id)) result.Add(te);
                }
                return result;
            }
        }

        /// <summary>
        /// Ids in displayed row order. After a sort this matches the order of the decorators in
        /// TimeEntries.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<Guid> TimeEntryIds
        {
            get
            {
                var result = new List<Guid>();
                foreach (ListViewItem item in sheet.Items)
                {
                    result.Add((Guid)item.Tag);
                }
                return result;
            }
        }

        /// <summary>
        /// OwnerDraw is on, but all three draw handlers hand painting back to the default renderer,
        /// so items, cells and headers look as they would without owner draw.
        /// </summary>
        private void sheet_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            e.DrawDefault = true;
        }

        private void sheet_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            e.DrawDefault = true;
        }

        private void sheet_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
        }

        /// <summary>
        /// Only selected decorators are exported, and with nothing selected the clipboard is left
        /// unchanged. The empty check runs before decorators with a null TimeEntry are filtered
        /// out, so such a selection still replaces the clipboard with data from an empty sequence.
        /// </summary>
        public void Copy()
        {
            var items = SelectedTimeEntries.OfType<TimeEntryDecorator>().ToList();
            if (items.Count == 0) return;

            // Copying always exports every column except Project and Task, whether or not they are
            // shown. Cut exports only the visible columns.
            var allColumns = Enum.GetValues(typeof(TimeSheetColumn)).OfType<TimeSheetColumn>().Where(v => v != TimeSheetColumn.Project && v != TimeSheetColumn.Task).ToList();
            // The TimeEntry wrapped by each decorator is exported, not the decorator itself.
            var data = ClientFactory.TimeEntryExportDtoService.CreateClipboardData(allColumns, items.Select(t => t.TimeEntry).Where(t => t != null), ViewingSystem, ClipboardCommand.Copy);
            // Passing true keeps the data on the clipboard after the application exits.
            System.Windows.Clipboard.SetDataObject(data, true);
        }

        /// <summary>
        /// CopyAll returns null when there are no decorated entries, instead of returning empty
        /// data.
        /// </summary>
        public System.Windows.IDataObject CopyAll()
        {
            // Covers every decorator in TimeEntries, selected or not.
            var items = TimeEntries.OfType<TimeEntryDecorator>().ToList();
            if (items.Count == 0) return null;

            var allColumns = Enum.GetValues(typeof(TimeSheetColumn)).OfType<TimeSheetColumn>().Where(v => v != TimeSheetColumn.Project && v != TimeSheetColumn.Task).ToList();
            var data = ClientFactory.TimeEntryExportDtoService.CreateClipboardData(allColumns, items.Select(t => t.TimeEntry).Where(t => t != null), ViewingSystem, ClipboardCommand.Copy);
            // The data is wrapped in a WPF DataObject and returned without touching the clipboard.
            return new System.Windows.DataObject(data);
        }

        /// <summary>
        /// Nothing is removed from the list here; the method only builds clipboard data marked with
        /// ClipboardCommand.Cut and puts it on the clipboard.
        /// </summary>
        public void Cut()
        {
            var items = SelectedTimeEntries.OfType<TimeEntryDecorator>().ToList();
            if (items.Count == 0) return;

            // Only the headers now shown, in column order, are passed, unlike Copy.
            var visibleColumns = GetVisibleColumns();
            var data = ClientFactory.TimeEntryExportDtoService.CreateClipboardData(visibleColumns, items.Select(t => t.TimeEntry).Where(t => t != null), ViewingSystem, ClipboardCommand.Cut);
            System.Windows.Clipboard.SetDataObject(data, true);
        }

        #region Events

        #region EditEntry

        /// <summary>
        /// Handles a double click on the list view. The sender is passed on unchanged, so
        /// subscribers see the list view, not this control.
        /// </summary>
        private void OnEditEntry(object sender, MouseEventArgs e)
        {
            // The delegate is copied to a local first, so a subscriber removed between the null
            // check and the call can't leave a null delegate to be invoked.
            var handler = EditEntry;
            if (handler != null) handler(sender, e);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ITimeEntry SelectedTimeEntry
        {
            get
            {
                // Only a single selection yields an entry. With no selection or several selected
                // rows this returns null.
                if (sheet.SelectedItems.Count != 1) return null;

                var id = (Guid)sheet.SelectedItems[0].Tag;
                // The row's Id is looked up in TimeEntries; if that entry is no longer in the
                // list, null is returned.
                return TimeEntries.FirstOrDefault(te => te.Id == id);
            }
            // Setting a value selects its row and scrolls to it, without clearing any existing
            // selection. Null, or an Id that has no row, changes nothing.
            set
            {
                if (value == null) return;

                foreach (ListViewItem item in sheet.Items)
                {
                    // Rows are searched in order, and only the first row with the Id is selected.
                    if (item.Tag != null && (Guid)item.Tag == value.Id)
                    {
                        // The list scrolls to the row before the row is selected.
                        sheet.EnsureVisible(item.Index);
                        item.Selected = true;
                        return;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Raised from OnSeletedIndexChanged with the list view as sender and the list view's
        /// selection event arguments.
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Null turns off the locked italics. Otherwise each entry's LogonDate is compared with it,
        /// inclusively, at the next rebuild.
        /// </summary>
        public DateTime? LockedUpTo { get; set; }

        /// <summary>
        /// Setting it from outside does not sort again; it takes effect at the next TimeEntries
        /// assignment or header click.
        /// </summary>
        public TimeSheetColumn SortColumn { get; set; }

        /// <summary>
        /// Used as a multiplier on every comparison, so 1 sorts ascending and -1 descending. OnSort
        /// only flips the sign, so it is expected to be 1 or -1.
        /// </summary>
        public int SortOrder { get; set; }

        /// <summary>
        /// A selection event is dropped when nothing is selected, the event reports a selection,
        /// and its index differs from the last reported one. Every other change is forwarded, and
        /// its index is stored in LastIndex.
        /// </summary>
        private void OnSeletedIndexChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // For example, with LastIndex 3, an event for item 5 with IsSelected true while
            // SelectedItems is empty is dropped and LastIndex stays 3. The same event for item 3
            // is forwarded.
            if (sheet.SelectedItems.Count == 0 && e.ItemIndex != LastIndex && e.IsSelected)
            {
                return;
            }

            var evt = SelectionChanged;
            if (evt != null) evt(sender, e);
            // LastIndex is updated after the handlers have run, so a handler that reads it sees
            // the previous index.
            LastIndex = e.ItemIndex;
        }

        /// <summary>
        /// Each command event is raised from its menu item's Click handler, with the menu item as
        /// sender; the control does no work of its own for these commands.
        /// </summary>
        public event EventHandler CreateNewEntry;

        public event EventHandler CreateNewEntrySeries;

        public event EventHandler CreateNewEntryCopies;

        /// <summary>
        /// Raised by the Edit menu item, a double click on a row and the Return key.
        /// </summary>
        public event EventHandler EditEntry;

        public event EventHandler CutEntries;

        public event EventHandler CopyEntries;

        public event EventHandler PasteEntries;

        public event EventHandler DeleteEntries;

        public event EventHandler SelectAll;

        public event EventHandler AssignToCustomer;

        public event EventHandler MarkAsPaid;

        /// <summary>
        /// Raised by the unmark paid menu item.
        /// </summary>
        public event EventHandler MarkAsOpen;

        public event EventHandler MarkAsImportant;

        /// <summary>
        /// Raised by the unmark important menu item.
        /// </summary>
        public event EventHandler MarkAsUnimportant;

        public event EventHandler MarkAsOnsite;

        /// <summary>
        /// Raised by the unmark onsite menu item.
        /// </summary>
        public event EventHandler MarkAsOffsite;

        public event EventHandler MarkAsNotInvoiced;

        /// <summary>
        /// Raised by the unmark not invoiced menu item.
        /// </summary>
        public event EventHandler MarkAsInvoiced;

        /// <summary>
        /// These four delegates answer the matching Get...State queries. Each one is called with
        /// the calling control and its bool result is returned.
        /// </summary>
        public event ControlState AccessStateHandler;

        public event ControlState EditStateHandler;

        public event ControlState PasteStateHandler;

        public event ControlState EditItemStateHandler;

        /// <summary>
        /// The menu is registered with Reader and the control state is refreshed before it is
        /// shown, so the enabled state of each item is current when the menu opens.
        /// </summary>
        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            // Only the right button opens the menu; a left button release is ignored here.
            if (e.Button == MouseButtons.Right)

            {
                Reader.Register(this.timeSheetContextMenu);
                this.controlState.Refresh();
                // The mouse position is in list view coordinates because this handler is attached
                // to the list view, so the menu opens at the cursor.
                timeSheetContextMenu.Show(sheet, e.X, e.Y);
                Reader.DeRegister(this.timeSheetContextMenu);
            }
        }

        /// <summary>
        /// Each state query returns false when no handler is attached, so the matching actions stay
        /// disabled by default.
        /// </summary>
        public bool GetAccessState(object callingCtrl)
        {
            var handler = AccessStateHandler;
            return handler != null && handler(callingCtrl);
        }

        public bool GetEditState(object callingCtrl)
        {
            var handler = EditStateHandler;
            return handler != null && handler(callingCtrl);
        }

        public bool GetPasteState(object callingCtrl)
        {
            var handler = PasteStateHandler;
            return handler != null && handler(callingCtrl);
        }

        public bool GetEditItemState(object callingCtrl)
        {
            var handler = EditItemStateHandler;
            return handler != null && handler(callingCtrl);
        }

        #region

        /// <summary>
        /// Each handler below passes its menu item's Click on as the matching public event and
        /// keeps the menu item as sender.
        /// </summary>
        private void OnCreateNewEntry(object sender, EventArgs e)
        {
            var evt = CreateNewEntry;
            if (evt != null) evt(sender, e);
        }

        private void OnCreateNewEntrySeries(object sender, EventArgs e)
        {
            var evt = CreateNewEntrySeries;
            if (evt != null) evt(sender, e);
        }

        private void OnCreateNewEntryCopies(object sender, EventArgs e)
        {
            var evt = CreateNewEntryCopies;
            if (evt != null) evt(sender, e);
        }

        /// <summary>
        /// Serves the Edit menu item's Click. The Return key path in sheet_KeyUp also lands here,
        /// because KeyEventArgs is not a MouseEventArgs.
        /// </summary>
        private void OnEditEntry(object sender, EventArgs e)
        {
            var evt = EditEntry;
            if (evt != null) evt(sender, e);
        }

        private void OnCopy(object sender, EventArgs e)
        {
            var evt = CopyEntries;
            if (evt != null) evt(sender, e);
        }

        private void OnCut(object sender, EventArgs e)
        {
            var evt = CutEntries;
            if (evt != null) evt(sender, e);
        }

        private void OnPaste(object sender, EventArgs e)
        {
            var evt = PasteEntries;
            if (evt != null) evt(sender, e);
        }

        private void OnDelete(object sender, EventArgs e)
        {
            var evt = DeleteEntries;
            if (evt != null) evt(sender, e);
        }

        private void OnSelectAll(object sender, EventArgs e)
        {
            var evt = SelectAll;
            if (evt != null) evt(sender, e);
        }

        private void OnMarkAsPaid(object sender, EventArgs e)
        {
            var evt = MarkAsPaid;
            if (evt != null) evt(sender, e);
        }

        private void OnAssignToCustomer(object sender, EventArgs e)
        {
            var evt = AssignToCustomer;
            if (evt != null) evt(sender, e);
        }

        private void OnMarkAsOpen(object sender, EventArgs e)
        {
            var evt = MarkAsOpen;
            if (evt != null) evt(sender, e);
        }

        private void OnMarkAsImportant(object sender, EventArgs e)
        {
            var evt = MarkAsImportant;
            if (evt != null) evt(sender, e);
        }

        private void OnMarkAsUnimportant(object sender, EventArgs e)
        {
            var evt = MarkAsUnimportant;
            if (evt != null) evt(sender, e);
        }

        private void OnMarkAsOnsite(object sender, EventArgs e)
        {
            var evt = MarkAsOnsite;
            if (evt != null) evt(sender, e);
        }

        private void OnMarkAsOffsite(object sender, EventArgs e)
        {
            var evt = MarkAsOffsite;
            if (evt != null) evt(sender, e);
        }


        #endregion

        /// <summary>
        /// Each header click reverses SortOrder, even when a different column is clicked. The first
        /// click after construction sorts descending, because SortOrder starts at 1.
        /// </summary>
        private void OnSort(object sender, ColumnClickEventArgs e)
        {
            // Header clicks in the designer do not sort.
            if (DesignMode) return;

            var visibleColumns = GetVisibleColumns();
            // e.Column is the column's position in the Columns collection, which matches
            // GetVisibleColumns only while every header carries a tag.
            SortColumn = visibleColumns[e.Column];
            // For example, from the starting value 1, clicking Date and then Task sorts Date
            // descending and then Task ascending.
            SortOrder *= -1;
            SortEntries();
        }

        /// <summary>
        /// Every sort uses the selected key with LogonTime as the tie-breaker, both multiplied by
        /// SortOrder (1 or -1). For example, two entries with the same task name sort by logon time
        /// in the same direction as the task names.
        /// </summary>
        private void SortEntries()
        {
            // String keys are passed through Nvl on both sides and compared with string.CompareTo,
            // which follows the current culture's rules.
            switch (SortColumn)
            {
                // A column without a case, such as one that only has a header, leaves the current
                // order unchanged but still refreshes the rows.
                case TimeSheetColumn.Date:
                    // Date sorts by the full logon timestamp, so it needs no separate tie-breaker.
                    timeEntries.Sort((te1, te2) => te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder);
                    break;
                case TimeSheetColumn.Day:
                    // Day compares DayOfWeek values, with Sunday first because its value is 0. Two
                    // Mondays from different weeks fall back to their logon timestamps.
                    timeEntries.Sort((te1, te2) => te1.LogonDate.DayOfWeek == te2.LogonDate.DayOfWeek ? te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder : te1.LogonDate.DayOfWeek.CompareTo(te2.LogonDate.DayOfWeek) * SortOrder);
                    break;
                case TimeSheetColumn.Paid:
                    // Booleans compare false before true, so ascending puts unpaid entries first.
                    timeEntries.Sort((te1, te2) => te1.IsPaid == te2.IsPaid ? te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder : te1.IsPaid.CompareTo(te2.IsPaid) * SortOrder);
                    break;
                case TimeSheetColumn.Task:
                    timeEntries.Sort((te1, te2) => te1.TaskName.Nvl() != te2.TaskName.Nvl() ? te1.TaskName.Nvl().CompareTo(te2.TaskName.Nvl()) * SortOrder : te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder);
                    break;
                case TimeSheetColumn.TaskDescription:
                    timeEntries.Sort((te1, te2) => te1.TaskDescription.Nvl() != te2.TaskDescription.Nvl() ? te1.TaskDescription.Nvl().CompareTo(te2.TaskDescription.Nvl()) * SortOrder : te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder);
                    break;
                case TimeSheetColumn.TaskId:
                    timeEntries.Sort((te1, te2) => te1.TaskNameId.Nvl() != te2.TaskNameId.Nvl() ? te1.TaskNameId.Nvl().CompareTo(te2.TaskNameId.Nvl()) * SortOrder : te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder);
                    break;
                case TimeSheetColumn.Description:
                    timeEntries.Sort((te1, te2) => te1.Description.Nvl() != te2.Description.Nvl() ? te1.Description.Nvl().CompareTo(te2.Description.Nvl()) * SortOrder : te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder);
                    break;
                case TimeSheetColumn.ProjectDisplayName:
                    // The ProjectDisplayName column sorts by ProjectName, and the Project column
                    // below sorts by ProjectDisplayName.
                    timeEntries.Sort((te1, te2) => te1.ProjectName.Nvl() != te2.ProjectName.Nvl() ? te1.ProjectName.Nvl().CompareTo(te2.ProjectName.Nvl()) * SortOrder : te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder);
                    break;
                case TimeSheetColumn.ProjectDescription:
                    timeEntries.Sort((te1, te2) => te1.ProjectDescription.Nvl() != te2.ProjectDescription.Nvl() ? te1.ProjectDescription.Nvl().CompareTo(te2.ProjectDescription.Nvl()) * SortOrder : te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder);
                    break;
                case TimeSheetColumn.Project:
                    timeEntries.Sort((te1, te2) => te1.ProjectDisplayName.Nvl() != te2.ProjectDisplayName.Nvl() ? te1.ProjectDisplayName.Nvl().CompareTo(te2.ProjectDisplayName.Nvl()) * SortOrder : te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder);
                    break;
                case TimeSheetColumn.Start:
                    // Start compares only the time of day, so in ascending order 08:00 on a
                    // Tuesday comes before 09:00 on a Monday. Equal times fall back to the full
                    // logon timestamp.
                    timeEntries.Sort((te1, te2) => te1.LogonTime.TimeOfDay != te2.LogonTime.TimeOfDay ? te1.LogonTime.TimeOfDay.CompareTo(te2.LogonTime.TimeOfDay) * SortOrder : te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder);
                    break;
                case TimeSheetColumn.End:
                    // End compares the logoff time of day, and ties are still broken by the logon
                    // timestamp.
                    timeEntries.Sort((te1, te2) => te1.LogoffTime.TimeOfDay != te2.LogoffTime.TimeOfDay ? te1.LogoffTime.TimeOfDay.CompareTo(te2.LogoffTime.TimeOfDay) * SortOrder : te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder);
                    break;
                case TimeSheetColumn.Worktime:
                    timeEntries.Sort((te1, te2) => te1.Worktime != te2.Worktime ? te1.Worktime.CompareTo(te2.Worktime) * SortOrder : te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder);
                    break;
                case TimeSheetColumn.Break:
                    timeEntries.Sort((te1, te2) => te1.BreakTime != te2.BreakTime ? te1.BreakTime.CompareTo(te2.BreakTime) * SortOrder : te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder);
                    break;
                case TimeSheetColumn.Leave:
                    timeEntries.Sort((te1, te2) => te1.Leave != te2.Leave ? te1.Leave.CompareTo(te2.Leave) * SortOrder : te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder);
                    break;
                case TimeSheetColumn.Overtime:
                    timeEntries.Sort((te1, te2) => te1.TakenOvertime != te2.TakenOvertime ? te1.TakenOvertime.CompareTo(te2.TakenOvertime) * SortOrder : te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder);
                    break;
                case TimeSheetColumn.Sick:
                    timeEntries.Sort((te1, te2) => te1.Sick != te2.Sick ? te1.Sick.CompareTo(te2.Sick) * SortOrder : te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder);
                    break;
                case TimeSheetColumn.CutTime:
                    // Cut time sorts by the CutTime100 value.
                    timeEntries.Sort((te1, te2) => te1.CutTime100 != te2.CutTime100 ? te1.CutTime100.CompareTo(te2.CutTime100) * SortOrder : te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder);
                    break;
                case TimeSheetColumn.Journey:
                    timeEntries.Sort((te1, te2) => te1.DrivingTime != te2.DrivingTime ? te1.DrivingTime.CompareTo(te2.DrivingTime) * SortOrder : te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder);
                    break;
                case TimeSheetColumn.OnCallService:
                    timeEntries.Sort((te1, te2) => te1.OnCallService != te2.OnCallService ? te1.OnCallService.CompareTo(te2.OnCallService) * SortOrder : te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder);
                    break;
                case TimeSheetColumn.CustomerName:
                    timeEntries.Sort((te1, te2) => te1.CustomerName.Nvl() != te2.CustomerName.Nvl() ? te1.CustomerName.Nvl().CompareTo(te2.CustomerName.Nvl()) * SortOrder : te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder);
                    break;
                case TimeSheetColumn.CustomerRefNr:
                    timeEntries.Sort((te1, te2) => te1.CustomerRefNr.Nvl() != te2.CustomerRefNr.Nvl() ? te1.CustomerRefNr.Nvl().CompareTo(te2.CustomerRefNr.Nvl()) * SortOrder : te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder);
                    break;
                case TimeSheetColumn.IsImportant:
                    timeEntries.Sort((te1, te2) => te1.IsImportant != te2.IsImportant ? te1.IsImportant.CompareTo(te2.IsImportant) * SortOrder : te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder);
                    break;
                case TimeSheetColumn.IsOnSite:
                    timeEntries.Sort((te1, te2) => te1.IsOnSite != te2.IsOnSite ? te1.IsOnSite.CompareTo(te2.IsOnSite) * SortOrder : te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder);
                    break;
                case TimeSheetColumn.IsNotInvoiced:
                    timeEntries.Sort((te1, te2) => te1.IsNotInvoiced != te2.IsNotInvoiced ? te1.IsNotInvoiced.CompareTo(te2.IsNotInvoiced) * SortOrder : te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder);
                    break;
                case TimeSheetColumn.CreatedBy:
                    timeEntries.Sort((te1, te2) => te1.CreatedBy != te2.CreatedBy ? te1.CreatedBy.CompareTo(te2.CreatedBy) * SortOrder : te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder);
                    break;
                case TimeSheetColumn.Created:
                    timeEntries.Sort((te1, te2) => te1.Created != te2.Created ? te1.Created.CompareTo(te2.Created) * SortOrder : te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder);
                    break;
                case TimeSheetColumn.LastUpdateBy:
                    timeEntries.Sort((te1, te2) => te1.LastUpdateBy != te2.LastUpdateBy ? te1.LastUpdateBy.CompareTo(te2.LastUpdateBy) * SortOrder : te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder);
                    break;
                case TimeSheetColumn.LastUpdate:
                    timeEntries.Sort((te1, te2) => te1.LastUpdate != te2.LastUpdate ? te1.LastUpdate.CompareTo(te2.LastUpdate) * SortOrder : te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder);
                    break;
                case TimeSheetColumn.LogonGeoAddress:
                    timeEntries.Sort((te1, te2) => te1.LogonGeoAddress.Nvl() != te2.LogonGeoAddress.Nvl() ? te1.LogonGeoAddress.Nvl().CompareTo(te2.LogonGeoAddress.Nvl()) * SortOrder : te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder);
                    break;
                case TimeSheetColumn.LogoffGeoAddress:
                    timeEntries.Sort((te1, te2) => te1.LogoffGeoAddress.Nvl() != te2.LogoffGeoAddress.Nvl() ? te1.LogoffGeoAddress.Nvl().CompareTo(te2.LogoffGeoAddress.Nvl()) * SortOrder : te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder);
                    break;
                case TimeSheetColumn.LogonOrigin:
                    timeEntries.Sort((te1, te2) => te1.LogonOrigin.Nvl() != te2.LogonOrigin.Nvl() ? te1.LogonOrigin.Nvl().CompareTo(te2.LogonOrigin.Nvl()) * SortOrder : te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder);
                    break;
                case TimeSheetColumn.LogoffOrigin:
                    timeEntries.Sort((te1, te2) => te1.LogoffOrigin.Nvl() != te2.LogoffOrigin.Nvl() ? te1.LogoffOrigin.Nvl().CompareTo(te2.LogoffOrigin.Nvl()) * SortOrder : te1.LogonTime.CompareTo(te2.LogonTime) * SortOrder);
                    break;
            }
            // Layout of the list view is suspended while the rows are rebuilt.
            sheet.SuspendLayout();
            // The flag must be set before assigning TimeEntries, so that the setter rebuilds the
            // rows instead of sorting again.
            sorted = true;
            TimeEntries = timeEntries;
            sheet.ResumeLayout();
        }

        #endregion


        #region ToolTip Funktionalität
        private void OnMouseHover(object sender, ListViewItemMouseHoverEventArgs e)
        {
            var item = e.Item;
            // Hovering over empty space gives no item, and any open tooltip is hidden.
            if (item == null)
            {
                toolTip.Hide(this);
                return;
            }
            // The row's Guid tag is looked up again in TimeEntries, so a row whose entry has been
            // removed hides the tooltip.
            var id = (Guid)e.Item.Tag;
            var te = TimeEntries.FirstOrDefault(t => t.Id == id);
            if (te == null)
            {
                toolTip.Hide(this);
                return;
            }

            var tp = item.ToolTipText;
            // The tooltip text is set only when ShowTimeEntryPopups is on, so with that setting
            // off a hover always hides the tooltip.
            if (string.IsNullOrEmpty(tp))
            {
                toolTip.Hide(this);
                return;
            }

            // The tooltip is placed 12 pixels right of and 12 pixels above the cursor, relative to
            // this control, and hides after 2000 ms.
            var offset = PointToClient(MousePosition);
            offset = new Point(offset.X + 12, offset.Y - 12);
            // The title joins the entry's short date in the current culture with its project name.
            toolTip.ToolTipTitle = te.LogonDate.ToShortDateString() + " " + te.ProjectName;
            toolTip.Show(tp, this, offset, 2000);
        }

        /// <summary>
        /// Only the Return key is handled, and it acts when the key is released.
        /// </summary>
        private void sheet_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // The sender is the list view that raised the event, and the as cast keeps any
                // other sender from being used.
                var listView = sender as TellaLinListView;
                if (listView != null && listView.SelectedItems.Count > 0)
                {
                    // Return with a selection opens the editor, and the key is marked handled so
                    // the list view does not process it further.
                    e.SuppressKeyPress = true;
                    e.Handled = true;
                    // This control, not the list view, is passed as sender.
                    this.OnEditEntry(this, e);
                }
            }  
        }
        #endregion

        /// <summary>
        /// Raised by the mark not invoiced menu item. This handler and the next sit outside the
        /// region but work in the same way.
        /// </summary>
        private void OnMarkAsNotInvoiced(object sender, EventArgs e)
        {
            var handler = MarkAsNotInvoiced;
            if (handler != null) handler(sender, e);
        }

        /// <summary>
        /// Raised by the unmark not invoiced menu item.
        /// </summary>
        private void OnMarkAsInvoiced(object sender, EventArgs e)
        {
            var handler = MarkAsInvoiced;
            if (handler != null) handler(sender, e);
        }

        /// <summary>
        /// Creates the menu, the list view and every column header, registers each with
        /// controlState under a key and wires up the event handlers. The headers are added here in
        /// a fixed order, and the Columns setter later clears them and adds them back from the
        /// saved settings.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            timeSheetContextMenu = new ContextMenuStrip(components);
            editCreateNewEntry = new ToolStripMenuItem();
            editCreateNewSeries = new ToolStripMenuItem();
            editCreateNewCopies = new ToolStripMenuItem();
            editEditEntry = new ToolStripMenuItem();
            toolStripMenuItem1 = new ToolStripSeparator();
            editAssignToCustomer = new ToolStripMenuItem();
            toolStripMenuItem3 = new ToolStripSeparator();
            toolStripMenuItem2 = new ToolStripMenuItem();
            markPaid = new ToolStripMenuItem();
            markImportant = new ToolStripMenuItem();
            markOnsite = new ToolStripMenuItem();
            markNotInvoiced = new ToolStripMenuItem();
            toolStripMenuItem6 = new ToolStripMenuItem();
            unmarkPaid = new ToolStripMenuItem();
            unmarkImportant = new ToolStripMenuItem();
            unmarkOnsite = new ToolStripMenuItem();
            unmarkNotInvoiced = new ToolStripMenuItem();
            toolStripMenuItem4 = new ToolStripSeparator();
            editCut = new ToolStripMenuItem();
            editCopy = new ToolStripMenuItem();
            editPaste = new ToolStripMenuItem();
            editDelete = new ToolStripMenuItem();
            toolStripMenuItem5 = new ToolStripSeparator();
            editSelectAll = new ToolStripMenuItem();
            controlState = new ControlStateExtender();
            sheet = new TellaLinListView();
            columnDate = new ColumnHeader();
            columnDay = new ColumnHeader();
            columnPaid = new ColumnHeader();
            columnProject = new ColumnHeader();
            columnTask = new ColumnHeader();
            columnDescription = new ColumnHeader();
            columnStart = new ColumnHeader();
            columnEnd = new ColumnHeader();
            columnWorktime = new ColumnHeader();
            columnBreak = new ColumnHeader();
            columnLeave = new ColumnHeader();
            columnOvertime = new ColumnHeader();
            columnSick = new ColumnHeader();
            columnJourney = new ColumnHeader();
            columnOnCallService = new ColumnHeader();
            columnCustomerName = new ColumnHeader();
            columnCustomerRefNr = new ColumnHeader();
            columnIsImportant = new ColumnHeader();
            columnOnSite = new ColumnHeader();
            columnNotInvoiced = new ColumnHeader();
            columnLogonOrigin = new ColumnHeader();
            columnLogonGeoAddress = new ColumnHeader();
            columnLogoffOrigin = new ColumnHeader();
            columnLogoffGeoAddress = new ColumnHeader();
            columnCreated = new ColumnHeader();
            columnCreatedBy = new ColumnHeader();
            columnLastupdate = new ColumnHeader();
            columnLastupdateBy = new ColumnHeader();
            toolTip = new ToolTip(components);
            columnCut = new ColumnHeader();
            timeSheetContextMenu.SuspendLayout();
            SuspendLayout();
            // 
            // timeSheetContextMenu
            // 
            controlState.SetControlKey(timeSheetContextMenu, "ContextMenu");
            timeSheetContextMenu.ImageScalingSize = new Size(24, 24);
            timeSheetContextMenu.Items.AddRange(new ToolStripItem[]
            {
                editCreateNewEntry,
                editCreateNewSeries,
                editCreateNewCopies,
                editEditEntry,
                toolStripMenuItem1,
                editAssignToCustomer,
                toolStripMenuItem3,
                toolStripMenuItem2,
                toolStripMenuItem6,
                toolStripMenuItem4,
                editCut,
                editCopy,
                editPaste,
                editDelete,
                toolStripMenuItem5,
                editSelectAll
            });
            timeSheetContextMenu.Name = "timeSheetContextMenu";
            timeSheetContextMenu.Size = new Size(300, 388);
            // 
            // editCreateNewEntry
            // 
            controlState.SetControlKey(editCreateNewEntry, "editCreateNewEntry");
            editCreateNewEntry.Image = TellaLin.TelviLia.Properties.Resources.NewEntry;
            editCreateNewEntry.Name = "editCreateNewEntry";
            editCreateNewEntry.ShortcutKeys = Keys.Alt | Keys.N;
            editCreateNewEntry.Size = new Size(299, 30);
            editCreateNewEntry.Text = "&Create new Entry ...";
            editCreateNewEntry.Click += OnCreateNewEntry;
            // 
            // editCreateNewSeries
            // 
            controlState.SetControlKey(editCreateNewSeries, "editCreateNewSeries");
            editCreateNewSeries.Name = "editCreateNewSeries";
            editCreateNewSeries.ShortcutKeys = Keys.Alt | Keys.S;
            editCreateNewSeries.Size = new Size(299, 30);
            editCreateNewSeries.Text = "Create new Entry Series ...";
            editCreateNewSeries.Click += OnCreateNewEntrySeries;
            // 
            // editCreateNewCopies
            // 
            controlState.SetControlKey(editCreateNewCopies, "editCreateNewCopies");
            editCreateNewCopies.Name = "editCreateNewCopies";
            editCreateNewCopies.Size = new Size(299, 30);
            editCreateNewCopies.Text = "Create new Entry Copies ...";
            editCreateNewCopies.Click += OnCreateNewEntryCopies;
            // 
            // editEditEntry
            // 
            controlState.SetControlKey(editEditEntry, "editEditEntry");
            editEditEntry.Image = TellaLin.TelviLia.Properties.Resources.ModifyEntry;
            editEditEntry.Name = "editEditEntry";
            editEditEntry.ShortcutKeys = Keys.Alt | Keys.E;
            editEditEntry.Size = new Size(299, 30);
            editEditEntry.Text = "&Edit Entry ...";
            editEditEntry.Click += new EventHandler(OnEditEntry);
            // 
            // toolStripMenuItem1
            // 
            controlState.SetControlKey(toolStripMenuItem1, "toolStripMenuItem1");
            toolStripMenuItem1.Name = "toolStripMenuItem1";
            toolStripMenuItem1.Size = new Size(296, 6);
            // 
            // editAssignToCustomer
            // 
            controlState.SetControlKey(editAssignToCustomer, "editAssignToCustomer");
            editAssignToCustomer.Name = "editAssignToCustomer";
            editAssignToCustomer.ShortcutKeyDisplayString = "Alt+C";
            editAssignToCustomer.ShortcutKeys = Keys.Alt | Keys.C;
            editAssignToCustomer.Size = new Size(299, 30);
            editAssignToCustomer.Text = "&Assign to customer ...";
            editAssignToCustomer.Click += OnAssignToCustomer;
            // 
            // toolStripMenuItem3
            // 
            controlState.SetControlKey(toolStripMenuItem3, "toolStripMenuItem3");
            toolStripMenuItem3.Name = "toolStripMenuItem3";
            toolStripMenuItem3.Size = new Size(296, 6);
            // 
            // toolStripMenuItem2
            // 
            controlState.SetControlKey(toolStripMenuItem2, "editMark");
            toolStripMenuItem2.DropDownItems.AddRange(new ToolStripItem[]
            {
                markPaid,
                markImportant,
                markOnsite,
                markNotInvoiced
            });
            toolStripMenuItem2.Name = "toolStripMenuItem2";
            toolStripMenuItem2.Size = new Size(299, 30);
            toolStripMenuItem2.Text = "Mark entries as ";
            // 
            // markPaid
            // 
            controlState.SetControlKey(markPaid, "editMarkAsPaid");
            markPaid.Name = "markPaid";
            markPaid.Size = new Size(174, 26);
            markPaid.Text = "paid";
            markPaid.Click += OnMarkAsPaid;
            // 
            // markImportant
            // 
            controlState.SetControlKey(markImportant, "editMarkAsImportant");
            markImportant.Name = "markImportant";
            markImportant.Size = new Size(174, 26);
            markImportant.Text = "important";
            markImportant.Click += OnMarkAsImportant;
            // 
            // markOnsite
            // 
            controlState.SetControlKey(markOnsite, "editMarkAsOnsite");
            markOnsite.Name = "markOnsite";
            markOnsite.Size = new Size(174, 26);
            markOnsite.Text = "onsite";
            markOnsite.Click += OnMarkAsOnsite;
            // 
            // markNotInvoiced
            // 
            controlState.SetControlKey(markNotInvoiced, "editMarkAsNotInvoiced");
            markNotInvoiced.Name = "markNotInvoiced";
            markNotInvoiced.Size = new Size(174, 26);
            markNotInvoiced.Text = "not invoiced";
            markNotInvoiced.Click += OnMarkAsNotInvoiced;
            // 
            // toolStripMenuItem6
            // 
            controlState.SetControlKey(toolStripMenuItem6, "editUnmark");
            toolStripMenuItem6.DropDownItems.AddRange(new ToolStripItem[]
            {
                unmarkPaid,
                unmarkImportant,
                unmarkOnsite,
                unmarkNotInvoiced
            });
            toolStripMenuItem6.Name = "toolStripMenuItem6";
            toolStripMenuItem6.Size = new Size(299, 30);
            toolStripMenuItem6.Text = "Unmark entries as";
            // 
            // unmarkPaid
            // 
            controlState.SetControlKey(unmarkPaid, "editUnmarkAsPaid");
            unmarkPaid.Name = "unmarkPaid";
            unmarkPaid.Size = new Size(174, 26);
            unmarkPaid.Text = "paid";
            unmarkPaid.Click += OnMarkAsOpen;
            // 
            // unmarkImportant
            // 
            controlState.SetControlKey(unmarkImportant, "editUnmarkAsImportant");
            unmarkImportant.Name = "unmarkImportant";
            unmarkImportant.Size = new Size(174, 26);
            unmarkImportant.Text = "important";
            unmarkImportant.Click += OnMarkAsUnimportant;
            // 
            // unmarkOnsite
            // 
            controlState.SetControlKey(unmarkOnsite, "editUnmarkAsOnsite");
            unmarkOnsite.Name = "unmarkOnsite";
            unmarkOnsite.Size = new Size(174, 26);
            unmarkOnsite.Text = "onsite";
            unmarkOnsite.Click += OnMarkAsOffsite;
            // 
            // unmarkNotInvoiced
            // 
            controlState.SetControlKey(unmarkNotInvoiced, "editUnmarkAsNotInvoiced");
            unmarkNotInvoiced.Name = "unmarkNotInvoiced";
            unmarkNotInvoiced.Size = new Size(174, 26);
            unmarkNotInvoiced.Text = "not invoiced";
            unmarkNotInvoiced.Click += OnMarkAsInvoiced;
            // 
            // toolStripMenuItem4
            // 
            controlState.SetControlKey(toolStripMenuItem4, "toolStripMenuItem4");
            toolStripMenuItem4.Name = "toolStripMenuItem4";
            toolStripMenuItem4.Size = new Size(296, 6);
            // 
            // editCut
            // 
            controlState.SetControlKey(editCut, "editCut");
            editCut.Name = "editCut";
            editCut.ShortcutKeys = Keys.Control | Keys.X;
            editCut.Size = new Size(299, 30);
            editCut.Text = "C&ut";
            editCut.Click += OnCut;
            // 
            // editCopy
            // 
            controlState.SetControlKey(editCopy, "editCopy");
            editCopy.Image = TellaLin.TelviLia.Properties.Resources.CopyHS;
            editCopy.Name = "editCopy";
            editCopy.ShortcutKeys = Keys.Control | Keys.C;
            editCopy.Size = new Size(299, 30);
            editCopy.Text = "C&opy";
            editCopy.Click += OnCopy;
            // 
            // editPaste
            // 
            controlState.SetControlKey(editPaste, "editPaste");
            editPaste.Image = TellaLin.TelviLia.Properties.Resources.PasteHS;
            editPaste.Name = "editPaste";
            editPaste.ShortcutKeys = Keys.Control | Keys.V;
            editPaste.Size = new Size(299, 30);
            editPaste.Text = "&Paste";
            editPaste.Click += OnPaste;
            // 
            // editDelete
            // 
            controlState.SetControlKey(editDelete, "editDelete");
            editDelete.Image = TellaLin.TelviLia.Properties.Resources.DeleteEntry;
            editDelete.Name = "editDelete";
            editDelete.ShortcutKeys = Keys.Delete;
            editDelete.Size = new Size(299, 30);
            editDelete.Text = "&Delete";
            editDelete.Click += OnDelete;
            // 
            // toolStripMenuItem5
            // 
            controlState.SetControlKey(toolStripMenuItem5, "toolStripMenuItem5");
            toolStripMenuItem5.Name = "toolStripMenuItem5";
            toolStripMenuItem5.Size = new Size(296, 6);
            // 
            // editSelectAll
            // 
            controlState.SetControlKey(editSelectAll, "editSelectAll");
            editSelectAll.Name = "editSelectAll";
            editSelectAll.ShortcutKeys = Keys.Control | Keys.A;
            editSelectAll.Size = new Size(299, 30);
            editSelectAll.Text = "Select A&ll";
            editSelectAll.Click += OnSelectAll;
            // 
            // controlState
            // 
            controlState.Section = "TimeSheetList";
            // 
            // sheet
            // 
            sheet.AllowColumnReorder = true;
            sheet.BorderStyle = BorderStyle.FixedSingle;
            sheet.CausesValidation = false;
            sheet.Columns.AddRange(new ColumnHeader[]
            {
                columnDate,
                columnDay,
                columnPaid,
                columnProject,
                columnTask,
                columnDescription,
                columnStart,
                columnEnd,
                columnWorktime,
                columnBreak,
                columnLeave,
                columnCut,
                columnOvertime,
                columnSick,
                columnJourney,
                columnOnCallService,
                columnCustomerName,
                columnCustomerRefNr,
                columnIsImportant,
                columnOnSite,
                columnNotInvoiced,
                columnLogonOrigin,
                columnLogonGeoAddress,
                columnLogoffOrigin,
                columnLogoffGeoAddress,
                columnCreated,
                columnCreatedBy,
                columnLastupdate,
                columnLastupdateBy
            });
            controlState.SetControlKey(sheet, "sheet");
            sheet.Dock = DockStyle.Fill;
            sheet.FullRowSelect = true;
            sheet.GridLines = true;
            sheet.HideSelection = false;
            sheet.ImeMode = ImeMode.NoControl;
            sheet.LabelWrap = false;
            sheet.Location = new Point(0, 0);
            sheet.Margin = new Padding(4);
            sheet.Name = "sheet";
            sheet.OwnerDraw = true;
            sheet.ShowGroups = false;
            sheet.Size = new Size(1067, 366);
            sheet.TabIndex = 0;
            sheet.UseCompatibleStateImageBehavior = false;
            sheet.View = View.Details;
            sheet.ColumnClick += OnSort;
            sheet.DrawColumnHeader += sheet_DrawColumnHeader;
            sheet.DrawItem += sheet_DrawItem;
            sheet.DrawSubItem += sheet_DrawSubItem;
            sheet.ItemMouseHover += OnMouseHover;
            sheet.ItemSelectionChanged += OnSeletedIndexChanged;
            sheet.KeyUp += sheet_KeyUp;
            sheet.MouseDoubleClick += new MouseEventHandler(OnEditEntry);
            sheet.MouseUp += OnMouseUp;
            // 
            // columns
            // 
            columnDate.Text = "Date";
            columnDate.Width = 80;
            columnDay.Text = "Day";
            columnDay.Width = 36;
            columnPaid.Text = "Paid";
            columnPaid.TextAlign = HorizontalAlignment.Center;
            columnPaid.Width = 50;
            columnProject.Text = "Project";
            columnTask.Text = "Task";
            columnTask.Width = 160;
            columnDescription.Text = "Description";
            columnDescription.Width = 200;
            columnStart.Text = "Start";
            columnEnd.Text = "End";
            columnWorktime.Text = "Worktime";
            columnBreak.Text = "Break";
            columnLeave.Text = "Leave";
            columnOvertime.DisplayIndex = 11;
            columnOvertime.Text = "OvertimeSetting";
            columnSick.DisplayIndex = 12;
            columnSick.Text = "ColumnSick";
            columnJourney.DisplayIndex = 13;
            columnJourney.Text = "Journey";
            columnOnCallService.DisplayIndex = 14;
            columnOnCallService.Text = "OnCallService";
            columnCustomerName.DisplayIndex = 15;
            columnCustomerName.Text = "Customer";
            columnCustomerRefNr.DisplayIndex = 16;
            columnCustomerRefNr.Text = "RefNr.";
            columnIsImportant.DisplayIndex = 17;
            columnIsImportant.Text = "Important";
            columnIsImportant.TextAlign = HorizontalAlignment.Center;
            columnOnSite.DisplayIndex = 18;
            columnOnSite.Text = "Onsite";
            columnOnSite.TextAlign = HorizontalAlignment.Center;
            columnNotInvoiced.DisplayIndex = 19;
            columnNotInvoiced.Text = "Not invoiced";
            columnNotInvoiced.TextAlign = HorizontalAlignment.Center;
            columnLogonOrigin.DisplayIndex = 24;
            columnLogonOrigin.Text = "Logon Origin";
            columnLogonGeoAddress.DisplayIndex = 25;
            columnLogonGeoAddress.Text = "Logon GPS Address";
            columnLogoffOrigin.DisplayIndex = 26;
            columnLogoffOrigin.Text = "Logoff Origin";
            columnLogoffGeoAddress.DisplayIndex = 27;
            columnLogoffGeoAddress.Text = "Logoff GPS Adress";
            columnCreated.DisplayIndex = 20;
            columnCreated.Text = "Created";
            columnCreatedBy.DisplayIndex = 21;
            columnCreatedBy.Text = "Created By";
            columnLastupdate.DisplayIndex = 22;
            columnLastupdate.Text = "Lastupdate";
            columnLastupdateBy.DisplayIndex = 23;
            columnLastupdateBy.Text = "Lastupdate by";
            columnCut.DisplayIndex = 28;
            columnCut.Text = "Cut time";
            // 
            // TimeSheetList
            // 
            AutoScaleDimensions = new SizeF(8F, 16F);
            controlState.SetControlKey(this, "LocalizedControl");
            Controls.Add(sheet);
            Margin = new Padding(5, 6, 5, 6);
            Name = "TimeSheetList";
            Size = new Size(1067, 366);
            timeSheetContextMenu.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// The container that owns the context menu and the tooltip is disposed first. Child
        /// controls such as the list view are disposed by the base Control.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This nested enum shares its name with the properties resource class, so inside this
        /// class the simple name Resources refers to the enum. That is why InitializeComponent
        /// reaches the images through the fully qualified name.
        /// </summary>
        private enum Resources
        {
            BreakTimeEntry
        }
    }
}
