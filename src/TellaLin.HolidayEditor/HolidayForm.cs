/*
 * A WinForms dialog for creating or editing one official holiday of a district and storing the
 * result in that district's holiday list. When the form is created, it fills its combo boxes from
 * a fixed array of holiday stub types, the culture's weekday names and the culture's month names.
 * It then shows the given holiday, or a fixed holiday on today's date if none was given. Each
 * later change to a calculation control runs UpdateForm. UpdateForm rebuilds resultHoliday from
 * the controls through CalculateHoliday, then redisplays it. A shared inUse flag stops the control
 * events fired by that redisplay from re-entering UpdateForm. OK checks the name, then swaps the
 * original holiday for the result in the district's list.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using PrilaVia.Model.PublicHolidays;
using PrilaVia.Utils;
using PrilaVia.Utils.Localization;
using TellaLin.CommonDialogs.Core;
using TellaLin.Dao.Core;

namespace TellaLin.HolidayEditor {
    /// <summary>
    /// Zusammenfassung für HolidayForm.
    /// </summary>
    public class HolidayForm : TellaLinForm {
        private DateTimePicker date;
        private TextBox txtName;
        private ComboBox cboArt;
        private Button okButton;
        private ComboBox cboWeekday;
        private ComboBox cboNumber;
        private ComboBox cboMonths;
        private CheckBox chkReverse;
        /// <summary>
        /// Lets the first UpdateForm pass show the given holiday as it is, without rebuilding it
        /// from controls that are not filled in yet.
        /// </summary>
        private bool firstUse = true;
        /// <summary>
        /// The holiday passed in for editing, or null for a new one; CalculateHoliday copies it
        /// when the chosen type is unchanged, and OK removes it from the district.
        /// </summary>
        private readonly IOfficialHoliday holiday;
        /// <summary>
        /// The holiday as edited; it starts as the passed-in holiday and is replaced by a new
        /// object on each CalculateHoliday call.
        /// </summary>
        private IOfficialHoliday resultHoliday;
        private readonly IDistrict district;
        private Container components;

        /// <summary>
        /// initializing constructor
        /// </summary>
        public HolidayForm() {
            //
            // Erforderlich für die Windows Form-Designerunterstützung
            //
            InitializeComponent();
        }

        /// <summary>
        /// initializing constructor for editor-mode
        /// </summary>
        /// <param name="districtParam"></param>
        /// <param name="holidayParam"></param>
        public HolidayForm(IDistrict districtParam, IOfficialHoliday holidayParam) {
            district = districtParam;
            resultHoliday = holiday = holidayParam;

            //
            // Erforderlich für die Windows Form-Designerunterstützung
            //
            InitializeComponent();
        }

        /// <summary>
        /// Fetches the reader for the "TpClientComponents" localization section on every access;
        /// the holiday type names are looked up in its "Holidays" group.
        /// </summary>
        protected static ReadLocalization HolidayReader {
            get { return Localization.Singleton.GetReader("TpClientComponents"); }
        }

        protected override void OnCreateControl() {
            base.OnCreateControl();

            inUse = true;
            cboArt.Items.Clear();
            //add all possible holidayart's to the combobox
            cboArt.Tag = new IOfficialHoliday[] {
                new FixHolidayStub(),
                new AscensionStub(),
                new AshWednesdayStub(),
                new CorpusChristiStub(),
                new EasterDayStub(),
                new EasterMondayStub(),
                new GoodFridayStub(),
                new PentecostStub(),
                new ShroveTuesdayStub(),
                new WeekdayAfterDateStub(),
                new WeekdayAfterHolidayStub(),
                new NumberedWeekdayStub(),
            };

            // Adds the items in the same order as the Tag array, so a combo index also indexes
            // that array (see SelectedHoliday).
            foreach (IOfficialHoliday iHoliday in (IOfficialHoliday[])cboArt.Tag) {
                cboArt.Items.Add(HolidayReader.GetRegisteredString("Holidays", FixName(iHoliday.GetType().Name)));
            }

            DateTimeFormatInfo format = (DateTimeFormatInfo)Application.CurrentCulture.GetFormat(typeof(DateTimeFormatInfo));
            cboWeekday.Items.Clear();
            // Sunday comes first so that each item's index equals its (int)DayOfWeek value, which
            // UpdateForm and CalculateHoliday cast in both directions.
            cboWeekday.Items.Add(format.GetDayName(DayOfWeek.Sunday));
            cboWeekday.Items.Add(format.GetDayName(DayOfWeek.Monday));
            cboWeekday.Items.Add(format.GetDayName(DayOfWeek.Tuesday));
            cboWeekday.Items.Add(format.GetDayName(DayOfWeek.Wednesday));
            cboWeekday.Items.Add(format.GetDayName(DayOfWeek.Thursday));
            cboWeekday.Items.Add(format.GetDayName(DayOfWeek.Friday));
            cboWeekday.Items.Add(format.GetDayName(DayOfWeek.Saturday));
            cboWeekday.SelectedIndex = 0;

            cboMonths.Items.Clear();
            // Items are months 1 to 12, so the index is month minus one; for example, March is at
            // index 2.
            for(int month = 1; month < 13; month++) {
                cboMonths.Items.Add(format.GetMonthName(month));
            }
            
            cboMonths.SelectedIndex = 0;

            //default-values if no given
            if (resultHoliday == null) {
                // With no holiday given, a fixed holiday on today's day and month is used, named
                // after its localized type.
                resultHoliday = new FixHolidayStub();
                ((IFixHoliday)resultHoliday).Day = TimeHelper.Today.Day;
                ((IFixHoliday)resultHoliday).Month = TimeHelper.Today.Month;
                resultHoliday.Name = HolidayReader.GetRegisteredString("Holidays", FixName(resultHoliday.GetType().Name));
            }

            //set startvalues
            date.Value = resultHoliday.GetDate(TimeHelper.Today.Year);
            // Setting Text selects the matching type item; the SelectedIndexChanged it raises
            // returns early because inUse is still true.
            cboArt.Text = HolidayReader.GetRegisteredString("Holidays", FixName(resultHoliday.GetType().Name));
            txtName.Text = resultHoliday.Name;
            chkHalfDay.Checked = resultHoliday.IsHalfDay;

            inUse = false;

            // OK is enabled only when the current thread principal is in the
            // "publicHolidays@manage" role; Cancel stays available.
            okButton.Enabled = System.Threading.Thread.CurrentPrincipal.IsInRole("publicHolidays@manage");

            // Runs the first display pass explicitly; firstUse makes it skip CalculateHoliday.
            UpdateForm(null, null);
        }

        /// <summary>
        /// Diese Methode korrigiert test name for presentation
        /// </summary>
        /// <param name="name">old name</param>
        /// <returns>fixed name</returns>
        private string FixName(string name) {
            // Strips a trailing "Stub" to get the localization key, e.g. "EasterDayStub" gives
            // "EasterDay"; other names pass through unchanged.
            if (name.EndsWith("Stub"))
                return name.Substring(0, name.Length - ("Stub".Length));

            return name;
        }

        private IOfficialHoliday SelectedHoliday {
            get {
                if (cboArt.SelectedIndex < 0)
                    return null;

                // Returns the stub instance at the chosen index; only its type is used, by
                // CalculateHoliday and the date-enabled check.
                return ((IOfficialHoliday[])cboArt.Tag)[cboArt.SelectedIndex];
            }
        }

        public IOfficialHoliday ResultHoliday {
            get { return resultHoliday; }
        }

        /// <param name="sender">The source of the event</param>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        private void UpdateForm(object sender, EventArgs e) {

            // Control changes made below raise their own change events; this guard turns those
            // nested calls into no-ops.
            if (inUse)
                return;
            inUse = true;

            if (SelectedHoliday != null) {
                // After the first pass, rebuilds resultHoliday from the controls, so it takes on
                // the selected type before the type-specific layout below.
                if (!firstUse)
                    CalculateHoliday();
                else
                    firstUse = false;

                date.Enabled = SelectedHoliday is IFixHoliday || SelectedHoliday is IWeekdayAfterDate;
                lblAfter.Visible = dateAfter.Visible = false;

                // The checkbox and picker enabled states follow whether the holiday has a year
                // limit; without one, the picker shows today.
                dteValidSince.Enabled = chkValidSince.Checked = resultHoliday.ValidSinceYear.HasValue;
                dteValidUntil.Enabled = chkValidUntil.Checked = resultHoliday.ValidUntilYear.HasValue;

                // Only the year of the picker is used; a stored year such as 2030 is shown as 1
                // January 2030.
                dteValidSince.Value = chkValidSince.Checked ? new DateTime(resultHoliday.ValidSinceYear.Value, 1, 1) : TimeHelper.Today;
                dteValidUntil.Value = chkValidUntil.Checked ? new DateTime(resultHoliday.ValidUntilYear.Value, 1, 1) : TimeHelper.Today;

                if (resultHoliday is IWeekdayAfterHoliday) {
                    cboNumber.Visible = true;
                    cboWeekday.Visible = true;
                    cboMonths.Visible = false;
                    chkReverse.Visible = true;
                    dateAfter.Visible = lblAfter.Visible = false;
                    cboWeekday.SelectedIndex = (int)((IWeekdayAfterHoliday)resultHoliday).WeekDay;
                    // Number is 1-based and the combo index is 0-based; Number 2 selects index 1,
                    // shown as "2.".
                    cboNumber.SelectedIndex = ((INumberedHoliday)(IWeekdayAfterHoliday)resultHoliday).Number - 1;
                    chkReverse.Checked = ((INumberedHoliday)(IWeekdayAfterHoliday)resultHoliday).Reverse;
                } else if (resultHoliday is IWeekdayAfterDate) {
                    cboNumber.Visible = false;
                    cboWeekday.Visible = true;
                    cboMonths.Visible = false;
                    chkReverse.Visible = false;
                    cboWeekday.SelectedIndex = (int)((IWeekdayAfterDate)resultHoliday).WeekDay;
                    lblAfter.Visible = dateAfter.Visible = true;
                    date.Enabled = false;
                } else if(resultHoliday is INumberedWeekday) {
                    cboNumber.Visible = true;
                    cboNumber.SelectedIndex = ((INumberedWeekday)resultHoliday).Number - 1;
                    cboWeekday.Visible = true;
                    cboWeekday.SelectedIndex = (int)((INumberedWeekday)resultHoliday).WeekDay;
                    cboMonths.Visible = true;
                    cboMonths.SelectedIndex = ((INumberedWeekday)resultHoliday).Month - 1;
                    chkReverse.Visible = true;
                    chkReverse.Checked = ((INumberedWeekday)resultHoliday).Reverse;
                } else {
                    chkReverse.Visible = false;
                    cboNumber.Visible = false;
                    cboWeekday.Visible = false;
                    cboMonths.Visible = false;
                }

                if (resultHoliday is IWeekdayAfterDate) {
                  try {
                    // Builds the anchor date in the current year; a day that does not exist this
                    // year, such as 29 February in a non-leap year, throws, and the picker falls
                    // back to today.
                    dateAfter.Value = new DateTime(TimeHelper.Today.Year, ((IFixHoliday)resultHoliday).Month, ((IFixHoliday)resultHoliday).Day);
                    date.Value = resultHoliday.GetDate(TimeHelper.Today.Year);
                  }
                  catch (ArgumentOutOfRangeException) {
                    dateAfter.Value = TimeHelper.Today;
                  }
                }
                else if (resultHoliday is IFixHoliday)
                  try {
                    // Same current-year rebuild for fixed holidays, with the same fallback to
                    // today when the day and month do not exist this year.
                    date.Value = new DateTime(TimeHelper.Today.Year, ((IFixHoliday)resultHoliday).Month, ((IFixHoliday)resultHoliday).Day);
                  }
                  catch (ArgumentOutOfRangeException) {
                    date.Value = TimeHelper.Today;
                  }
                else
                    date.Value = resultHoliday.GetDate(TimeHelper.Today.Year);

            }
            inUse = false;
        }

        public void CalculateHoliday() {
            if (SelectedHoliday != null) {

                Type holidayType = SelectedHoliday.GetType();

                // A different type gets a fresh instance, so settings of the old type are dropped;
                // the same type copies the original and keeps its Id and IsNew.
                if (holiday == null || holidayType != holiday.GetType()) {
                    resultHoliday = (IOfficialHoliday)Activator.CreateInstance(holidayType);
                } else {
                    resultHoliday = holiday.Copy();
                    ResultHoliday.Id = holiday.Id;
                    ResultHoliday.IsNew = holiday.IsNew;
                }

                // Defaults to the first entry, so Number becomes 1 while the number combo has no
                // selection.
                if (cboNumber.SelectedIndex == -1)
                    cboNumber.SelectedIndex = 0;

                ResultHoliday.Name = txtName.Text;
                ResultHoliday.ValidSinceYear = chkValidSince.Checked ? (int?)dteValidSince.Value.Year : null;
                ResultHoliday.ValidUntilYear = chkValidUntil.Checked ? (int?)dteValidUntil.Value.Year : null;
                resultHoliday.IsHalfDay = chkHalfDay.Checked;

                // Comparisons between nullable ints are false when either side is null, so the
                // years are swapped only when both are set and reversed; until 2020 with since
                // 2025 becomes since 2020 until 2025.
                if (ResultHoliday.ValidUntilYear < ResultHoliday.ValidSinceYear) {
                    int? tmp = ResultHoliday.ValidUntilYear;
                    ResultHoliday.ValidUntilYear = ResultHoliday.ValidSinceYear;
                    ResultHoliday.ValidSinceYear = tmp;
                }

                //hand over the information to the new created holiday-object the information from the form
                if (ResultHoliday is IWeekdayAfterHoliday) {
                    ((IWeekdayAfterHoliday)ResultHoliday).WeekDay = (DayOfWeek)cboWeekday.SelectedIndex;
                    ((INumberedHoliday)(IWeekdayAfterHoliday)ResultHoliday).Number = cboNumber.SelectedIndex + 1;
                    ((INumberedHoliday)(IWeekdayAfterHoliday)ResultHoliday).Reverse = chkReverse.Checked;
                    // Each branch returns, so the order of the checks matters. A
                    // weekday-after-date holiday is also an IFixHoliday (see its casts), so
                    // testing IFixHoliday first would skip its weekday.
                    return;
                }
                if (ResultHoliday is IWeekdayAfterDate) {
                    ((IWeekdayAfterDate)ResultHoliday).WeekDay = (DayOfWeek)cboWeekday.SelectedIndex;
                    ((IFixHoliday)ResultHoliday).Day = dateAfter.Value.Day;
                    ((IFixHoliday)ResultHoliday).Month = dateAfter.Value.Month;
                    return;
                }
                if (ResultHoliday is IFixHoliday) {
                    ((IFixHoliday)ResultHoliday).Day = date.Value.Day;
                    ((IFixHoliday)ResultHoliday).Month = date.Value.Month;
                    return;
                }
                if (ResultHoliday is INumberedWeekday) {
                    ((INumberedWeekday)ResultHoliday).WeekDay = (DayOfWeek)cboWeekday.SelectedIndex;
                    ((INumberedHoliday)(INumberedWeekday)ResultHoliday).Number = cboNumber.SelectedIndex + 1;
                    ((INumberedWeekday)ResultHoliday).Month = cboMonths.SelectedIndex + 1;
                    ((INumberedHoliday)(INumberedWeekday)ResultHoliday).Reverse = chkReverse.Checked;
                    return;
                }
            }
        }

        private void okButton_Click(object sender, EventArgs e) {
            // For a new holiday no existing Id is excluded from the duplicate-name search.
            Guid updateId = holiday != null ? holiday.Id : Guid.Empty;

            // Saves only when no other holiday of the district has this name and the name is not
            // empty; otherwise shows the localized CantAdd message and the dialog stays open.
            if (HolidayView.FindDistinctHolidayWithName(district, txtName.Text, updateId) == null && !TypeHelper.IsEmpty(txtName.Text)) {
                CalculateHoliday();
                // Replaces the edited holiday with the rebuilt one, so the district's list holds a
                // new object rather than a changed one.
                if (holiday != null)
                    district.OfficialHolidays.Remove(holiday);
                district.OfficialHolidays.Add(resultHoliday);

                DialogResult = DialogResult.OK;
                Close();
            } else
                MessageBox.Show(this, Reader.GetRegisteredString(this, Resources.CantAdd.ToString()), Application.ProductName);
        }

        private void cancelButton_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// These checkbox handlers only toggle the picker; the year limit is read the next time
        /// CalculateHoliday runs, on OK or on another calculation-control change.
        /// </summary>
        private void chkValidSince_CheckedChanged(object sender, EventArgs e) {
            dteValidSince.Enabled = chkValidSince.Checked;
        }

        private void chkValidUntil_CheckedChanged(object sender, EventArgs e) {
            dteValidUntil.Enabled = chkValidUntil.Checked;
        }

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Disposes designer components only on an explicit Dispose, not when called from a
            // finalizer.
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
            this.lblType = new System.Windows.Forms.Label();
            this.lblNameNational = new System.Windows.Forms.Label();
            this.lblDate = new System.Windows.Forms.Label();
            this.date = new System.Windows.Forms.DateTimePicker();
            this.txtName = new System.Windows.Forms.TextBox();
            this.cboArt = new System.Windows.Forms.ComboBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cboWeekday = new System.Windows.Forms.ComboBox();
            this.cboNumber = new System.Windows.Forms.ComboBox();
            this.cboMonths = new System.Windows.Forms.ComboBox();
            this.chkReverse = new System.Windows.Forms.CheckBox();
            this.lblAfter = new System.Windows.Forms.Label();
            this.cancelButton = new System.Windows.Forms.Button();
            this.groupHolidayDefinition = new System.Windows.Forms.GroupBox();
            this.dteValidUntil = new System.Windows.Forms.DateTimePicker();
            this.chkValidUntil = new System.Windows.Forms.CheckBox();
            this.dteValidSince = new System.Windows.Forms.DateTimePicker();
            this.chkValidSince = new System.Windows.Forms.CheckBox();
            this.groupCalculation = new System.Windows.Forms.GroupBox();
            this.chkHalfDay = new System.Windows.Forms.CheckBox();
            this.dateAfter = new System.Windows.Forms.DateTimePicker();
            this.groupHolidayDefinition.SuspendLayout();
            this.groupCalculation.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblType
            // 
            this.lblType.Location = new System.Drawing.Point(24, 28);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(40, 16);
            this.lblType.TabIndex = 0;
            this.lblType.Text = "Art";
            // 
            // lblNameNational
            // 
            this.lblNameNational.Location = new System.Drawing.Point(16, 28);
            this.lblNameNational.Name = "lblNameNational";
            this.lblNameNational.Size = new System.Drawing.Size(144, 16);
            this.lblNameNational.TabIndex = 0;
            this.lblNameNational.Text = "Name in Landessprache";
            // 
            // lblDate
            // 
            this.lblDate.Location = new System.Drawing.Point(312, 60);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(64, 16);
            this.lblDate.TabIndex = 1;
            this.lblDate.Text = "Datum";
            this.lblDate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // date
            // 
            this.date.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.date.Location = new System.Drawing.Point(384, 56);
            this.date.Name = "date";
            this.date.Size = new System.Drawing.Size(88, 20);
            this.date.TabIndex = 3;
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(168, 24);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(304, 20);
            this.txtName.TabIndex = 0;
            // 
            // cboArt
            // 
            this.cboArt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboArt.Location = new System.Drawing.Point(72, 24);
            this.cboArt.Name = "cboArt";
            this.cboArt.Size = new System.Drawing.Size(168, 21);
            this.cboArt.TabIndex = 2;
            this.cboArt.SelectedIndexChanged += new System.EventHandler(this.UpdateForm);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(400, 200);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(88, 24);
            this.okButton.TabIndex = 5;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cboWeekday
            // 
            this.cboWeekday.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboWeekday.Location = new System.Drawing.Point(72, 56);
            this.cboWeekday.Name = "cboWeekday";
            this.cboWeekday.Size = new System.Drawing.Size(104, 21);
            this.cboWeekday.TabIndex = 6;
            this.cboWeekday.Visible = false;
            this.cboWeekday.SelectedIndexChanged += new System.EventHandler(this.UpdateForm);
            // 
            // cboNumber
            // 
            this.cboNumber.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboNumber.Items.AddRange(new object[] {
            "1.",
            "2.",
            "3.",
            "4.",
            "5.",
            "6.",
            "7.",
            "8.",
            "9.",
            "10."});
            this.cboNumber.Location = new System.Drawing.Point(8, 56);
            this.cboNumber.Name = "cboNumber";
            this.cboNumber.Size = new System.Drawing.Size(56, 21);
            this.cboNumber.TabIndex = 6;
            this.cboNumber.Visible = false;
            this.cboNumber.SelectedIndexChanged += new System.EventHandler(this.UpdateForm);
            // 
            // cboMonths
            // 
            this.cboMonths.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMonths.Items.AddRange(new object[] {
            "Januar",
            "Februar",
            "März",
            "April",
            "Mai",
            "Juni",
            "Juli",
            "August",
            "September",
            "Oktober",
            "November",
            "Dezember"});
            this.cboMonths.Location = new System.Drawing.Point(184, 56);
            this.cboMonths.Name = "cboMonths";
            this.cboMonths.Size = new System.Drawing.Size(120, 21);
            this.cboMonths.TabIndex = 6;
            this.cboMonths.Visible = false;
            this.cboMonths.SelectedIndexChanged += new System.EventHandler(this.UpdateForm);
            // 
            // chkReverse
            // 
            this.chkReverse.Location = new System.Drawing.Point(248, 24);
            this.chkReverse.Name = "chkReverse";
            this.chkReverse.Size = new System.Drawing.Size(112, 24);
            this.chkReverse.TabIndex = 7;
            this.chkReverse.Text = "Rückwärts";
            this.chkReverse.Visible = false;
            this.chkReverse.CheckedChanged += new System.EventHandler(this.UpdateForm);
            // 
            // lblAfter
            // 
            this.lblAfter.Location = new System.Drawing.Point(184, 60);
            this.lblAfter.Name = "lblAfter";
            this.lblAfter.Size = new System.Drawing.Size(40, 16);
            this.lblAfter.TabIndex = 8;
            this.lblAfter.Text = "nach";
            this.lblAfter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblAfter.Visible = false;
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(304, 200);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(88, 24);
            this.cancelButton.TabIndex = 9;
            this.cancelButton.Text = "&Abbruch";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // groupHolidayDefinition
            // 
            this.groupHolidayDefinition.Controls.Add(this.dteValidUntil);
            this.groupHolidayDefinition.Controls.Add(this.chkValidUntil);
            this.groupHolidayDefinition.Controls.Add(this.dteValidSince);
            this.groupHolidayDefinition.Controls.Add(this.chkValidSince);
            this.groupHolidayDefinition.Controls.Add(this.txtName);
            this.groupHolidayDefinition.Controls.Add(this.lblNameNational);
            this.groupHolidayDefinition.Location = new System.Drawing.Point(8, 8);
            this.groupHolidayDefinition.Name = "groupHolidayDefinition";
            this.groupHolidayDefinition.Size = new System.Drawing.Size(480, 80);
            this.groupHolidayDefinition.TabIndex = 10;
            this.groupHolidayDefinition.TabStop = false;
            this.groupHolidayDefinition.Text = "Feiertagsdefinition";
            // 
            // dteValidUntil
            // 
            this.dteValidUntil.CustomFormat = "yyyy";
            this.dteValidUntil.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dteValidUntil.Location = new System.Drawing.Point(384, 52);
            this.dteValidUntil.Name = "dteValidUntil";
            this.dteValidUntil.ShowUpDown = true;
            this.dteValidUntil.Size = new System.Drawing.Size(87, 20);
            this.dteValidUntil.TabIndex = 4;
            // 
            // chkValidUntil
            // 
            this.chkValidUntil.AutoSize = true;
            this.chkValidUntil.Location = new System.Drawing.Point(306, 55);
            this.chkValidUntil.Name = "chkValidUntil";
            this.chkValidUntil.Size = new System.Drawing.Size(69, 17);
            this.chkValidUntil.TabIndex = 3;
            this.chkValidUntil.Text = "Gültig bis";
            this.chkValidUntil.UseVisualStyleBackColor = true;
            this.chkValidUntil.CheckedChanged += new System.EventHandler(this.chkValidUntil_CheckedChanged);
            // 
            // dteValidSince
            // 
            this.dteValidSince.CustomFormat = "yyyy";
            this.dteValidSince.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dteValidSince.Location = new System.Drawing.Point(168, 54);
            this.dteValidSince.Name = "dteValidSince";
            this.dteValidSince.ShowUpDown = true;
            this.dteValidSince.Size = new System.Drawing.Size(87, 20);
            this.dteValidSince.TabIndex = 2;
            // 
            // chkValidSince
            // 
            this.chkValidSince.AutoSize = true;
            this.chkValidSince.Location = new System.Drawing.Point(90, 57);
            this.chkValidSince.Name = "chkValidSince";
            this.chkValidSince.Size = new System.Drawing.Size(72, 17);
            this.chkValidSince.TabIndex = 1;
            this.chkValidSince.Text = "Gültig seit";
            this.chkValidSince.UseVisualStyleBackColor = true;
            this.chkValidSince.CheckedChanged += new System.EventHandler(this.chkValidSince_CheckedChanged);
            // 
            // groupCalculation
            // 
            this.groupCalculation.Controls.Add(this.chkHalfDay);
            this.groupCalculation.Controls.Add(this.dateAfter);
            this.groupCalculation.Controls.Add(this.lblType);
            this.groupCalculation.Controls.Add(this.cboArt);
            this.groupCalculation.Controls.Add(this.chkReverse);
            this.groupCalculation.Controls.Add(this.date);
            this.groupCalculation.Controls.Add(this.lblDate);
            this.groupCalculation.Controls.Add(this.lblAfter);
            this.groupCalculation.Controls.Add(this.cboMonths);
            this.groupCalculation.Controls.Add(this.cboNumber);
            this.groupCalculation.Controls.Add(this.cboWeekday);
            this.groupCalculation.Location = new System.Drawing.Point(8, 96);
            this.groupCalculation.Name = "groupCalculation";
            this.groupCalculation.Size = new System.Drawing.Size(480, 88);
            this.groupCalculation.TabIndex = 11;
            this.groupCalculation.TabStop = false;
            this.groupCalculation.Text = "Feiertagsberechnung";
            // 
            // chkHalfDay
            // 
            this.chkHalfDay.Location = new System.Drawing.Point(384, 24);
            this.chkHalfDay.Name = "chkHalfDay";
            this.chkHalfDay.Size = new System.Drawing.Size(87, 24);
            this.chkHalfDay.TabIndex = 10;
            this.chkHalfDay.Text = "1/2 Feiertag";
            this.chkHalfDay.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // dateAfter
            // 
            this.dateAfter.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateAfter.Location = new System.Drawing.Point(232, 56);
            this.dateAfter.Name = "dateAfter";
            this.dateAfter.Size = new System.Drawing.Size(88, 20);
            this.dateAfter.TabIndex = 9;
            this.dateAfter.ValueChanged += new System.EventHandler(this.UpdateForm);
            // 
            // HolidayForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(498, 238);
            this.Controls.Add(this.groupCalculation);
            this.Controls.Add(this.groupHolidayDefinition);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HolidayForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Feiertag editieren";
            this.groupHolidayDefinition.ResumeLayout(false);
            this.groupHolidayDefinition.PerformLayout();
            this.groupCalculation.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private Label lblType;
        private Label lblNameNational;
        private GroupBox groupHolidayDefinition;
        private GroupBox groupCalculation;
        private Label lblDate;
        private Button cancelButton;
        private Label lblAfter;
        private DateTimePicker dteValidUntil;
        private CheckBox chkValidUntil;
        private DateTimePicker dteValidSince;
        private CheckBox chkValidSince;
        /// <summary>
        /// Static, so the re-entry guard is shared by all instances of this form.
        /// </summary>
        private static bool inUse;
        private CheckBox chkHalfDay;
        private DateTimePicker dateAfter;

        /// <summary>
        /// The enum member's name is the localization key for the duplicate-name message shown by
        /// okButton_Click.
        /// </summary>
        private enum Resources {
            CantAdd
        }
    }
}
