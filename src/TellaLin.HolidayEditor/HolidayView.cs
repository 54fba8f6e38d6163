using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using PrilaVia.Model.PublicHolidays;
using PrilaVia.Utils;
using PrilaVia.Utils.Localization;
using System.Security.Principal;
using TellaLin.Utils;

namespace TellaLin.HolidayEditor
{

	public class HolidayView : ListView
	{
		private ColumnHeader				columnDate;
		private ColumnHeader				columnName;
		private ColumnHeader				columnCalculation;
		private ColumnHeader				columnValid;

		private ContextMenuStrip			menu;

		private IDistrict					district;
		private ICountry					country;

		private DataObject					clipboardObject;

		private ReadLocalization			reader;
		private string						localizationSource;

		private int							currentYear;

		private bool						hasChanged;

		#region enum : Resources

		enum Resources
		{
			Date,
			Name,
			Calculation,

			AddNew,
			Edit,
			Remove,

			RemoveQuestion,

			NoDistrictHoliday,

			Cut,
			Copy,
			Paste,
			Valid
		}

		#endregion

		#region Constructor

		public HolidayView( string localizationSourceParameter )
		{
			localizationSource = localizationSourceParameter;
			this.InitReader();
		}

		public HolidayView()
		{
			this.InitReader();
		}

		/// <summary>
		/// Inside the designer no localization reader is created, so every use of reader must be
		/// guarded by IsDesignMode.
		/// </summary>
		private void InitReader()
		{
			string applicationName = System.IO.Path.GetFileNameWithoutExtension( Application.ExecutablePath );

			if( applicationName.Equals( "devenv" ) == false )
			{
				// Use ApplicationName if no LocalizationSource was specified
				if( localizationSource == null )
				{
					localizationSource = applicationName;
				}

				// Init localization
				this.reader = Localization.Singleton.GetReader( localizationSource );
			}
		}

		protected static ReadLocalization HolidayReader
		{
			get
			{
				// Calculation labels always come from this fixed localization source, independent
				// of the source the control was given.
				return Localization.Singleton.GetReader( "TpClientComponents" );
			}
		}


		private bool IsDesignMode
		{
			get
			{
				string applicationName = System.IO.Path.GetFileNameWithoutExtension( Application.ExecutablePath );

				return applicationName.Equals( "devenv" );
			}
		}

		#endregion

		#region overloaded from Control

		protected override void OnCreateControl()
		{
			base.OnCreateControl();

			// Columns and menu are rebuilt on each control creation, so the designer cannot keep
			// its own columns for this view.
			Columns.Clear();

			// Create the four columns used for the holidays
			this.columnDate = new ColumnHeader();
			this.columnName = new ColumnHeader();
			this.columnCalculation = new ColumnHeader();
			this.columnValid = new ColumnHeader();

			if( this.IsDesignMode == false )
			{
				this.columnDate.Text = this.reader.GetRegisteredString( this, Resources.Date.ToString() );
			}
			this.columnDate.Width = 70;

			if( this.IsDesignMode == false )
			{
				this.columnName.Text = this.reader.GetRegisteredString( this, Resources.Name.ToString() );
			}
			this.columnName.Width = 185;

			if( this.IsDesignMode == false )
			{
				this.columnCalculation.Text = this.reader.GetRegisteredString( this, Resources.Calculation.ToString() );
			}
			this.columnCalculation.Width = 185;

			if( this.IsDesignMode == false )
			{
				this.columnValid.Text = this.reader.GetRegisteredString( this, Resources.Valid.ToString() );
			}
			this.columnValid.Width = 200;

			this.BorderStyle = BorderStyle.FixedSingle;
			this.Columns.AddRange( new ColumnHeader[] { this.columnDate, this.columnName, this.columnCalculation, this.columnValid } );
			this.Dock = DockStyle.Fill;
			this.Location = new Point( 158, 48 );
			this.Name = "holidayView";
			this.Size = new Size( 455, 301 );
			this.Sorting = SortOrder.Ascending;
			this.TabIndex = 4;
			this.View = View.Details;

			this.menu = new ContextMenuStrip();

			if( this.IsDesignMode == false )
			{
				menu.Items.Add( new ToolStripMenuItem( this.reader.GetRegisteredString( this, Resources.AddNew.ToString() ), Properties.Resources.Calendar_scheduleHS, new EventHandler( this.AddHoliday ) ) );
				menu.Items.Add( new ToolStripMenuItem( this.reader.GetRegisteredString( this, Resources.Edit.ToString() ), null, new EventHandler( this.EditHoliday ) ) );
				menu.Items.Add( new ToolStripSeparator() );
				menu.Items.Add( new ToolStripMenuItem( this.reader.GetRegisteredString( this, Resources.Cut.ToString() ), Properties.Resources.CutHS, new EventHandler( this.CutHoliday ) ) );
				menu.Items.Add( new ToolStripMenuItem( this.reader.GetRegisteredString( this, Resources.Copy.ToString() ), Properties.Resources.CopyHS, new EventHandler( this.CopyHoliday ) ) );
				menu.Items.Add( new ToolStripMenuItem( this.reader.GetRegisteredString( this, Resources.Paste.ToString() ), Properties.Resources.PasteHS, new EventHandler( this.PasteHoliday ) ) );
				menu.Items.Add( new ToolStripMenuItem( this.reader.GetRegisteredString( this, Resources.Remove.ToString() ), Properties.Resources.DeleteHS, new EventHandler( this.RemoveHoliday ) ) );
			}

			Items.Clear();
			this.ListViewItemSorter = new HolidayComparer();

			// Until SetHolidayList is called, the null district disables paste and the context
			// menu.
			this.district = null;
 		}

