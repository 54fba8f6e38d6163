/*
 * A list view that shows one district's public holidays for a chosen year, together with grey,
 * read-only rows for holidays the district takes from its country. Users can add, edit, remove,
 * cut, copy, paste and drag these holidays. SetHolidayList builds the rows. A district row keeps
 * its OfficialHoliday in Tag, and an inherited row keeps null, so every edit path checks Tag to
 * refuse inherited entries. Cut and copy store a HolidayClipboardData in a DataObject field of
 * this control, and paste and drop both pass through InsertObject, which changes the district's
 * list, sets HasChanged and rebuilds the rows.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.Threading;

using PrilaVia.Model.PublicHolidays;
using PrilaVia.Windows;
using TellaLin.Utils;

namespace TellaLin.HolidayEditor
{
    public class HolidayView : ListView
    {
        #region fields

        /// <summary>
        /// The four headers are created anew in OnCreateControl, and their order fixes the subitem
        /// indexes used by EditHoliday and RemoveHoliday.
        /// </summary>
        private ColumnHeader columnDate;
        private ColumnHeader columnName;
        private ColumnHeader columnCalculation;
        private ColumnHeader columnValid;
        /// <summary>
        /// OnMouseUp enables items by position (0 add, 1 edit, 2 separator, 3 cut, 4 copy, 5 paste,
        /// 6 remove), so the insertion order in OnCreateControl must stay in step with it.
        /// </summary>
        private ContextMenuStrip menu;
        /// <summary>
        /// Stays null until SetHolidayList receives a district; mouse handling, paste and insert do
        /// nothing while it is null.
        /// </summary>
        private District district;
        private Country country;
        /// <summary>
        /// Set only by CopyToClipboard, and only when at least one district holiday was selected;
        /// it survives later SetHolidayList calls, so a cut in one district can be pasted into
        /// another.
        /// </summary>
        private DataObject clipboardObject;
        /// <summary>
        /// Stays null when the host process is devenv, which is why every use in OnCreateControl is
        /// guarded by IsDesignMode.
        /// </summary>
        private ReadLocalization reader;
        private string localizationSource;
        /// <summary>
        /// Remembered so InsertObject can rebuild the list for the same year after a paste or drop.
        /// </summary>
        private int currentYear;
        private bool hasChanged;

        #endregion fields
        #region initialization

        /// <summary>
        /// Uses the given name as the localization source instead of the executable name.
        /// </summary>
        public HolidayView(string localizationSourceParameter)
        {
            this.localizationSource = localizationSourceParameter;

            this.InitReader();
        }

        /// <summary>
        /// Leaves localizationSource null, so InitReader falls back to the executable's name.
        /// </summary>
        public HolidayView()
        {
            this.InitReader();
        }

        /// <summary>
        /// Skips loading a reader inside the designer host. Otherwise the source defaults to the
        /// executable file name without extension, so "App.exe" reads from source "App".
        /// </summary>
        private void InitReader()
        {
            string ex = System.IO.Path.GetFileNameWithoutExtension(System.Windows.Forms.Application.ExecutablePath);

            if (!ex.Equals("devenv"))
            {
                if(this.localizationSource == null)
                    this.localizationSource = ex;
    
                this.reader = Localization.Singleton.GetReader(this.localizationSource);
            }
        }

        /// <summary>
        /// A separate reader under "PublicHolidays" supplies the localized text shown in the third
        /// column of each holiday row.
        /// </summary>
        protected static ReadLocalization HolidayReader
        {
            get { return Localization.Singleton.GetReader("PublicHolidays"); }
        }

        bool IsDesignMode
        {
            get {
                string ex = System.IO.Path.GetFileNameWithoutExtension(Application.ExecutablePath);

                return ex.Equals("devenv");
            }
        }

        /// <summary>
        /// Builds the columns, layout and context menu each time the control is created. Columns
        /// are cleared first so that a second creation does not add duplicate headers.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            this.Columns.Clear();

            this.columnDate = new ColumnHeader();
            this.columnName = new ColumnHeader();
            this.columnCalculation = new ColumnHeader();
            this.columnValid = new ColumnHeader();

            if (!this.IsDesignMode)
            {
                this.columnDate.Text = this.reader.GetRegisteredString(this, Resources.Date.ToString());
            }
            this.columnDate.Width = 70;

            if (!this.IsDesignMode)
            {
                this.columnName.Text = this.reader.GetRegisteredString(this, Resources.Name.ToString());
            }
            this.columnName.Width = 185;

            if (!this.IsDesignMode)
            {
                this.columnCalculation.Text = this.reader.GetRegisteredString(this, Resources.Calculation.ToString());
            }
            this.columnCalculation.Width = 185;

            if (!this.IsDesignMode)
            {
                this.columnValid.Text = this.reader.GetRegisteredString(this, Resources.Valid.ToString());
            }
            this.columnValid.Width = 200;

            this.BorderStyle = BorderStyle.FixedSingle;
            // Subitem order follows this array: 0 date, 1 name, 2 text from HolidayReader, 3
            // validation information.
            this.Columns.AddRange(new ColumnHeader[] { this.columnDate, this.columnName, this.columnCalculation, this.columnValid });
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Location = new System.Drawing.Point(158, 48);
            this.Name = "holidayView";
            this.Size = new System.Drawing.Size(455, 301);
            this.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.TabIndex = 4;
            this.View = System.Windows.Forms.View.Details;


            // Menu items are added only outside design mode, so the positional indexes in
            // OnMouseUp hold only at run time.
            this.menu = new System.Windows.Forms.ContextMenuStrip();
            if (!this.IsDesignMode)
            {
                this.menu.Items.Add(new ToolStripMenuItem(this.reader.GetRegisteredString(this, Resources.AddNew.ToString()), TellaLin.HolidayEditor.Properties.Resources.Calendar_scheduleHS, this.AddHoliday));
                this.menu.Items.Add(new ToolStripMenuItem(this.reader.GetRegisteredString(this, Resources.Edit.ToString()), null, this.EditHoliday));
                this.menu.Items.Add(new ToolStripSeparator());
                this.menu.Items.Add(new ToolStripMenuItem(this.reader.GetRegisteredString(this, Resources.Cut.ToString()), TellaLin.HolidayEditor.Properties.Resources.CutHS, this.CutHoliday));
                this.menu.Items.Add(new ToolStripMenuItem(this.reader.GetRegisteredString(this, Resources.Copy.ToString()), TellaLin.HolidayEditor.Properties.Resources.CopyHS, this.CopyHoliday));
                this.menu.Items.Add(new ToolStripMenuItem(this.reader.GetRegisteredString(this, Resources.Paste.ToString()), TellaLin.HolidayEditor.Properties.Resources.PasteHS, this.PasteHoliday));
                this.menu.Items.Add(new ToolStripMenuItem(this.reader.GetRegisteredString(this, Resources.Remove.ToString()), TellaLin.HolidayEditor.Properties.Resources.DeleteHS, this.RemoveHoliday));
            }

            this.Items.Clear();
            // With Sorting set to Ascending, rows are ordered by this comparer, which compares
            // parsed dates rather than text.
            this.ListViewItemSorter = new HolidayComparer();

            // The view starts empty and without a district until SetHolidayList is called.
            this.district = null;
        }

        /// <summary>
        /// Replaces all rows. The district's own holidays are added first as editable rows, then
        /// the country's as inherited rows. The country is skipped when it is the same reference as
        /// the district, so holidays are not listed twice. A null district still stores the
        /// arguments but leaves the list empty.
        /// </summary>
        public void SetHolidayList(District pDistrict, Country pCountry, int year)
        {
            this.district = pDistrict;
            this.country = pCountry;
            this.currentYear = year;
            
            // BeginUpdate and EndUpdate bracket the rebuild so the control repaints once. The
            // early return for a null district also calls EndUpdate to keep the pair balanced.
            this.BeginUpdate();
            this.Items.Clear();

            if (pDistrict == null)
            {
                this.EndUpdate();
                return;
            }

            this.AddHolidays(this.district.OfficialHolidays, year, false);
            if (pCountry != null && pCountry != pDistrict)
            {
                this.AddHolidays(pCountry.OfficialHolidays, year, true);
            }

            this.EndUpdate();
        }

        /// <summary>
        /// Adds one row per holiday that IsValidFor the year, with its date computed for that year.
        /// Holidays not valid for the year are left out entirely.
        /// </summary>
        private void AddHolidays(System.Collections.Generic.List<OfficialHoliday> officialHolidays, int year, bool inherited)
        {
            foreach (OfficialHoliday oh in officialHolidays)
            {
                if (oh.IsValidFor(year))
                {
                    ListViewItem lstItem = new ListViewItem(new string[] {
                        oh.GetDate(year).ToShortDateString(),
                        oh.Name,
                        HolidayReader.GetRegisteredString(oh, "Name"),
                        oh.ValidationInformation});
                    if (inherited)
                    {
                        // A null Tag is the marker every edit, copy and remove path uses to reject
                        // inherited holidays.
                        lstItem.Tag = null;
                        lstItem.ForeColor = Color.LightGray;
                    }
                    else
                        lstItem.Tag = oh;
                    this.Items.Add(lstItem);
                }
            }
        }

        #endregion initialization
        #region private methods

        /// <summary>
        /// Collects the holidays behind the selected district rows for dragging. Inherited rows are
        /// skipped, so the result can hold zero holidays, which OnItemDrag checks before starting a
        /// drag.
        /// </summary>
        private HolidayClipboardData CopyToObject()
        {
            ArrayList l = new ArrayList();

            foreach (ListViewItem lstItem in this.SelectedItems)
            {
                if (lstItem.Tag != null)
                {
                    l.Add(lstItem.Tag);
                }
            }

            return new HolidayClipboardData(l, this.district);
        }

        /// <summary>
        /// First resets every row to a regular font, clearing the italic left by an earlier cut.
        /// Then it gathers the selected district holidays and, for a cut, italicizes them. If
        /// nothing was gathered, the earlier clipboardObject stays in place.
        /// </summary>
        private void CopyToClipboard(bool markAsCut)
        {
            ArrayList l = new ArrayList();

            foreach (ListViewItem lstItem in this.Items)
            {
                lstItem.Font = new Font(lstItem.Font.FontFamily.Name, lstItem.Font.SizeInPoints, FontStyle.Regular);
            }

            foreach (ListViewItem lstItem in this.SelectedItems)
            {
                if (lstItem.Tag != null)
                {
                    l.Add(lstItem.Tag);
                    if (markAsCut)
                    {
                        lstItem.Font = new Font(lstItem.Font.FontFamily.Name, lstItem.Font.SizeInPoints, FontStyle.Italic);
                    }
                }
            }

            if (l.Count > 0)
            {
                HolidayClipboardData hcbd = new HolidayClipboardData(l, this.district, markAsCut);
                this.clipboardObject = new DataObject(hcbd);
            }
        }

        /// <summary>
        /// For a cut, each holiday is removed from its source parent's list before the name check,
        /// and a copy is added only when the district has no holiday with the same name. Tracing a
        /// cut of holiday X pasted back into its own district: X is removed, no name match is
        /// found, and X.Copy() is added. A copy within the same district finds the name and adds
        /// nothing.
        /// </summary>
        private void InsertObject(HolidayClipboardData data)
        {
            if (this.district == null)
            {
                return;
            }

            foreach (OfficialHoliday holiday in data.Holidays)
            {
                if (data.MarkedAsCut)
                {
                    data.Parent.OfficialHolidays.Remove(holiday);
                }

                if (FindHolidayWithName(this.district, holiday.Name) == null)
                {
                    this.district.OfficialHolidays.Add(holiday.Copy());
                }
            }

            // Set even when every holiday was skipped as a name duplicate; the rebuild then
            // reflects the district's current list.
            this.HasChanged = true;
            this.SetHolidayList(this.district, this.country, this.currentYear);
        }

        /// <summary>
        /// CanPaste covers the three reasons to do nothing: no stored data, data in another format,
        /// or no district.
        /// </summary>
        private void InsertClipboard()
        {
            if (!this.CanPaste)
            {
                return;
            }

            HolidayClipboardData hcbd = (HolidayClipboardData)this.clipboardObject.GetData(HolidayClipboardData.GetClipboardType());
            this.InsertObject(hcbd);
        }


        /// <summary>
        /// Returns the first holiday whose Name matches exactly, or null when none does.
        /// </summary>
        public static OfficialHoliday FindHolidayWithName(District district, string name)
        {
            return district.OfficialHolidays.Find(delegate(OfficialHoliday target) { return target.Name == name; });
        }

        /// <summary>
        /// Like FindHolidayWithName, but ignores the holiday whose Id equals id, so a holiday never
        /// matches itself.
        /// </summary>
        public static OfficialHoliday FindDistinctHolidayWithName(District district, string name, Guid id)
        {
            return district.OfficialHolidays.Find(delegate(OfficialHoliday target) { return target.Name == name && target.Id != id; });
        }

        #endregion private methods
        #region properties

        public bool CanPaste
        {
            // All three conditions must hold, so paste stays disabled until a district is shown,
            // even with data stored.
            get { return this.clipboardObject != null && this.clipboardObject.GetDataPresent(HolidayClipboardData.GetClipboardType()) && this.district != null; }
        }

        public bool HasChanged
        {
            get { return this.hasChanged; }
            set { this.hasChanged = value; }
        }

        #endregion properties
        #region events

        /// <summary>
        /// Right-click opens the context menu, enabling items by the "Full" role of the current
        /// principal and by whether the cursor is over a row. Exceptions are shown in a dialog
        /// instead of propagating.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (this.district == null)
                return;

            try
            {
                if (e.Button == MouseButtons.Right && this.district.OfficialHolidays != null)
                {
                    bool hasFullPermission = Thread.CurrentPrincipal.IsInRole("Full");
                    ListViewItem hit = this.GetItemAt(e.X, e.Y);

                    this.menu.Items[0].Enabled = hasFullPermission;
                    this.menu.Items[1].Enabled = hit == null ? false : hasFullPermission;
                    this.menu.Items[3].Enabled = hit == null ? false : hasFullPermission;
                    // Copy needs only a row under the cursor, not the "Full" role, matching Ctrl+C
                    // in OnKeyUp.
                    this.menu.Items[4].Enabled = hit != null;
                    this.menu.Items[5].Enabled = !this.CanPaste ? false : hasFullPermission;
                    this.menu.Items[6].Enabled = hit == null ? false : hasFullPermission;
                    this.menu.Show(this, new System.Drawing.Point(e.X, e.Y));
                }
            }
            catch (Exception ex)
            {
                ApplicationHelper.ShowException(this, null, ex);
            }
        }

        /// <summary>
        /// Ctrl+C copies for any user. Ctrl+X, Ctrl+V and Delete act only with the "Full" role.
        /// Each check is a separate if, so the keys are tested independently on every key-up.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            try
            {
                bool hasFullPermission = Thread.CurrentPrincipal.IsInRole("Full");

                if (e.Control == true && e.KeyCode == Keys.C)
                {
                    this.CopyToClipboard(false);
                }

                if (e.Control == true && e.KeyCode == Keys.X)
                {
                    if (hasFullPermission == true)
                    {
                        this.CopyToClipboard(true);
                    }
                }

                if (e.Control == true && e.KeyCode == Keys.V)
                {
                    if (hasFullPermission == true)
                    {
                        this.InsertClipboard();
                    }
                }

                if (e.KeyCode == Keys.Delete)
                {
                    if (hasFullPermission == true)
                    {
                        // RemoveHoliday asks for confirmation per selected row, so Delete never
                        // removes silently.
                        this.RemoveHoliday(this, e);
                    }
                }

                base.OnKeyUp(e);
            }
            catch (Exception ex)
            {
                ApplicationHelper.ShowException(this, null, ex);
            }
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);

            // Editing from a double-click needs exactly one selected row, because EditHoliday
            // reads SelectedItems[0].
            if (this.SelectedItems.Count == 1)
                this.EditHoliday(null, null);
        }

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);

            // Drag starts only with the left button and the "Full" role, and only if at least one
            // district holiday is selected.
            if (e.Button == MouseButtons.Left && Thread.CurrentPrincipal.IsInRole("Full"))
            {
                HolidayClipboardData objectData = this.CopyToObject();
                if (objectData.Holidays.Count > 0) this.DoDragDrop(this.CopyToObject(), DragDropEffects.Move | DragDropEffects.Copy);
            }
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);

            if (!drgevent.Data.GetDataPresent(HolidayClipboardData.GetClipboardType()))
            {
                return;
            }
            // Bit 8 of KeyState is the Ctrl key: Ctrl shows a copy cursor, and without it the drag
            // shows a move.
            if ((drgevent.KeyState & 8) == 8)
            {
                drgevent.Effect = DragDropEffects.Copy;
            }
            else
            {
                drgevent.Effect = DragDropEffects.Move;
            }
        }

        /// <summary>
        /// The Ctrl state at drop time decides between copy and move, overriding the flag the
        /// dragged data was built with. A move then removes the holidays from their source district
        /// in InsertObject.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);

            if (!drgevent.Data.GetDataPresent(HolidayClipboardData.GetClipboardType()))
            {
                return;
            }

            HolidayClipboardData cb = (HolidayClipboardData)drgevent.Data.GetData(HolidayClipboardData.GetClipboardType());

            if ((drgevent.KeyState & 8) == 8)
            {
                cb.MarkedAsCut = false;
            }
            else
            {
                cb.MarkedAsCut = true;
            }

            this.InsertObject(cb);
        }

        #endregion events
        #region userinput

        /// <summary>
        /// Shows HolidayForm for a new holiday. On OK it appends a row tagged with the result, with
        /// its date computed for DateTime.Now.Year rather than currentYear.
        /// </summary>
        public void AddHoliday(object sender, EventArgs e)
        {
            HolidayForm hf = new HolidayForm(this.district, null);
            hf.ShowDialog(this.Parent);
            if (hf.DialogResult == DialogResult.OK)
            {
                OfficialHoliday oh = hf.ResultHoliday;
                ListViewItem lstItem = new ListViewItem(new string[] {
                    oh.GetDate(DateTime.Now.Year).ToShortDateString(),
                    oh.Name,
                    HolidayReader.GetRegisteredString(oh, "Name"),
                    oh.ValidationInformation});
                lstItem.Tag = oh;
                this.Items.Add(lstItem);
                this.HasChanged = true;
            }
        }

        /// <summary>
        /// Works on the first selected row, so at least one row must be selected. An inherited row
        /// gets a localized message naming the holiday, and nothing is edited.
        /// </summary>
        private void EditHoliday(object sender, EventArgs e)
        {
            if (this.SelectedItems[0].Tag == null)
            {
                string msgText = string.Format(this.reader.GetRegisteredString(this, Resources.NoDistrictHoliday.ToString()), this.SelectedItems[0].SubItems[1].Text);
                MessageBox.Show(this, msgText, Application.ProductName);
                return;
            }

            HolidayForm hf = new HolidayForm(this.district, (OfficialHoliday)this.SelectedItems[0].Tag);
            hf.ShowDialog(this.Parent);
            if (hf.DialogResult == DialogResult.OK)
            {
                OfficialHoliday oh = hf.ResultHoliday;
                ListViewItem lstItem = this.SelectedItems[0];
                // The row is updated in place rather than rebuilt, and the date again uses the
                // current calendar year.
                lstItem.Text = oh.GetDate(DateTime.Now.Year).ToShortDateString();
                lstItem.SubItems[1].Text = oh.Name;
                lstItem.SubItems[2].Text = HolidayReader.GetRegisteredString(oh, "Name");
                lstItem.SubItems[3].Text = oh.ValidationInformation;
                lstItem.Tag = oh;
                this.HasChanged = true;
            }
        }

        /// <summary>
        /// Each selected row is handled on its own: an inherited row gets a message and is skipped,
        /// and a district row is removed from both the district's list and the view only after the
        /// user answers Yes.
        /// </summary>
        public void RemoveHoliday(object sender, EventArgs e)
        {
            if (this.SelectedItems.Count == 0)
                return;

            string message;

            foreach (ListViewItem lstItem in this.SelectedItems)
            {
                if (lstItem.Tag == null)
                {
                    message = string.Format(this.reader.GetRegisteredString(this, Resources.NoDistrictHoliday.ToString()), lstItem.SubItems[1].Text);
                    MessageBox.Show(this, message, Application.ProductName);
                    continue;
                }

                message = string.Format(this.reader.GetRegisteredString(this, Resources.RemoveQuestion.ToString()), lstItem.SubItems[1].Text);
                if (MessageBox.Show(this, message, Application.ProductName, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    this.district.OfficialHolidays.Remove((OfficialHoliday)lstItem.Tag);
                    lstItem.Remove();
                    this.HasChanged = true;
                }
            }
        }

        /// <summary>
        /// The menu handlers only call the shared clipboard methods; the role checks for them sit
        /// in OnMouseUp and OnKeyUp.
        /// </summary>
        public void CutHoliday(object sender, EventArgs e)
        {
            this.CopyToClipboard(true);
        }

        public void CopyHoliday(object sender, EventArgs e)
        {
            this.CopyToClipboard(false);
        }

        public void PasteHoliday(object sender, EventArgs e)
        {
            this.InsertClipboard();
        }

        #endregion userinput
        #region subclasses

        /// <summary>
        /// Parses each row's first column back into a DateTime with the current culture, the same
        /// culture ToShortDateString used to write it, so rows sort by date rather than as strings.
        /// </summary>
        private class HolidayComparer : IComparer
        {
            public int Compare(Object x, Object y)
            {
                return DateTime.Parse(((ListViewItem)x).Text).CompareTo(DateTime.Parse(((ListViewItem)y).Text));
            }
        }

        /// <summary>
        /// Member names become localization keys through ToString(); Resources.Date, for example,
        /// looks up the key "Date".
        /// </summary>
        private enum Resources
        {
            Date,
            Name,
            Type,
            Calculation,
            AddNew,
            Edit,
            Remove,
            RemoveQuestion,
            NoDistrictHoliday,
            Cut,
            Copy,
            Paste,
            CommonError,
            Yes,
            No,
            Valid
        }
        #endregion subclasses
    }
}
