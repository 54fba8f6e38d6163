/*
 * A fixed-size dialog that adds a working time model to a list supplied by the caller, taking its
 * start date from a date picker set to today on load. On Ok it searches the list for a model that
 * already starts on the picked date. If there is none, it appends a new model created with
 * TimeSpan.FromHours(8), re-sorts the list by start date and closes with DialogResult.OK.
 * Otherwise it shows a localized notice and stays open. The caller's list is changed in place.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PrilaVia.Utils;
using static TellaLin.Business.Factory;
using TellaLin.Dao;
using TellaLin.Dao.Users;
using TellaLin.Locale;
using TellaLin.Utils;

namespace TellaLin.CommonDialogs
{
	public class NewWorkModelDialog : LocalizedForm
	{
		private readonly ITellaLinConnection connection;
		private readonly List<IWorkModel> workmodels;

		private System.ComponentModel.IContainer components;
		private GroupBox groupBox1;
		private DateTimePicker dateValidSince;
		private Label lblValidSince;
		public Button cmdCancel;
		public Button cmdOk;

		private enum Resource
		{
			WorkModelAlreadyExists
		}

		public NewWorkModelDialog() : base( "TpCommonDialogs" )
		{
			InitializeComponent();
		}

		public NewWorkModelDialog( ITellaLinConnection connectionParam, List<IWorkModel> workmodelsParam ) : base( "TpCommonDialogs" )
		{
			connection = connectionParam;
			workmodels = workmodelsParam;
			InitializeComponent();
		}

		private void OnLoad( object sender, EventArgs e )
		{
			// The picker is left at its default when no data was passed, as with the parameterless
			// constructor.
			if ( DesignMode || connection == null || workmodels == null )
				return;

			dateValidSince.Value = TimeHelper.Today;
		}

		private void OnOk( object sender, EventArgs e )
		{
			IWorkModel newWorkModelAtDate = workmodels.Find( DoesNewWorkModelMatches );
			// Create new WorkModel:
			if ( newWorkModelAtDate == null )
			{
				workmodels.Add( WorkModelService.CreateWorkModel( NewValidSinceDate, TimeSpan.FromHours( 8 ) ) );
				// Appending puts an earlier date at the end, so the list is re-sorted by
				// ValidSince to restore date order.
				workmodels.Sort( delegate( IWorkModel x, IWorkModel y )
				{
					return x.ValidSince.CompareTo( y.ValidSince );
				} );
				DialogResult = DialogResult.OK;
				Close();
				return;
			}
			ApplicationHelper.ShowInformation( this, Reader, Resource.WorkModelAlreadyExists );
		}

		private bool DoesNewWorkModelMatches( IWorkModel model )
		{
			// Only the date part of the existing model's start is used, so any time of day it
			// holds is ignored.
			return model.ValidSince.Date == NewValidSinceDate;
		}

		private DateTime NewValidSinceDate
		{
			get { return dateValidSince.Value; }
		}

		private void cmdCancel_Click( object sender, EventArgs e )
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			groupBox1 = new GroupBox();
			dateValidSince = new DateTimePicker();
			lblValidSince = new Label();
			cmdCancel = new Button();
			cmdOk = new Button();
			groupBox1.SuspendLayout();
			SuspendLayout();
			//
			// groupBox1
			//
			groupBox1.Controls.Add( cmdOk );
			groupBox1.Controls.Add( cmdCancel );
			groupBox1.Controls.Add( dateValidSince );
			groupBox1.Controls.Add( lblValidSince );
			groupBox1.Location = new Point( 12, 11 );
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new Size( 335, 78 );
			groupBox1.TabIndex = 0;
			groupBox1.TabStop = false;
			//
			// dateValidSince
			//
			dateValidSince.Format = DateTimePickerFormat.Short;
			dateValidSince.Location = new Point( 231, 16 );
			dateValidSince.Name = "dateValidSince";
			dateValidSince.Size = new Size( 98, 20 );
			dateValidSince.TabIndex = 3;
			//
			// lblValidSince
			//
			lblValidSince.AutoSize = true;
			lblValidSince.Location = new Point( 6, 22 );
			lblValidSince.Name = "lblValidSince";
			lblValidSince.Size = new Size( 208, 13 );
			lblValidSince.TabIndex = 2;
			lblValidSince.Text = "The new working time model is valid since:";
			//
			// cmdCancel
			//
			cmdCancel.BackColor = SystemColors.Control;
			cmdCancel.Cursor = Cursors.Default;
			cmdCancel.DialogResult = DialogResult.Cancel;
			cmdCancel.ForeColor = SystemColors.ControlText;
			cmdCancel.Location = new Point( 248, 42 );
			cmdCancel.Name = "cmdCancel";
			cmdCancel.RightToLeft = RightToLeft.No;
			cmdCancel.Size = new Size( 81, 25 );
			cmdCancel.TabIndex = 35;
			cmdCancel.Text = "&Cancel";
			cmdCancel.UseVisualStyleBackColor = false;
			cmdCancel.Click += new EventHandler( cmdCancel_Click );
			//
			// cmdOk
			//
			cmdOk.BackColor = SystemColors.Control;
			cmdOk.Cursor = Cursors.Default;
			cmdOk.ForeColor = SystemColors.ControlText;
			cmdOk.Location = new Point( 161, 42 );
			cmdOk.Name = "cmdOk";
			cmdOk.RightToLeft = RightToLeft.No;
			cmdOk.Size = new Size( 81, 25 );
			cmdOk.TabIndex = 36;
			cmdOk.Text = "&Ok";
			cmdOk.UseVisualStyleBackColor = false;
			cmdOk.Click += new EventHandler( OnOk );
			//
			// NewWorkModelDialog
			//
			AcceptButton = cmdOk;
			CancelButton = cmdCancel;
			ClientSize = new Size( 357, 101 );
			Controls.Add( groupBox1 );
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "NewWorkModelDialog";
			Text = "New Working time model";
			Load += new EventHandler( OnLoad );
			groupBox1.ResumeLayout( false );
			groupBox1.PerformLayout();
			ResumeLayout( false );
		}
	}
}