		#endregion

		#region public : Methods

		/// <summary>
		/// Sets the holiday list that should be shown.
		/// </summary>
		/// <param name="pDistrict">The district of holidays to show.</param>
		/// <param name="pCountry">The country of holidays to show.</param>
		/// <param name="year">The year to show.</param>
		public void SetHolidayList( IDistrict pDistrict, ICountry pCountry, int year )
		{
			this.district = pDistrict;
			this.country = pCountry;
			this.currentYear = year;

			this.BeginUpdate();
			this.Items.Clear();

			// A null district leaves an empty list; the country alone is never shown.
			if( pDistrict == null )
			{
				this.EndUpdate();
				return;
			}

			// Add all holidays of the district that are valid for the year
			this.AddHolidays(district.OfficialHolidays, year, false);

			// Add all holidays from the country as inherited entries
			if(pCountry != null && pCountry != pDistrict)
			{
				// The country is read through the district interface for its holiday list; the
				// reference check keeps a country shown as its own district from being listed
				// twice.
				this.AddHolidays(((IDistrict)pCountry).OfficialHolidays, year, true);
			}

			this.EndUpdate();
		}

		private void AddHolidays(List<IOfficialHoliday> officialHolidays, int year, bool inherited)
		{
			foreach (IOfficialHoliday holiday in officialHolidays)
			{
				if (holiday == null)
					continue;

				// Holidays not valid for the year are left out of the list but remain in the
				// district.
				if (holiday.IsValidFor(year))
				{
					ListViewItem item = new ListViewItem(new string[] {
							holiday.GetDate(year).ToShortDateString(),
							holiday.Name,
							HolidayReader.GetRegisteredString("Holidays", this.FixName(holiday.GetType().Name)),
							holiday.ValidationInformation });

					if (inherited)
					{
						// A null Tag marks an inherited country holiday; copy, cut, edit and
						// remove all rely on this to leave such entries untouched.
						item.Tag = null;
						item.ForeColor = Color.LightGray;
					}
					else
					{
						item.Tag = holiday;
					}

					this.Items.Add(item);
				}
			}
		}

		/// <summary>
		/// Copies the currently selected holidays to a object, and
		/// returns it.
		/// </summary>
		private HolidayClipboardData CopyToObject()
		{
			List<IOfficialHoliday> holidays = new List<IOfficialHoliday>();

			foreach( ListViewItem item in this.SelectedItems )
			{
				if( item.Tag != null )
				{
					holidays.Add( item.Tag as IOfficialHoliday );
				}
			}

			return new HolidayClipboardData( holidays, this.district );
		}

		/// <summary>
		/// Copies the selected holidays to the clipboard.
		/// </summary>
		/// <param name="markAsCut">true if they should be removed after a paste (a cut). False if just a copy.</param>
		private void CopyToClipboard( bool markAsCut )
		{
			List<IOfficialHoliday> holidays = new List<IOfficialHoliday>();

			foreach (ListViewItem item in this.Items)
			{
				// Resets every item to regular style so that only the items of the latest cut are
				// shown in italics.
				item.Font = new Font(item.Font.FontFamily.Name, item.Font.SizeInPoints, FontStyle.Regular);
			}

			foreach( ListViewItem item in this.SelectedItems )
			{
				if( item.Tag != null )
				{
					holidays.Add( item.Tag as IOfficialHoliday );

					if( markAsCut )
					{
						item.Font = new Font( item.Font.FontFamily.Name, item.Font.SizeInPoints, FontStyle.Italic );
					}
				}
			}

			// With no own holidays selected the previous clipboard content is kept, so copying
			// only inherited items does not clear it.
			if( holidays.Count > 0 )
			{
				HolidayClipboardData data = new HolidayClipboardData( holidays, this.district, markAsCut );

				// The clipboard is private to this control; nothing is placed on the system
				// clipboard, so paste works only within this view instance.
				this.clipboardObject = new DataObject( data );
			}
		}
		
