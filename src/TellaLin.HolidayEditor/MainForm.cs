/*
 * The holiday editor's main window. It shows a country tree on the left and, on the right, the
 * holidays of the selected district for the year picked in the toolbar. Initialize takes a
 * connection, asks the licensing service for the license state, checks the publicHolidays@manage
 * role, and loads definitions from the database, or the XML defaults when the database has none.
 * The menu and toolbar handlers save to the database, open, save, import and export XML files and
 * set the defaults, and most of them show exceptions instead of letting them through. The
 * HasChanged flags of the tree and the list decide whether closing asks to save.
 * SetMenuItemEnabled recomputes the enabled states after each action.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using TellaLin.Utils;
using TellaLin.CommonDialogs;
using TellaLin.CommonDialogs.Core;
using TellaLin.Interfaces.Exceptions;
using PrilaVia.IO;
using TellaLin.Interfaces;
using System.Collections.Generic;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Interfaces.HolidayService;
using TellaLin.ClientInterfaces.HolidayService;
using TellaLin.Module.Infrastructure.LicensingService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using PrilaVia.Model.PublicHolidays;
using TellaLin.Dao;
using TellaLin.Core.Wcf.Client;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Core.Wcf.Client.LicensingService;
using System.ServiceModel;
using TellaLin.Enums.Users;
using TellaLin.Business.Client;
using System.Threading;
using TellaLin.Interfaces.Core;
using TellaLin.Business;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.Wpf.Common.UI.Configuration;

namespace TellaLin.HolidayEditor
{
	public class MainForm : TellaLinForm
	{
		/// <summary>
		/// Assigned only outside design mode, so it stays null when the designer builds the form.
		/// </summary>
		readonly Func<LicensingServiceDelegate> licensingService;
		private System.Windows.Forms.ImageList treeViewImages;
		private System.Windows.Forms.SaveFileDialog saveDialog;

		private System.Windows.Forms.StatusBar statusBar;

		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ImageList toolBarImages;
		private System.Windows.Forms.OpenFileDialog openDialog;

		/// <summary>
		/// Holds the start-argument definitions. InitializeParameters adds /principal to it, and
		/// ParseParameters runs it against the arguments.
		/// </summary>
		CommandLine commandLine = new CommandLine();

		System.Windows.Forms.Splitter splitter1;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		#region MenÜ
		private System.Windows.Forms.MenuStrip mainMenu;
		private System.Windows.Forms.ToolStripMenuItem menuFile;
		private System.Windows.Forms.ToolStripSeparator menuItem2;
		private System.Windows.Forms.ToolStripMenuItem fileOpen;
		private System.Windows.Forms.ToolStripMenuItem fileSave;
		private System.Windows.Forms.ToolStripSeparator menuItem5;
		private System.Windows.Forms.ToolStripMenuItem fileExit;
		private System.Windows.Forms.ToolStripSeparator menuItem3;

		private System.Windows.Forms.ToolStripMenuItem menuEdit;
		private System.Windows.Forms.ToolStripMenuItem editAddNewCountry;
		private System.Windows.Forms.ToolStripMenuItem editAddNewHoliday;
		private System.Windows.Forms.ToolStripSeparator menuItem9;
		private System.Windows.Forms.ToolStripMenuItem editCut;
		private System.Windows.Forms.ToolStripMenuItem editCopy;
		private System.Windows.Forms.ToolStripMenuItem editPaste;
		private System.Windows.Forms.ToolStripMenuItem editDelete;
		private System.Windows.Forms.ToolStripSeparator menuItem7;
		private System.Windows.Forms.ToolStripMenuItem dbSave;
		private System.Windows.Forms.ToolStripMenuItem fileSetAsStandard;
		private System.Windows.Forms.ToolStripMenuItem editSelectAll;
		private System.Windows.Forms.ToolStripMenuItem menuHelp;
		private System.Windows.Forms.ToolStripMenuItem helpInfo;
		#endregion

		/// <summary>
		/// The holiday list and the country tree are the two panes. Their HasChanged flags decide
		/// whether closing offers to save.
		/// </summary>
		private HolidayView holidayView;
		private CountryTree countryTree;
		private System.Windows.Forms.ToolStripContainer toolStripContainer;
		private System.Windows.Forms.ToolStrip toolStrip;
		/// <summary>
		/// The year whose holidays the list shows. It starts at today's year, and after that only
		/// the year box's change handler sets it.
		/// </summary>
		private int currentYear = TimeHelper.Today.Year;
		private System.Windows.Forms.ToolStripButton fileSaveToolStrip;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton editCutToolStrip;
		private System.Windows.Forms.ToolStripButton editCopyToolStrip;
		private System.Windows.Forms.ToolStripButton editPasteToolStrip;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton editAddNewHolidayToolStrip;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripComboBox cboYear;
		private System.Windows.Forms.ToolStripMenuItem fileImport;
		private System.Windows.Forms.ToolStripMenuItem fileExport;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripButton btnNextYear;
		private System.Windows.Forms.ToolStripButton btnPreviousYear;

		private LicensingServiceDelegate LicensingService => licensingService();

		/// <summary>
		/// Builds the designer layout first, then registers the command-line argument and the
		/// licensing lookup. No data is loaded here; that happens only through Initialize.
		/// </summary>
		public MainForm()
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();

			// In the designer, command-line arguments and container lookups are skipped.
			if (DesignMode)
			{
				return;
			}

			// Registered before any ParseParameters call, so /principal is known when the
			// arguments are parsed.
			InitializeParameters();
			// Resolved through the container on every access to LicensingService rather than held
			// as a single instance.
			licensingService = () => IoC.Kernel.Get<LicensingServiceDelegate>();
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#region Windows Form Designer-generierter Code

		/// <summary>
		/// Each name is a key for a localized string looked up through Reader.GetRegisteredString.
		/// </summary>
		enum Resources
		{
			SetAsStandard,
			/// <summary>
			/// The question AskForSaving shows before closing, with Yes, No and Cancel.
			/// </summary>
			SaveBeforeOpen,
			SuccessfullyOpened,
			SuccessfullySaved,
			SuccessfullySetAsStandard,
			/// <summary>
			/// Also shown after opening a whole XML file, not only after an import.
			/// </summary>
			SuccessfullyImported,
			SuccessfullyExported,
			SaveDialog,
			OpenDialog,
			HolidayXML,
		}

		/// <summary>
		/// Runs InitializeContext. Any exception, including the missing-rights one, is shown and
		/// closes the form. The status bar is cleared only when loading succeeds.
		/// </summary>
		private void InitialLoad(ITellaLinConnection currentConnection)
		{
			try
			{
				InitializeContext(currentConnection);
				statusBar.Text = string.Empty;
			}
			catch (Exception ex)
			{
				ApplicationHelper.ShowException(this, null, ex);
				Close();
			}
			finally
			{
				// Runs even after a failed load and Close(), so the label and menu state always
				// match whatever rights and data are left.
				SetApplicationLabel();
				SetMenuItemEnabled();
			}

		}

		private void InitializeContext(ITellaLinConnection currentConnection)
		{
			// Caches are cleared before Connection is replaced, so nothing cached under the
			// previous connection is served for the new one.
			PrilaVia.Utils.Cache.ClearAllCaches();

			// Set before the licensing call and the load, so LoadFromDatabase and SetStatusText
			// already use the new connection.
			Connection = currentConnection;

			var authentication = new TpAuthentication(TpClientServiceLocator.Authentication);
			// The licensing call is made with an empty identity on this authentication object.
			authentication.Identity = string.Empty;

			string errorMessage = string.Empty;
			TpFault fault = null;

			LicensingState licenseState = LicensingState.UnknownException;
			// Stays false unless SecuredWebCall reports success, so a call that never ran counts
			// as failed for EvaluateFault.
			bool success = false;

			// Asks the licensing service for the license state of this client's application keys.
			// The call runs through SecuredWebCall, so communication errors come back as success =
			// false plus errorMessage and are not thrown.
			LicensingService(s => 
			{
				success = StaticServiceCallHelper.SecuredWebCall(s as ICommunicationObject, out errorMessage, () =>
				{
					int maximumEmployees;
					string companyName;
					licenseState = s.GetLicensingState(out fault, authentication, ClientFactory.ClientApplicationKeys, out maximumEmployees, out companyName);
				});
			}, default(ClientSetting), false);

			// A fault or a failed call does not stop start-up. The error is shown, the principal
			// is downgraded with UserRights.All, and the role check below then decides what
			// happens next.
			if (!StaticServiceCallHelper.EvaluateFault(fault, success, ref errorMessage))
			{
				// errorMessage is passed by ref to EvaluateFault, so the exception shown here
				// carries whatever text that call left in it.
				ApplicationHelper.ShowException(this, null, new FaultException(errorMessage));
				ApplicationHelper.DowngradePrincipal(UserRights.All);
			}

			// Only principals holding publicHolidays@manage get their data loaded. Anyone else
			// hits the exception, which InitialLoad catches, reports and answers by closing the
			// form.
			if (System.Threading.Thread.CurrentPrincipal.IsInRole("publicHolidays@manage"))
			{
				LoadFromDatabase();
			}
			else
			{
				throw new NoSufficientRightsException(NoSufficientRightsException.WhatDoDo.Reenter, UserRights.PublicHolidayRead);
			}
		}

		/// <summary>
		/// Null until Initialize or closing the database sets it. It is passed to the tree, to the
		/// holiday service and to the status text.
		/// </summary>
		public ITellaLinConnection Connection { get; set; }

		/// <summary>
		/// Always returns true. Failures are reported inside InitialLoad and close the form instead
		/// of reaching the caller.
		/// </summary>
		public bool Initialize(ITellaLinConnection currentConnection)
		{
			InitialLoad(currentConnection);
			return true;
		}

		/// <summary>
		/// A /principal argument is handled by SetPrincipal during this call.
		/// </summary>
		public void ParseParameters(string[] args)
		{
			commandLine.ParseParameters(args);
		}

		private void InitializeParameters()
		{
			// Registers /principal so that ParseParameters calls SetPrincipal with the value
			// given.
			commandLine.AddArgument("principal", new ArgumentDelegate(SetPrincipal), "/principal\tDefines the principal in order to start Tellalin.");
		}

		private void SetPrincipal(string principal)
		{
			// With TpClientServiceLocator's transient binding and no principal logon set yet, this
			// resolves to the one shared authentication, so the changes below carry into later
			// resolves. Once a principal logon is set, each resolve builds a new instance.
			var authentication = IoC.Kernel.Get<TpAuthentication>();
			var registry = IoC.Kernel.Get<IClientRegistry>();
			// If either service is not registered, the argument is ignored.
			if (authentication == null || registry == null)
			{
				return;
			}
			// Sets the user name from the command line, clears the stored hashed password and
			// turns off remembering the user.
			authentication.TpUser = principal;
			authentication.TpHashedPwd = string.Empty;
			registry.RememberUser = false;
		}

		private void countryTree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if (e.Node.Tag != null)
			{
				// Nodes carrying a Tag are districts whose parent node carries the country.
				// Untagged nodes, such as the empty root, clear the holiday list instead.
				holidayView.SetHolidayList((IDistrict)e.Node.Tag, (ICountry)(e.Node.Parent.Tag), currentYear);
			}
			else
			{
				holidayView.SetHolidayList(null, null, currentYear);
			}
			// Adding holidays, pasting and select-all depend on whether a district is selected, so
			// the states are recomputed here.
			this.SetMenuItemEnabled();
		}

		/// <summary>
		/// Keyboard navigation in the list changes the selection, so the menu and toolbar states
		/// are refreshed here as well.
		/// </summary>
		private void holidayView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			try
			{
				this.SetMenuItemEnabled();
			}
			catch (Exception ex)
			{
				ApplicationHelper.ShowException(this, null, ex);
			}
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// The base call runs first, so any Closing event subscribers see the event before the
			// save prompt.
			base.OnClosing(e);
			if (IsConnected)
			{
				// The prompt appears only when the tree or the list reports unsaved changes and a
				// database connection exists.
				if (holidayView.HasChanged || countryTree.HasChanged)
					e.Cancel = (AskForSaving() == DialogResult.Cancel);
			}
		}

		/// <summary>
		/// Returns the user's choice. Yes becomes Cancel when the save still leaves changes
		/// pending, and returning Cancel makes OnClosing cancel the close.
		/// </summary>
		private DialogResult AskForSaving()
		{
			// Without the manage right, nothing can be saved, so the answer is No and closing goes
			// ahead without a prompt.
			if (!System.Threading.Thread.CurrentPrincipal.IsInRole("publicHolidays@manage"))
				return DialogResult.No;

			DialogResult result;
			result = MessageBox.Show(this, this.Reader.GetRegisteredString(
				this, Resources.SaveBeforeOpen),
				Application.ProductName,
				MessageBoxButtons.YesNoCancel,
				MessageBoxIcon.Question);
			// On Yes the database save runs here. Save errors are shown inside privateSaveDb and
			// turn the returned result into Cancel, so the unsaved changes are kept.
			if (result == DialogResult.Yes) privateSaveDb(this, EventArgs.Empty);
			if (result == DialogResult.Yes && (holidayView.HasChanged || countryTree.HasChanged)) result = DialogResult.Cancel;
			return result;
		}

		/// <summary>
		/// Sets the enabled state of the items that depend on data from the connection, the manage
		/// and export roles, and the tree and list selection. Open, import and exit are never
		/// changed here, so they keep the designer's enabled state.
		/// </summary>
		private void SetMenuItemEnabled()
		{
			var isDatabaseConnected = IsConnected;
			var hasPublicHolidayWriteRight = System.Threading.Thread.CurrentPrincipal.IsInRole("publicHolidays@manage");
			var hasPublicHolidayExportRight = System.Threading.Thread.CurrentPrincipal.IsInRole("publicHolidays@export");

			// The toolbar save button further down follows the same rule as this menu item.
			dbSave.Enabled = isDatabaseConnected && hasPublicHolidayWriteRight;
			// Saving and exporting XML depend only on the tree having data, not on a database
			// connection or any right.
			fileExport.Enabled = fileSave.Enabled = countryTree.HasData;
			fileSaveToolStrip.Enabled =  isDatabaseConnected && hasPublicHolidayWriteRight;
			// Setting the defaults is tied to the export right, not to the manage right.
			fileSetAsStandard.Enabled = isDatabaseConnected && hasPublicHolidayExportRight;

			// Every editing action that changes data also needs the manage right. Copy and
			// select-all do not.
			editAddNewCountry.Enabled = countryTree.CanAddNew() && hasPublicHolidayWriteRight;
			// Only a node with a Tag counts as a district. Adding holidays, pasting and select-all
			// need one to be selected.
			bool isDistrict = countryTree.SelectedNode != null && countryTree.SelectedNode.Tag != null;
			editAddNewHoliday.Enabled = editAddNewHolidayToolStrip.Enabled =  isDistrict && hasPublicHolidayWriteRight;
			editSelectAll.Enabled = isDistrict;
			// Copy needs only a selection in the list, so it stays available without the manage
			// right.
			editCopy.Enabled = editCopyToolStrip.Enabled = holidayView.SelectedItems.Count > 0;
			editCut.Enabled = editCutToolStrip.Enabled = holidayView.SelectedItems.Count > 0 && hasPublicHolidayWriteRight;
			editDelete.Enabled = holidayView.SelectedItems.Count > 0 && hasPublicHolidayWriteRight;
			editPaste.Enabled = editPasteToolStrip.Enabled =  (isDistrict && holidayView.CanPaste) && hasPublicHolidayWriteRight;
		}

		private void LoadFromDatabase()
		{
			// The database is read through Factory.HolidayService. The client service only
			// supplies the XML defaults under the startup path.
			var holidayService = Factory.HolidayService;
			var clientService = ClientHolidayService;
			List<ICountry> countries = holidayService.GetHolidayDefinitionsFromDb(Connection);
			// An empty database result is taken to mean that nothing has been stored yet, so the
			// default definitions are shown instead. They are written to the database only on an
			// explicit save.
			if (countries.Count == 0)
			{
				countries = clientService.GetDefaultHolidayDefinitions();
			}
			countryTree.SetCountries(Connection, countries);
			holidayView.SetHolidayList(null, null, currentYear);
			// Both change flags are reset after loading. Without this, filling the tree and list
			// would count as an edit, and closing would ask to save untouched data.
			countryTree.HasChanged = holidayView.HasChanged = false;
			// Reported as opened even when the defaults were shown instead of database data.
			SetStatusText(this.Reader.GetRegisteredString(this, Resources.SuccessfullyOpened));
		}

		private void SetStatusText(string text)
		{
			string server = "-";
			if (Connection != null) server = Connection.DisplayName;
			// The localized status texts use {0} for the current short time and {1} for the server
			// name, for example "Saved at 14:05 on {1}" shows the connection's DisplayName, or "-"
			// when there is no connection.
			text = string.Format(text, TimeHelper.Now().ToShortTimeString(), server);
			statusBar.Text = text;
		}

		/// <summary>
		/// Writes the whole tree to the database and returns silently without a connection. On an
		/// error the exception is shown and both change flags stay set, which AskForSaving reads as
		/// a failed save.
		/// </summary>
		private void privateSaveDb(object sender, EventArgs e)
		{
			if (!IsConnected)
				return;

			try
			{
				Factory.HolidayService.SetHolidayDefinitionsToDb(Connection, countryTree.GetCountries());
				SetStatusText(this.Reader.GetRegisteredString(this, Resources.SuccessfullySaved));
				// Both change flags are cleared only after the database write returns without an
				// exception.
				holidayView.HasChanged = false;
				countryTree.HasChanged = false;
			}
			catch (Exception ex)
			{
				ApplicationHelper.ShowException(this, null, ex);
			}
		}

		/// <summary>
		/// Only Yes writes; No and Cancel leave the default file unchanged.
		/// SetDefaultHolidayDefinitions normalizes the countries it is given in place, so holidays
		/// shared between nodes in those objects may be replaced by copies.
		/// </summary>
		private void privateSetAsStandard(object sender, EventArgs e)
		{
			if (MessageBox.Show(this, this.Reader.GetRegisteredString(this,
				Resources.SetAsStandard),
				Application.ProductName,
				MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				try
				{
					List<PrilaVia.Model.PublicHolidays.ICountry> countries = countryTree.GetCountries();
					ClientHolidayService.SetDefaultHolidayDefinitions(countries);
					SetStatusText(this.Reader.GetRegisteredString(this, Resources.SuccessfullySetAsStandard));
				}
				catch (Exception ex)
				{
					ApplicationHelper.ShowException(this, null, ex);
				}
			}
		}

		private void privateOpenXML(object sender, EventArgs e)
		{
			// The title and filter are localized on every call and replace the designer's fixed
			// filter text.
			openDialog.Title = this.Reader.GetRegisteredString(this, Resources.OpenDialog);
			openDialog.Filter = this.Reader.GetRegisteredString(this, Resources.HolidayXML);
			
			if (openDialog.ShowDialog(this) == DialogResult.OK)
			{
				try
				{
					List<ICountry> countries = ClientHolidayService.GetHolidayDefinitionsFromXml(openDialog.FileName);
					// Opening an XML file replaces the whole tree. Import, by contrast, merges
					// only the countries the user picks.
					countryTree.SetCountries(Connection, countries);
					// The list is cleared because the previously selected district may no longer
					// exist in the new tree.
					holidayView.SetHolidayList(null, null, currentYear);
					SetStatusText(this.Reader.GetRegisteredString(this, Resources.SuccessfullyImported));
					SetMenuItemEnabled();
				}
				catch (Exception ex)
				{
					ApplicationHelper.ShowException(this, null, ex);
				}
			}
		}

		/// <summary>
		/// Writes the whole tree to a file the user picks. The change flags are not touched, so a
		/// later close still offers the database save.
		/// </summary>
		private void privateSaveXML(object sender, EventArgs e)
		{
			saveDialog.Title = this.Reader.GetRegisteredString(this, Resources.SaveDialog);
			saveDialog.Filter = this.Reader.GetRegisteredString(this, Resources.HolidayXML);

			if (saveDialog.ShowDialog(this) == DialogResult.OK)
			{
				try
				{
					List<ICountry> countries = countryTree.GetCountries();
					ClientHolidayService.SetHolidayDefinitionsToXml(saveDialog.FileName, countries);
					SetStatusText(this.Reader.GetRegisteredString(this, Resources.SuccessfullyExported));
				}
				catch (Exception ex)
				{
					ApplicationHelper.ShowException(this, null, ex);
				}
			}
		}

		/// <summary>
		/// Copy, cut, delete and paste all hand the work to the holiday list and then recompute the
		/// states, because the selection or the clipboard content may have changed.
		/// </summary>
		private void privateCopy(object sender, EventArgs e)
		{
			try
			{
				holidayView.CopyHoliday(sender, e);
				SetMenuItemEnabled();
			}
			catch (Exception ex)
			{
				ApplicationHelper.ShowException(this, null, ex);
			}
		}

		private void privateCut(object sender, EventArgs e)
		{
			try
			{
				holidayView.CutHoliday(sender, e);
				SetMenuItemEnabled();
			}
			catch (Exception ex)
			{
				ApplicationHelper.ShowException(this, null, ex);
			}
		}

		private void privateDelete(object sender, EventArgs e)
		{
			try
			{
				holidayView.RemoveHoliday(sender, e);
				SetMenuItemEnabled();
			}
			catch (Exception ex)
			{
				ApplicationHelper.ShowException(this, null, ex);
			}
		}

		/// <summary>
		/// Bound to both the Paste menu item and the Paste toolbar button.
		/// </summary>
		private void privateInsert(object sender, EventArgs e)
		{
			try
			{
				holidayView.PasteHoliday(sender, e);
				SetMenuItemEnabled();
			}
			catch (Exception ex)
			{
				ApplicationHelper.ShowException(this, null, ex);
			}
		}

		/// <summary>
		/// Selecting each item can raise the list's selection events one by one. The call after the
		/// loop settles the states once all items are selected.
		/// </summary>
		private void privateSelectAll(object sender, EventArgs e)
		{
			try
			{
				foreach (ListViewItem i in holidayView.Items)
				{
					i.Selected = true;
				}
				SetMenuItemEnabled();
			}
			catch (Exception ex)
			{
				ApplicationHelper.ShowException(this, null, ex);
			}
		}

		/// <summary>
		/// Bound to the new-country menu item. The node is added by the tree's AddDistrict.
		/// </summary>
		private void privateNewCountry(object sender, EventArgs e)
		{
			try
			{
				countryTree.AddDistrict(sender, e);
			}
			catch (Exception ex)
			{
				ApplicationHelper.ShowException(this, null, ex);
			}
		}

		/// <summary>
		/// Shared by the menu item and the toolbar button for a new holiday. The list's AddHoliday
		/// does the work.
		/// </summary>
		private void privateNewHoliday(object sender, EventArgs e)
		{
			try
			{
				holidayView.AddHoliday(sender, e);
			}
			catch (Exception ex)
			{
				ApplicationHelper.ShowException(this, null, ex);
			}
		}

		/// <summary>
		/// Close goes through OnClosing, so unsaved changes still get the save prompt.
		/// </summary>
		private void privateClose(object sender, EventArgs e)
		{
			try
			{
				Close();
			}
			catch (Exception ex)
			{
				ApplicationHelper.ShowException(this, null, ex);
			}
		}

		/// <summary>
		/// The using block disposes the info dialog once it closes.
		/// </summary>
		private void menuInfo_Click(object sender, EventArgs e)
		{
			try
			{
				using (InfoDialog frm = new InfoDialog())
				{
					frm.ShowDialog(this);
				}
			}
			catch (Exception ex)
			{
				ApplicationHelper.ShowException(this, null, ex);
			}
		}

		private void cboYear_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The items are boxed ints added in OnLoad, so this unboxing cast relies on that item
			// type.
			currentYear = (int)cboYear.SelectedItem;
			RefreshContent();
		}

		private void RefreshContent()
		{
			// Without a selected node there is nothing to show for the new year.
			if (countryTree.SelectedNode == null || countryTree.SelectedNode.Tag == null)
				return;

			var selecteditem = (IDistrict)countryTree.SelectedNode.Tag;
			// The district's parent node carries its country, in the same way as in
			// countryTree_AfterSelect.
			holidayView.SetHolidayList(selecteditem, (ICountry)countryTree.SelectedNode.Parent.Tag, currentYear);
			this.SetMenuItemEnabled();
		}

		private void holidayView_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				SetMenuItemEnabled();
			}
			catch (Exception ex)
			{
				ApplicationHelper.ShowException(this, null, ex);
			}
		}

		/// <summary>
		/// The chosen file's countries are offered in a list dialog. Only OK merges them; Cancel
		/// leaves the tree untouched.
		/// </summary>
		private void privateImport(object sender, EventArgs e)
		{
			openDialog.Title = this.Reader.GetRegisteredString(this, Resources.OpenDialog);
			openDialog.Filter = this.Reader.GetRegisteredString(this, Resources.HolidayXML);
			
			if (openDialog.ShowDialog(this) == DialogResult.OK)
			{
				try
				{
					using (CountryListDialog frm = new CountryListDialog(ClientHolidayService.GetHolidayDefinitionsFromXml(openDialog.FileName)))
					{
						if (frm.ShowDialog(this) == DialogResult.OK)
						{
							// Merge adds the chosen countries into the existing tree rather than
							// replacing it.
							countryTree.Merge(frm.SelectedCountries);
							holidayView.SetHolidayList(null, null, currentYear);
							SetStatusText(this.Reader.GetRegisteredString(this, Resources.SuccessfullyImported));
							SetMenuItemEnabled();
						}
					}
				}
				catch (Exception ex)
				{
					ApplicationHelper.ShowException(this, null, ex);
				}
			}
		}

		/// <summary>
		/// The user picks countries first and then the target file. Only the final write is inside
		/// the try block, so exceptions from the dialogs are not caught here.
		/// </summary>
		private void privateExport(object sender, EventArgs e)
		{
			using (CountryListDialog frm = new CountryListDialog(countryTree.GetCountries()))
			{
				if (frm.ShowDialog(this) == DialogResult.OK)
				{
					saveDialog.Title = this.Reader.GetRegisteredString(this, Resources.SaveDialog);
					saveDialog.Filter = this.Reader.GetRegisteredString(this, Resources.HolidayXML);

					if (saveDialog.ShowDialog(this) == DialogResult.OK)
					{
						try
						{
							// Only the countries ticked in the dialog are written, not the whole
							// tree.
							List<ICountry> countries = frm.SelectedCountries;
							ClientHolidayService.SetHolidayDefinitionsToXml(saveDialog.FileName, countries);
							SetStatusText(this.Reader.GetRegisteredString(this, Resources.SuccessfullyExported));
						}
						catch (Exception ex)
						{
							ApplicationHelper.ShowException(this, null, ex);
						}
					}
				}
			}
		}

		private void privateCloseDb(object sender, EventArgs e)
		{
			// Gives the user the chance to save through the normal closing prompt before the
			// connection and the data are replaced by an empty set.
			System.ComponentModel.CancelEventArgs ce = new System.ComponentModel.CancelEventArgs(true);
			OnClosing(ce);
			Connection = Factory.DatabaseProvider.CreateConnection();
			// An empty list clears the tree. The list view is reset too, because its holidays
			// belonged to the old data.
			countryTree.SetCountries(Connection, new List<ICountry>());
			holidayView.SetHolidayList(null, null, currentYear);
			SetMenuItemEnabled();
		}

		private void OnNextYear(object sender, EventArgs e)
		{
			// Moves the selection one year forward. The combo box change handler then does the
			// actual refresh.
			cboYear.SelectedItem = (currentYear + 1);
		}

		/// <summary>
		/// Mirrors OnNextYear one year back. The refresh again comes from the year box's change
		/// handler.
		/// </summary>
		private void OnLastYear(object sender, EventArgs e)
		{
			cboYear.SelectedItem = (currentYear - 1);
		}

		/// <summary>
		/// Wired to the form's Load event in InitializeComponent, so the year box is filled before
		/// the form is first shown.
		/// </summary>
		private void OnLoad(object sender, EventArgs e)
		{
			SetApplicationLabel();

			cboYear.Items.Clear();
			// Fills the year box with 21 years around today. For example, in 2024 it holds 2014
			// through 2034.
			for (var i = (TimeHelper.Today.Year - 10); i <= (TimeHelper.Today.Year + 10); i++)
			{
				cboYear.Items.Add(i);
			}
			// Selecting the year here raises SelectedIndexChanged, which sets currentYear and
			// refreshes the list.
			cboYear.SelectedItem = currentYear;
		}
		
		/// <summary>
		/// Designer-built layout. The tree docks left and the list fills the rest of the content
		/// panel. Each toolbar button shares its click handler with the matching menu item.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            System.Windows.Forms.TreeNode treeNode25 = new System.Windows.Forms.TreeNode("", 0, 1);
            this.treeViewImages = new System.Windows.Forms.ImageList(this.components);
            this.saveDialog = new System.Windows.Forms.SaveFileDialog();
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.toolBarImages = new System.Windows.Forms.ImageList(this.components);
            this.openDialog = new System.Windows.Forms.OpenFileDialog();
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.menuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.dbSave = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.fileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.fileSave = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.fileImport = new System.Windows.Forms.ToolStripMenuItem();
            this.fileExport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.fileSetAsStandard = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.fileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.editAddNewCountry = new System.Windows.Forms.ToolStripMenuItem();
            this.editAddNewHoliday = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.editCut = new System.Windows.Forms.ToolStripMenuItem();
            this.editCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.editPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.editDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.editSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.menuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.helpInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.holidayView = new TellaLin.HolidayEditor.HolidayView();
            this.countryTree = new TellaLin.HolidayEditor.CountryTree();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.fileSaveToolStrip = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.editCutToolStrip = new System.Windows.Forms.ToolStripButton();
            this.editCopyToolStrip = new System.Windows.Forms.ToolStripButton();
            this.editPasteToolStrip = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.editAddNewHolidayToolStrip = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.cboYear = new System.Windows.Forms.ToolStripComboBox();
            this.btnNextYear = new System.Windows.Forms.ToolStripButton();
            this.btnPreviousYear = new System.Windows.Forms.ToolStripButton();
            this.panel1.SuspendLayout();
            this.mainMenu.SuspendLayout();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeViewImages
            // 
            this.treeViewImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("treeViewImages.ImageStream")));
            this.treeViewImages.TransparentColor = System.Drawing.Color.Transparent;
            this.treeViewImages.Images.SetKeyName(0, "");
            this.treeViewImages.Images.SetKeyName(1, "");
            // 
            // saveDialog
            // 
            this.saveDialog.DefaultExt = "xml";
            this.saveDialog.Filter = "TellaLin Holiday File|*xml";
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 400);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(672, 22);
            this.statusBar.TabIndex = 2;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.splitter1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 24);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(3, 48, 3, 3);
            this.panel1.Size = new System.Drawing.Size(672, 376);
            this.panel1.TabIndex = 3;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(3, 48);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 325);
            this.splitter1.TabIndex = 6;
            this.splitter1.TabStop = false;
            // 
            // toolBarImages
            // 
            this.toolBarImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("toolBarImages.ImageStream")));
            this.toolBarImages.TransparentColor = System.Drawing.Color.Transparent;
            this.toolBarImages.Images.SetKeyName(0, "openHS.png");
            // 
            // openDialog
            // 
            this.openDialog.DefaultExt = "xml";
            this.openDialog.Filter = "TellaLin Holiday File|*xml";
            // 
            // mainMenu
            // 
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFile,
            this.menuEdit,
            this.menuHelp});
            this.mainMenu.Location = new System.Drawing.Point(0, 0);
            this.mainMenu.Name = "mainMenu";
            this.mainMenu.Size = new System.Drawing.Size(672, 24);
            this.mainMenu.TabIndex = 5;
            // 
            // menuFile
            // 
            this.menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dbSave,
            this.menuItem2,
            this.fileOpen,
            this.fileSave,
            this.menuItem5,
            this.fileImport,
            this.fileExport,
            this.toolStripSeparator4,
            this.fileSetAsStandard,
            this.menuItem3,
            this.fileExit});
            this.menuFile.Name = "menuFile";
            this.menuFile.Size = new System.Drawing.Size(46, 20);
            this.menuFile.Text = "&Datei";
            // 
            // dbSave
            // 
            this.dbSave.Image = global::TellaLin.HolidayEditor.Properties.Resources.saveHS;
            this.dbSave.Name = "dbSave";
            this.dbSave.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.dbSave.Size = new System.Drawing.Size(301, 22);
            this.dbSave.Text = "TellaLin Datenbank &speichern ...";
            this.dbSave.Click += new System.EventHandler(this.privateSaveDb);
            // 
            // menuItem2
            // 
            this.menuItem2.Name = "menuItem2";
            this.menuItem2.Size = new System.Drawing.Size(298, 6);
            // 
            // fileOpen
            // 
            this.fileOpen.Image = global::TellaLin.HolidayEditor.Properties.Resources.ImportXMLHS;
            this.fileOpen.Name = "fileOpen";
            this.fileOpen.Size = new System.Drawing.Size(301, 22);
            this.fileOpen.Text = "XML Datei öffnen ...";
            this.fileOpen.Click += new System.EventHandler(this.privateOpenXML);
            // 
            // fileSave
            // 
            this.fileSave.Name = "fileSave";
            this.fileSave.Size = new System.Drawing.Size(301, 22);
            this.fileSave.Text = "XML Datei speichern ...";
            this.fileSave.Click += new System.EventHandler(this.privateSaveXML);
            // 
            // menuItem5
            // 
            this.menuItem5.Name = "menuItem5";
            this.menuItem5.Size = new System.Drawing.Size(298, 6);
            // 
            // fileImport
            // 
            this.fileImport.Image = global::TellaLin.HolidayEditor.Properties.Resources.ImportXMLHS;
            this.fileImport.Name = "fileImport";
            this.fileImport.Size = new System.Drawing.Size(301, 22);
            this.fileImport.Text = "Import aus XML Datei ...";
            this.fileImport.Click += new System.EventHandler(this.privateImport);
            // 
            // fileExport
            // 
            this.fileExport.Name = "fileExport";
            this.fileExport.Size = new System.Drawing.Size(301, 22);
            this.fileExport.Text = "Export in XML Datei ...";
            this.fileExport.Click += new System.EventHandler(this.privateExport);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(298, 6);
            // 
            // fileSetAsStandard
            // 
            this.fileSetAsStandard.Name = "fileSetAsStandard";
            this.fileSetAsStandard.Size = new System.Drawing.Size(301, 22);
            this.fileSetAsStandard.Text = "Als Standard definieren ...";
            this.fileSetAsStandard.Click += new System.EventHandler(this.privateSetAsStandard);
            // 
            // menuItem3
            // 
            this.menuItem3.Name = "menuItem3";
            this.menuItem3.Size = new System.Drawing.Size(298, 6);
            // 
            // fileExit
            // 
            this.fileExit.Name = "fileExit";
            this.fileExit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F4 | System.Windows.Forms.Keys.Alt)));
            this.fileExit.Size = new System.Drawing.Size(301, 22);
            this.fileExit.Text = "&Beenden";
            this.fileExit.Click += new System.EventHandler(this.privateClose);
            // 
            // menuEdit
            // 
            this.menuEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editAddNewCountry,
            this.editAddNewHoliday,
            this.menuItem9,
            this.editCut,
            this.editCopy,
            this.editPaste,
            this.editDelete,
            this.menuItem7,
            this.editSelectAll});
            this.menuEdit.Name = "menuEdit";
            this.menuEdit.Size = new System.Drawing.Size(75, 20);
            this.menuEdit.Text = "&Bearbeiten";
            // 
            // editAddNewCountry
            // 
            this.editAddNewCountry.Name = "editAddNewCountry";
            this.editAddNewCountry.Size = new System.Drawing.Size(211, 22);
            this.editAddNewCountry.Text = "&Neues Land hinzufügen ...";
            this.editAddNewCountry.Click += new System.EventHandler(this.privateNewCountry);
            // 
            // editAddNewHoliday
            // 
            this.editAddNewHoliday.Image = global::TellaLin.HolidayEditor.Properties.Resources.Calendar_scheduleHS;
            this.editAddNewHoliday.Name = "editAddNewHoliday";
            this.editAddNewHoliday.Size = new System.Drawing.Size(211, 22);
            this.editAddNewHoliday.Text = "Neuen &Feiertag anlegen ...";
            this.editAddNewHoliday.Click += new System.EventHandler(this.privateNewHoliday);
            // 
            // menuItem9
            // 
            this.menuItem9.Name = "menuItem9";
            this.menuItem9.Size = new System.Drawing.Size(208, 6);
            // 
            // editCut
            // 
            this.editCut.Image = global::TellaLin.HolidayEditor.Properties.Resources.CutHS;
            this.editCut.Name = "editCut";
            this.editCut.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            this.editCut.Size = new System.Drawing.Size(211, 22);
            this.editCut.Text = "&Ausschneiden";
            this.editCut.Click += new System.EventHandler(this.privateCut);
            // 
            // editCopy
            // 
            this.editCopy.Image = global::TellaLin.HolidayEditor.Properties.Resources.CopyHS;
            this.editCopy.Name = "editCopy";
            this.editCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.editCopy.Size = new System.Drawing.Size(211, 22);
            this.editCopy.Text = "&Kopieren";
            this.editCopy.Click += new System.EventHandler(this.privateCopy);
            // 
            // editPaste
            // 
            this.editPaste.Image = global::TellaLin.HolidayEditor.Properties.Resources.PasteHS;
            this.editPaste.Name = "editPaste";
            this.editPaste.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.editPaste.Size = new System.Drawing.Size(211, 22);
            this.editPaste.Text = "&Einfügen";
            this.editPaste.Click += new System.EventHandler(this.privateInsert);
            // 
            // editDelete
            // 
            this.editDelete.Image = global::TellaLin.HolidayEditor.Properties.Resources.DeleteHS;
            this.editDelete.Name = "editDelete";
            this.editDelete.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.editDelete.Size = new System.Drawing.Size(211, 22);
            this.editDelete.Text = "&Löschen";
            this.editDelete.Click += new System.EventHandler(this.privateDelete);
            // 
            // menuItem7
            // 
            this.menuItem7.Name = "menuItem7";
            this.menuItem7.Size = new System.Drawing.Size(208, 6);
            // 
            // editSelectAll
            // 
            this.editSelectAll.Name = "editSelectAll";
            this.editSelectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this.editSelectAll.Size = new System.Drawing.Size(211, 22);
            this.editSelectAll.Text = "Alles auswählen";
            this.editSelectAll.Click += new System.EventHandler(this.privateSelectAll);
            // 
            // menuHelp
            // 
            this.menuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpInfo});
            this.menuHelp.Name = "menuHelp";
            this.menuHelp.Size = new System.Drawing.Size(44, 20);
            this.menuHelp.Text = "&Hilfe";
            // 
            // helpInfo
            // 
            this.helpInfo.Name = "helpInfo";
            this.helpInfo.Size = new System.Drawing.Size(107, 22);
            this.helpInfo.Text = "Info ...";
            this.helpInfo.Click += new System.EventHandler(this.menuInfo_Click);
            // 
            // toolStripContainer
            // 
            this.toolStripContainer.ContentPanel.Controls.Add(this.holidayView);
            this.toolStripContainer.ContentPanel.Controls.Add(this.countryTree);
            this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(672, 351);
            this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer.Location = new System.Drawing.Point(0, 24);
            this.toolStripContainer.Name = "toolStripContainer";
            this.toolStripContainer.Size = new System.Drawing.Size(672, 376);
            this.toolStripContainer.TabIndex = 6;
            this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStrip);
            // 
            // holidayView
            // 
            this.holidayView.AllowDrop = true;
            this.holidayView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.holidayView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.holidayView.FullRowSelect = true;
            this.holidayView.HasChanged = false;
            this.holidayView.HideSelection = false;
            this.holidayView.Location = new System.Drawing.Point(213, 0);
            this.holidayView.Name = "holidayView";
            this.holidayView.Size = new System.Drawing.Size(459, 351);
            this.holidayView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.holidayView.TabIndex = 4;
            this.holidayView.UseCompatibleStateImageBehavior = false;
            this.holidayView.View = System.Windows.Forms.View.Details;
            this.holidayView.SelectedIndexChanged += new System.EventHandler(this.holidayView_SelectedIndexChanged);
            this.holidayView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.holidayView_KeyUp);
            // 
            // countryTree
            // 
            this.countryTree.AllowDrop = true;
            this.countryTree.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.countryTree.Dock = System.Windows.Forms.DockStyle.Left;
            this.countryTree.HasChanged = false;
            this.countryTree.HideSelection = false;
            this.countryTree.ImageIndex = 0;
            this.countryTree.ImageList = this.treeViewImages;
            this.countryTree.Location = new System.Drawing.Point(0, 0);
            this.countryTree.Name = "countryTree";
            treeNode25.ImageIndex = 0;
            treeNode25.Name = "";
            treeNode25.SelectedImageIndex = 1;
            treeNode25.Text = "";
            this.countryTree.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode25});
            this.countryTree.SelectedImageIndex = 0;
            this.countryTree.Size = new System.Drawing.Size(213, 351);
            this.countryTree.Sorted = true;
            this.countryTree.TabIndex = 5;
            this.countryTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.countryTree_AfterSelect);
            // 
            // toolStrip
            // 
            this.toolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileSaveToolStrip,
            this.toolStripSeparator1,
            this.editCutToolStrip,
            this.editCopyToolStrip,
            this.editPasteToolStrip,
            this.toolStripSeparator2,
            this.editAddNewHolidayToolStrip,
            this.toolStripSeparator3,
            this.cboYear,
            this.btnNextYear,
            this.btnPreviousYear});
            this.toolStrip.Location = new System.Drawing.Point(3, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(314, 25);
            this.toolStrip.TabIndex = 0;
            // 
            // fileSaveToolStrip
            // 
            this.fileSaveToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.fileSaveToolStrip.Image = global::TellaLin.HolidayEditor.Properties.Resources.saveHS;
            this.fileSaveToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.fileSaveToolStrip.Name = "fileSaveToolStrip";
            this.fileSaveToolStrip.Size = new System.Drawing.Size(23, 22);
            this.fileSaveToolStrip.ToolTipText = "Save ...";
            this.fileSaveToolStrip.Click += new System.EventHandler(this.privateSaveDb);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // editCutToolStrip
            // 
            this.editCutToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editCutToolStrip.Image = global::TellaLin.HolidayEditor.Properties.Resources.CutHS;
            this.editCutToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.editCutToolStrip.Name = "editCutToolStrip";
            this.editCutToolStrip.Size = new System.Drawing.Size(23, 22);
            this.editCutToolStrip.ToolTipText = "Cut";
            this.editCutToolStrip.Click += new System.EventHandler(this.privateCut);
            // 
            // editCopyToolStrip
            // 
            this.editCopyToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editCopyToolStrip.Image = global::TellaLin.HolidayEditor.Properties.Resources.CopyHS;
            this.editCopyToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.editCopyToolStrip.Name = "editCopyToolStrip";
            this.editCopyToolStrip.Size = new System.Drawing.Size(23, 22);
            this.editCopyToolStrip.ToolTipText = "Copy";
            this.editCopyToolStrip.Click += new System.EventHandler(this.privateCopy);
            // 
            // editPasteToolStrip
            // 
            this.editPasteToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editPasteToolStrip.Image = global::TellaLin.HolidayEditor.Properties.Resources.PasteHS;
            this.editPasteToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.editPasteToolStrip.Name = "editPasteToolStrip";
            this.editPasteToolStrip.Size = new System.Drawing.Size(23, 22);
            this.editPasteToolStrip.ToolTipText = "Paste";
            this.editPasteToolStrip.Click += new System.EventHandler(this.privateInsert);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // editAddNewHolidayToolStrip
            // 
            this.editAddNewHolidayToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editAddNewHolidayToolStrip.Image = global::TellaLin.HolidayEditor.Properties.Resources.Calendar_scheduleHS;
            this.editAddNewHolidayToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.editAddNewHolidayToolStrip.Name = "editAddNewHolidayToolStrip";
            this.editAddNewHolidayToolStrip.Size = new System.Drawing.Size(23, 22);
            this.editAddNewHolidayToolStrip.ToolTipText = "Add new Holiday ...";
            this.editAddNewHolidayToolStrip.Click += new System.EventHandler(this.privateNewHoliday);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // cboYear
            // 
            this.cboYear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboYear.Name = "cboYear";
            this.cboYear.Size = new System.Drawing.Size(121, 25);
            this.cboYear.SelectedIndexChanged += new System.EventHandler(this.cboYear_SelectedIndexChanged);
            // 
            // btnNextYear
            // 
            this.btnNextYear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnNextYear.Image = ((System.Drawing.Image)(resources.GetObject("btnNextYear.Image")));
            this.btnNextYear.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnNextYear.Name = "btnNextYear";
            this.btnNextYear.Size = new System.Drawing.Size(23, 22);
            this.btnNextYear.Text = "+";
            this.btnNextYear.Click += new System.EventHandler(this.OnNextYear);
            // 
            // btnPreviousYear
            // 
            this.btnPreviousYear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnPreviousYear.Image = ((System.Drawing.Image)(resources.GetObject("btnPreviousYear.Image")));
            this.btnPreviousYear.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPreviousYear.Name = "btnPreviousYear";
            this.btnPreviousYear.Size = new System.Drawing.Size(23, 22);
            this.btnPreviousYear.Text = "-";
            this.btnPreviousYear.Click += new System.EventHandler(this.OnLastYear);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(672, 422);
            this.Controls.Add(this.toolStripContainer);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.mainMenu);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.mainMenu;
            this.Name = "MainForm";
            this.Text = "Holiday Editor";
            this.Load += new System.EventHandler(this.OnLoad);
            this.panel1.ResumeLayout(false);
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.PerformLayout();
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Looked up in the container on every use.
		/// </summary>
		private IClientHolidayService ClientHolidayService
		{
			// Once ClientHolidayService.InitBinding has run, the binding is a singleton, so every
			// lookup returns the same instance.
			get
			{
				return IoC.Kernel.Get<IClientHolidayService>();
			}
		}
	}
}