		/// <summary>
		/// Inserts a given object into the list
		/// </summary>
		private void InsertObject( HolidayClipboardData data )
		{
			if( this.district == null )
			{
				return;
			}

			foreach( IOfficialHoliday holiday in data.Holidays )
			{
				// Holidays are matched by name only; a pasted holiday whose name already exists in
				// this district is skipped rather than duplicated, and a cut one then stays in its
				// source.
				if( HolidayView.FindHolidayWithName( this.district, holiday.Name ) == null )
				{
					if( data.MarkedAsCut )
					{
						data.Parent.OfficialHolidays.Remove( holiday );
					}

					// A copy of the holiday is stored, so the source and target districts never
					// share one holiday instance.
					this.district.OfficialHolidays.Add( holiday.Copy() );
				}

			}

			this.HasChanged = true;

			// The list is rebuilt from the model instead of inserting items, so sorting, greying
			// of inherited entries and the year filter stay consistent.
			this.SetHolidayList( this.district, this.country, this.currentYear );
		}

		/// <summary>
		/// Inserts the clipboard content into the listview.
		/// </summary>
		private void InsertClipboard()
		{
            if (this.CanPaste == false)
            {
                return;
            }

			HolidayClipboardData data = (HolidayClipboardData)clipboardObject.GetData( HolidayClipboardData.GetClipboardType() );

			this.InsertObject( data );
		}

		/// <summary>
		/// Find a specific Holiday with the given name
		/// </summary>
		public static IOfficialHoliday FindHolidayWithName( IDistrict district, string name )
		{
            IOfficialHoliday matchingHoliday = district.OfficialHolidays.Find(delegate(IOfficialHoliday target)
            {
                return target.Name == name;
            });

            return matchingHoliday;
		}

        /// <summary>
        /// Finds a holiday with the chosen name, that is not the same as the one having the given Id
        /// </summary>
        public static IOfficialHoliday FindDistinctHolidayWithName(IDistrict district, string name, Guid id)
        {
            IOfficialHoliday matchingHoliday = district.OfficialHolidays.Find(delegate(IOfficialHoliday target)
            {
                return target.Name == name && !id.Equals(target.Id);
            });

            return matchingHoliday;
        }

		/// <summary>
		/// Returns true if we can paste something
		/// </summary>
        public bool CanPaste
        {
            get
            {
                // Paste needs data of the holiday clipboard type and a target district; the role
                // check is done by the callers.
                return this.clipboardObject != null &&
                       this.clipboardObject.GetDataPresent(HolidayClipboardData.GetClipboardType()) &&
                       this.district != null;
            }
        }

		/// <summary>
		/// Returns true if the view has any changes.
		/// </summary>
		public bool HasChanged
		{
			get
			{
				return this.hasChanged;
			}
			set
			{
				this.hasChanged = value;
			}
		}

		#endregion

		#region overridden from ListView

		/// <summary>
		/// Raises the MouseUp event.
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected override void OnMouseUp( MouseEventArgs e )
		{
			base.OnMouseUp( e );

			if( this.district == null )
			{
				return;
			}

			try
			{
				// Check for right mouse button...
				if( ( e.Button == MouseButtons.Right ) && ( this.district.OfficialHolidays != null ) )
				{
					// Holiday changes require the publicHolidays@manage role on the thread
					// principal.
					bool validPrincipal = Thread.CurrentPrincipal.IsInRole( "publicHolidays@manage" );

					ListViewItem itematMouseLocation = this.GetItemAt( e.X, e.Y );

					// New
					this.menu.Items[ 0 ].Enabled = validPrincipal;

					// Edit, Cut and Copy need an item at the mouse location
					this.menu.Items[ 1 ].Enabled = ( ( itematMouseLocation != null ) && validPrincipal );
					this.menu.Items[ 3 ].Enabled = ( ( itematMouseLocation != null ) && validPrincipal );
					// Copy only reads data, so it is enabled without the manage role.
					this.menu.Items[ 4 ].Enabled = ( itematMouseLocation != null );

					// Paste
					this.menu.Items[ 5 ].Enabled = ( this.CanPaste && validPrincipal );

					// Remove
					this.menu.Items[ 6 ].Enabled = ( ( itematMouseLocation != null ) && validPrincipal );

					this.menu.Show( this, new Point( e.X, e.Y ) );
				}
			}
			catch( Exception ex )
			{
				ApplicationHelper.ShowException( this, null, ex );
			}
		}

		/// <summary>
		/// Raises the KeyUp event.
		/// </summary>
		/// <param name="e">A KeyEventsArgs that contains the event data.</param>
		protected override void OnKeyUp( KeyEventArgs e )
		{
			try
			{
				bool validPrincipal = Thread.CurrentPrincipal.IsInRole( "publicHolidays@manage" );

				// Check for Copy
				if( e.Control && e.KeyCode == Keys.C )
				{
					this.CopyToClipboard( false );
				}

				// Check for Cut
				if( e.Control && e.KeyCode == Keys.X && validPrincipal )
				{
					this.CopyToClipboard( true );
				}

				// Check for Paste
				if( e.Control && e.KeyCode == Keys.V && validPrincipal )
				{
					this.InsertClipboard();
				}

				// Check for Delete
				if( e.KeyCode == Keys.Delete && validPrincipal )
				{
					this.RemoveHoliday( this, e );
				}

				base.OnKeyUp( e );
			}
			catch( Exception ex )
			{
				ApplicationHelper.ShowException( this, null, ex );
			}

		}

		/// <summary>
		/// Raises the DoubleClick event.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected override void OnDoubleClick( EventArgs e )
		{
			base.OnDoubleClick( e );
			if( this.SelectedItems.Count == 1 )
			{
				this.EditHoliday( null, null );
			}
		}

		/// <summary>
		/// Raises the ItemDrag event.
		/// </summary>
		/// <param name="e">A ItemDragEventArgs that contains the event data.</param>
		protected override void OnItemDrag( ItemDragEventArgs e )
		{
			base.OnItemDrag( e );

			if( e.Button == MouseButtons.Left && Thread.CurrentPrincipal.IsInRole( "publicHolidays@manage" ) )
			{
				// The selection is copied once for the check and again for the drag; both reflect
				// the same selection since nothing changes in between.
				if( this.CopyToObject().Holidays.Count > 0 )
				{
					// Allow Copy/Move Effect
					this.DoDragDrop( this.CopyToObject(), DragDropEffects.Copy | DragDropEffects.Move );
				}
			}
		}

		/// <summary>
		/// Raises the DragOver event.
		/// </summary>
		/// <param name="drgevent">A DragEventArgs that contains the event data.</param>
		protected override void OnDragOver( DragEventArgs drgevent )
		{
			base.OnDragOver( drgevent );
			if( !drgevent.Data.GetDataPresent( HolidayClipboardData.GetClipboardType() ) )
			{
				return;
			}

			// Bit value 8 in KeyState is the Ctrl key; holding Ctrl while dragging turns the drop
			// into a copy, otherwise it is offered as a move.
			if( ( drgevent.KeyState & ( 8 ) ) == 8 )
			{
				drgevent.Effect = DragDropEffects.Copy;
				return;
			}

			drgevent.Effect = DragDropEffects.Move;
		}

		/// <summary>
		/// Raises the DragDrop event.
		/// </summary>
		/// <param name="drgevent">A DragEventArgs that contains the event data.</param>
		protected override void OnDragDrop( DragEventArgs drgevent )
		{
			base.OnDragDrop( drgevent );

			if( !drgevent.Data.GetDataPresent( HolidayClipboardData.GetClipboardType() ) )
			{
				return;
			}

			HolidayClipboardData data = (HolidayClipboardData)drgevent.Data.GetData( HolidayClipboardData.GetClipboardType() );

			// With the Ctrl key pressed it is a copy, otherwise it has to be cut
			if( ( drgevent.KeyState & ( 8 ) ) == 8 )
			{
				data.MarkedAsCut = false;
			}
			else
			{
				data.MarkedAsCut = true;
			}

			this.InsertObject( data );

		}

		#endregion

		#region Menu handlers

		/// <summary>
		/// Add a new holiday.
		/// </summary>
		public void AddHoliday( object sender, EventArgs e )
		{
			HolidayForm dlg = new HolidayForm( this.district, null );
			dlg.ShowDialog( this.Parent );
			if( dlg.DialogResult == DialogResult.OK )
			{
				IOfficialHoliday holiday = dlg.ResultHoliday;
				ListViewItem item = new ListViewItem(new string[] {
					holiday.GetDate(this.currentYear).ToShortDateString(),
					holiday.Name,
					HolidayReader.GetRegisteredString("Holidays", this.FixName(holiday.GetType().Name)),
					holiday.ValidationInformation,
					} );
				item.Tag = holiday;
				if( holiday.IsValidFor( this.currentYear ) ) this.Items.Add( item );
				this.HasChanged = true;
			}
		}

		/// <summary>
		/// Edit a selected holiday.
		/// </summary>
		private void EditHoliday( object sender, EventArgs e )
		{
			// Assumes at least one selected item; the double click path checks for exactly one,
			// but the menu path relies on an item under the mouse.
			if( SelectedItems[ 0 ].Tag == null )
			{
				string message = string.Format( this.reader.GetRegisteredString( this, Resources.NoDistrictHoliday.ToString() ), SelectedItems[ 0 ].SubItems[ 1 ].Text );
				MessageBox.Show( this, message, Application.ProductName );
				return;
			}

			HolidayForm dlg = new HolidayForm( this.district, (IOfficialHoliday)SelectedItems[ 0 ].Tag );
			dlg.ShowDialog( this.Parent );
			if( dlg.DialogResult == DialogResult.OK )
			{
				IOfficialHoliday holiday = dlg.ResultHoliday;
				ListViewItem item = this.SelectedItems[ 0 ];
				item.Text = holiday.GetDate(this.currentYear).ToShortDateString();
				item.SubItems[ 1 ].Text = holiday.Name;
				item.SubItems[ 2 ].Text = HolidayReader.GetRegisteredString( "Holidays", this.FixName( holiday.GetType().Name ) );
				item.SubItems[ 3 ].Text = holiday.ValidationInformation;
				item.Tag = holiday;

				this.HasChanged = true;
			}
		}

		/// <summary>
		/// Remove a holiday.
		/// </summary>
		public void RemoveHoliday( object sender, EventArgs e )
		{
			if( SelectedItems.Count == 0 )
			{
				return;
			}

			// Each selected holiday is confirmed separately; declining one keeps it and moves on
			// to the next.
			foreach( ListViewItem item in SelectedItems )
			{
				string message;
				if( item.Tag == null )
				{
					message = string.Format( this.reader.GetRegisteredString( this, Resources.NoDistrictHoliday.ToString() ), item.SubItems[ 1 ].Text );
					MessageBox.Show( this, message, Application.ProductName );
				}
				else
				{
					message = string.Format( this.reader.GetRegisteredString( this, Resources.RemoveQuestion.ToString() ), item.SubItems[ 1 ].Text );
					if( MessageBox.Show( this, message, Application.ProductName, MessageBoxButtons.YesNo ) == DialogResult.Yes )
					{
						district.OfficialHolidays.Remove( (IOfficialHoliday)item.Tag );
						// Removing the item while iterating SelectedItems is safe here as long as
						// the collection is re-read per step; the model entry is removed first so
						// list and district stay in step.
						item.Remove();
						this.HasChanged = true;
					}
				}
			}
		}

		/// <summary>
		/// Cuts the selcted holidays.
		/// </summary>
		public void CutHoliday( object sender, EventArgs e )
		{
			this.CopyToClipboard( true );
		}

		/// <summary>
		/// Copy the selected holidays.
		/// </summary>
		public void CopyHoliday( object sender, EventArgs e )
		{
			this.CopyToClipboard( false );
		}

		/// <summary>
		/// Pastes the currently copied holidays.
		/// </summary>
		public void PasteHoliday( object sender, EventArgs e )
		{
			this.InsertClipboard();
		}

		#endregion

		#region Privates

		/// <summary>
		/// Strips a trailing "Stub" from the type name so that, for example, "FixedDateStub" and
		/// "FixedDate" look up the same localized calculation label.
		/// </summary>
		private string FixName(string name)
		{
			if (name.EndsWith("Stub"))
			{
				return name.Substring(0, name.Length - 4);
			}

			return name;
		}

		#endregion

		#region class : HolidayComparer

		/// <summary>
		/// Sorts by parsing the displayed short date back, so it depends on the current culture
		/// parsing what ToShortDateString produced.
		/// </summary>
		private class HolidayComparer : IComparer
		{
			public int Compare( object x, object y )
			{
				return DateTime.Parse( ( (ListViewItem)x ).Text ).CompareTo( DateTime.Parse( ( (ListViewItem)y ).Text ) );
			}
		}

		#endregion
	}
}
