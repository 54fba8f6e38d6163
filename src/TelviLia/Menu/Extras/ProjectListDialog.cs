/*
 * Shows projects in a list with start and end dates and colours, and lets the user insert, modify,
 * copy and mark projects as done. OnLoad chooses a search by the current principal's role and the
 * active-only checkbox, then passes the results to SetupProjectList. After loading, it resets
 * LastIndex and refreshes controlState. The Get*State methods decide, from the current selection,
 * whether Modify, Copy and Delete apply. Each action that succeeds calls OnLoad again, so the list
 * matches the service afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TellaLin.CommonDialogs;
using TellaLin.CommonDialogs.Core;
using TellaLin.Dao;
using TellaLin.Dao.Projects;
using TellaLin.Utils;

namespace TellaLin.TelviLia.Menu.Extras
{
	/// <summary>
	/// Connection comes from the TellaLinForm base, and every service call and sub-dialog in this
	/// class uses it.
	/// </summary>
	public class ProjectListDialog : TellaLinForm
	{
		private IContainer components;
		private CheckBox activeProjects;
		private TableLayoutPanel commandPanel;
		private FlowLayoutPanel okPanel;
		private Button okButton;
		private FlowLayoutPanel modifyPanel;
		private Button modifyButton;
		private Button deleteButton;
		private TableLayoutPanel tableLayout;
		private TellaLinListView lstProjects;
		private ColumnHeader project;
		private ColumnHeader begin;
		private ColumnHeader end;
		private Button insertButton;
		private FlowLayoutPanel checkBoxPanel;
		private Button copyButton;
		private CtrlState.ControlStateExtender controlState;
		/// <summary>
		/// Holds the index from the last ItemSelectionChanged event. A value of -1 matches no real
		/// item, so the next selection always differs from it.
		/// </summary>
		private int lastIndex = -1;

		public ProjectListDialog()
		{
			// controlState.Initialize runs only after InitializeComponent has registered each
			// control with SetControlKey.
			InitializeComponent();
			this.controlState.Initialize(this);
		}

		///	<summary>
		///	Initializes a new instance of the <see cref="ProjectListDialog"/> class.
		///	</summary>
		///	<param name="connectionParam">
		/// The connection param.
		/// </param>
		public ProjectListDialog(ITellaLinConnection connectionParam)
			: base(connectionParam)
		{
			this.InitializeComponent();
			this.controlState.Initialize(this);
		}

		private void OnLoad(object sender, System.EventArgs e)
		{
			// The parameterless constructor leaves no connection, so the list stays empty and
			// nothing is queried.
			if (this.Connection == null)
			{
				return;
			}

			List<IProject> projects;

			// Only this branch reads Thread.CurrentPrincipal. The authorised branch passes
			// ApplicationHelper.Principal.Value to the service.
			if (Thread.CurrentPrincipal.IsInRole("core@administrate"))
			{
				if (this.activeProjects.Checked)
				{
					projects = Business.Factory.ProjectService.SearchProjects(this.Connection, new ProjectSearchStub());

				}
				else
				{
					// ActiveProjects set to null widens the search beyond active projects; the
					// default stub is used when the box is checked.
					projects = Business.Factory.ProjectService.SearchProjects(this.Connection, new ProjectSearchStub() { ActiveProjects = null });
				}

				// Only the administrator search drops the item named "NN" here; the authorised
				// search keeps whatever the service returns.
				projects.RemoveAll((p) => p.ProjectName == "NN");
			}
			else
			{
				if (this.activeProjects.Checked)
				{
					// Uses the same active or widened stub choice as the administrator branch, but
					// the service also filters the results by principal.
					projects = Business.Factory.ProjectService.SearchAuthorizedProjects(this.Connection, new ProjectSearchStub(), ApplicationHelper.Principal.Value);

				}
				else
				{
					projects = Business.Factory.ProjectService.SearchAuthorizedProjects(this.Connection, new ProjectSearchStub() { ActiveProjects = null }, ApplicationHelper.Principal.Value);
				}
			}

			this.SetupProjectList(projects);
			// Reset to -1 so the first selection after a reload always counts as new and refreshes
			// the button states.
			this.LastIndex = -1;
			this.controlState.Refresh();
		}

		private void SetupProjectList(List<IProject> projects)
		{
			// Clearing first keeps a reload from adding the projects a second time.
			this.lstProjects.Items.Clear();

			// lstProjects sorts in ascending order, so rows appear by name and not in the order
			// the service returns them.
			foreach (IProject p in projects)
			{
				// The first subitem is the Project column. The two date subitems added below must
				// follow in the order Begin, then End, to match the column headers.
				ListViewItem item = new ListViewItem(p.ProjectName);

				// Closed projects are greyed and keep the default background instead of their own
				// colours.
				if (p.IsProjectDeleted == true)
				{
					item.ForeColor = System.Drawing.Color.DimGray;
				}
				else
				{
					// The stored colours are cast to int and read as ARGB values.
					item.ForeColor = Color.FromArgb((int)p.TextColor);
					// FromArgb reads the alpha from the top byte. For example, -16776961
					// (0xFF0000FF) gives opaque blue, while a value whose top byte is zero is
					// fully transparent.
					item.BackColor = Color.FromArgb((int)p.BackgroundColor);
				}
				// Edit, copy and delete cast Tag back to Guid, so every item must carry the
				// project Id here.
				item.Tag = p.Id;

				// DateTime.MinValue stands for no date and is shown as "---".
				if (p.StartDate == System.DateTime.MinValue)
				{
					item.SubItems.Add("---");
				}
				else
				{
					// ToShortDateString formats the date in the current culture.
					item.SubItems.Add(p.StartDate.ToShortDateString());
				}

				if (p.EndDate == System.DateTime.MinValue)
				{
					item.SubItems.Add("---");
				}
				else
				{
					item.SubItems.Add(p.EndDate.ToShortDateString());
				}

				this.lstProjects.Items.Add(item);
			}
		}

		///	<summary>
		///	get modify state
		///	</summary>
		public bool GetModifyState(object ctrl)
		{
			// Modify needs exactly one selected item. FindItemWithText returns only the first item
			// whose text begins with the string, so only that item is checked here.
			bool result = this.lstProjects.SelectedItems.Count == 1;
			// The item found by this text blocks Modify while selected, even though exactly one
			// item is selected.
			System.Windows.Forms.ListViewItem vacationProject = this.lstProjects.FindItemWithText("NN");

			if ((vacationProject != null) && (vacationProject.Selected == true))
			{
				result = false;
			}

			return result;
		}

		///	<summary>
		///	get copy state
		///	</summary>
		public bool GetCopyState(object ctrl)
		{
			// Unlike Modify and Delete, the state here ignores the "NN" item and checks only that
			// one item is selected.
			return this.lstProjects.SelectedItems.Count == 1;
		}

		///	<summary>
		///	get delete state
		///	</summary>
		public bool GetDeleteState(object ctrl)
		{
			bool result = this.lstProjects.SelectedItems.Count > 0;
			// Delete accepts several selected items, but is blocked whenever the "NN" item is
			// among them.
			System.Windows.Forms.ListViewItem vacationProject = this.lstProjects.FindItemWithText("NN");

			if ((vacationProject != null) && (vacationProject.Selected == true))
			{
				result = false;
			}

			return result;
		}

		/// <summary>
		/// The list raises ItemSelectionChanged for both deselection and selection.
		/// </summary>
		private void OnSelect(object sender, System.Windows.Forms.ListViewItemSelectionChangedEventArgs e)
		{
			// Button states are recomputed only when a different index becomes selected;
			// deselecting updates LastIndex without a refresh.
			if ((e.ItemIndex != this.LastIndex) && (e.IsSelected == true))
			{
				this.controlState.Refresh();
			}

			// For example, with item 1 selected, clicking item 3 first sends the deselect for 1
			// and sets LastIndex to 1. The select for 3 then differs from it, so the buttons
			// refresh.
			this.LastIndex = e.ItemIndex;
		}

		private int LastIndex
		{
			get
			{
				return this.lastIndex;
			}

			set
			{
				this.lastIndex = value;
			}
		}

		private void OnCheckChanged(object sender, System.EventArgs e)
		{
			// Toggling the filter reruns the full load against the service.
			this.OnLoad(sender, e);
		}

		private void OnEditProject(object sender, System.EventArgs e)
		{
			// Double-click also lands here, so the guard covers clicks with nothing selected and
			// the "NN" item.
			if ((this.lstProjects.SelectedItems.Count == 0) || (this.lstProjects.SelectedItems[0].Text == "NN"))
			{
				return;
			}

			try
			{
				// With several items selected, only the first one in list order is edited.
				Guid id = (Guid)this.lstProjects.SelectedItems[0].Tag;

				// The using block disposes the entry dialog whatever its result.
				using (ProjectEntryDialog editDialog = new ProjectEntryDialog(this.Connection, id))
				{
					if (editDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
					{
						// The list is reloaded only when the dialog returns OK; a cancelled edit
						// keeps the current list and selection.
						this.OnLoad(sender, e);
					}
				}
			}
			catch (System.Exception ex)
			{
				// Failures are shown to the user and the dialog stays open with its current list.
				ApplicationHelper.ShowException(this, null, ex);
			}
		}

		/// <summary>
		/// Unlike edit and copy, this handler does not depend on the selection.
		/// </summary>
		private void OnNewProject(object sender, System.EventArgs e)
		{
			try
			{
				// Guid.Empty makes the entry dialog create a new project instead of loading one.
				using (ProjectEntryDialog editDialog = new ProjectEntryDialog(this.Connection, Guid.Empty))
				{
					if (editDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
					{
						this.OnLoad(sender, e);
					}
				}
			}
			catch (System.Exception ex)
			{
				ApplicationHelper.ShowException(this, null, ex);
			}
		}

		private void OnDeleteProject(object sender, System.EventArgs e)
		{
			try
			{
				// Every selected project is marked as done in one call, then the list reloads with
				// the current filter.
				Business.Factory.ProjectService.SetProjectLifeCycle(this.Connection, this.lstProjects.SelectedItems.OfType<ListViewItem>().Select(i => (Guid)i.Tag), TellaLin.Enums.Projects.ProjectLifeCycle.Done);

				this.OnLoad(sender, e);
			}
			catch (System.Exception ex)
			{
				ApplicationHelper.ShowException(this, null, ex);
			}
		}

		/// <summary>
		/// okButton is both AcceptButton and CancelButton, and its DialogResult is Cancel, so
		/// Enter, Escape and the click all end here or close with Cancel.
		/// </summary>
		private void OnOk(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Forwards the double-click to OnEditProject, which applies the same selection guard as
		/// the Modify button.
		/// </summary>
		private void OnEdit(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.OnEditProject(sender, e);
		}

		private void OnCopyProject(object sender, System.EventArgs e)
		{
			if (this.lstProjects.SelectedItems.Count == 0)
			{
				return;
			}

			try
			{
				// Copies only the first selected row in display order, even when several rows are
				// selected.
				Guid id = (Guid)this.lstProjects.SelectedItems[0].Tag;

				using (CopyProjectDialog copyDialog = new CopyProjectDialog(this.Connection, id))
				{
					if (copyDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
					{
						// The list reloads only when the copy dialog returns OK.
						this.OnLoad(sender, e);
					}
				}
			}
			catch (System.Exception ex)
			{
				ApplicationHelper.ShowException(this, null, ex);
			}
		}

		///	<summary>
		///	Clean up any resources being used.
		///	</summary>
		///	<param name="disposing">
		/// True if managed resources should be disposed; otherwise, false.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			// Components are released only on an explicit Dispose, not during finalisation.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			// The base class disposes the form itself and its child controls.
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		///	<summary>
		///	Required method for Designer support - do not modify
		///	the contents of this method with the code editor.
		///	</summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectListDialog));
			this.tableLayout = new System.Windows.Forms.TableLayoutPanel();
			this.lstProjects = new TellaLin.CommonDialogs.Core.TellaLinListView();
			this.project = new System.Windows.Forms.ColumnHeader();
			this.begin = new System.Windows.Forms.ColumnHeader();
			this.end = new System.Windows.Forms.ColumnHeader();
			this.checkBoxPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.activeProjects = new System.Windows.Forms.CheckBox();
			this.commandPanel = new System.Windows.Forms.TableLayoutPanel();
			this.okPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.okButton = new System.Windows.Forms.Button();
			this.modifyPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.insertButton = new System.Windows.Forms.Button();
			this.modifyButton = new System.Windows.Forms.Button();
			this.copyButton = new System.Windows.Forms.Button();
			this.deleteButton = new System.Windows.Forms.Button();
			this.controlState = new CtrlState.ControlStateExtender();
			this.tableLayout.SuspendLayout();
			this.checkBoxPanel.SuspendLayout();
			this.commandPanel.SuspendLayout();
			this.okPanel.SuspendLayout();
			this.modifyPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayout
			// 
			this.tableLayout.ColumnCount = 1;
			this.tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.controlState.SetControlKey(this.tableLayout, "tableLayout");
			this.tableLayout.Controls.Add(this.lstProjects, 0, 0);
			this.tableLayout.Controls.Add(this.commandPanel, 0, 2);
			this.tableLayout.Controls.Add(this.checkBoxPanel, 0, 1);
			this.tableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayout.Location = new System.Drawing.Point(0, 0);
			this.tableLayout.Name = "tableLayout";
			this.tableLayout.RowCount = 3;
			this.tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 21F));
			this.tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 48F));
			this.tableLayout.Size = new System.Drawing.Size(492, 243);
			this.tableLayout.TabIndex = 0;
			// 
			// lstProjects
			// 
			this.lstProjects.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lstProjects.CausesValidation = false;
			this.lstProjects.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.project,
            this.begin,
            this.end});
			this.controlState.SetControlKey(this.lstProjects, "lstProjects");
			this.lstProjects.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstProjects.FullRowSelect = true;
			this.lstProjects.GridLines = true;
			this.lstProjects.HideSelection = false;
			this.lstProjects.Location = new System.Drawing.Point(9, 9);
			this.lstProjects.Margin = new System.Windows.Forms.Padding(9);
			this.lstProjects.Name = "lstProjects";
			this.lstProjects.ShowGroups = false;
			this.lstProjects.Size = new System.Drawing.Size(474, 156);
			this.lstProjects.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.lstProjects.TabIndex = 4;
			this.lstProjects.UseCompatibleStateImageBehavior = false;
			this.lstProjects.View = System.Windows.Forms.View.Details;
			this.lstProjects.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.OnSelect);
			this.lstProjects.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnEdit);
			// 
			// project
			// 
			this.project.Text = "Project";
			this.project.Width = 250;
			// 
			// begin
			// 
			this.begin.Text = "Begin";
			this.begin.Width = 80;
			// 
			// end
			// 
			this.end.Text = "End";
			this.end.Width = 80;
			// 
			// checkBoxPanel
			// 
			this.controlState.SetControlKey(this.checkBoxPanel, "checkBoxPanel");
			this.checkBoxPanel.Controls.Add(this.activeProjects);
			this.checkBoxPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.checkBoxPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
			this.checkBoxPanel.Location = new System.Drawing.Point(9, 177);
			this.checkBoxPanel.Margin = new System.Windows.Forms.Padding(9, 3, 9, 3);
			this.checkBoxPanel.Name = "checkBoxPanel";
			this.checkBoxPanel.Size = new System.Drawing.Size(474, 15);
			this.checkBoxPanel.TabIndex = 3;
			// 
			// activeProjects
			// 
			this.activeProjects.AutoSize = true;
			this.activeProjects.Checked = true;
			this.activeProjects.CheckState = System.Windows.Forms.CheckState.Checked;
			this.controlState.SetControlKey(this.activeProjects, "activeProjects");
			this.activeProjects.Location = new System.Drawing.Point(327, 0);
			this.activeProjects.Margin = new System.Windows.Forms.Padding(0);
			this.activeProjects.Name = "activeProjects";
			this.activeProjects.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.activeProjects.Size = new System.Drawing.Size(147, 17);
			this.activeProjects.TabIndex = 5;
			this.activeProjects.Text = "Only show active projects";
			this.activeProjects.UseVisualStyleBackColor = true;
			this.activeProjects.CheckedChanged += new System.EventHandler(this.OnCheckChanged);
			// 
			// commandPanel
			// 
			this.commandPanel.ColumnCount = 2;
			this.commandPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.commandPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
			this.controlState.SetControlKey(this.commandPanel, "commandPanel");
			this.commandPanel.Controls.Add(this.okPanel, 1, 0);
			this.commandPanel.Controls.Add(this.modifyPanel, 0, 0);
			this.commandPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.commandPanel.Location = new System.Drawing.Point(9, 204);
			this.commandPanel.Margin = new System.Windows.Forms.Padding(9);
			this.commandPanel.Name = "commandPanel";
			this.commandPanel.RowCount = 1;
			this.commandPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.commandPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.commandPanel.Size = new System.Drawing.Size(474, 30);
			this.commandPanel.TabIndex = 0;
			// 
			// okPanel
			// 
			this.controlState.SetControlKey(this.okPanel, "okPanel");
			this.okPanel.Controls.Add(this.okButton);
			this.okPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.okPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
			this.okPanel.Location = new System.Drawing.Point(374, 0);
			this.okPanel.Margin = new System.Windows.Forms.Padding(0);
			this.okPanel.Name = "okPanel";
			this.okPanel.Size = new System.Drawing.Size(100, 30);
			this.okPanel.TabIndex = 0;
			// 
			// okButton
			// 
			this.controlState.SetControlKey(this.okButton, "okButton");
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.okButton.Location = new System.Drawing.Point(22, 3);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 4;
			this.okButton.Text = "&Ok";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.OnOk);
			// 
			// modifyPanel
			// 
			this.controlState.SetControlKey(this.modifyPanel, "modifyPanel");
			this.modifyPanel.Controls.Add(this.insertButton);
			this.modifyPanel.Controls.Add(this.modifyButton);
			this.modifyPanel.Controls.Add(this.copyButton);
			this.modifyPanel.Controls.Add(this.deleteButton);
			this.modifyPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.modifyPanel.Location = new System.Drawing.Point(0, 0);
			this.modifyPanel.Margin = new System.Windows.Forms.Padding(0);
			this.modifyPanel.Name = "modifyPanel";
			this.modifyPanel.Size = new System.Drawing.Size(374, 30);
			this.modifyPanel.TabIndex = 1;
			// 
			// insertButton
			// 
			this.controlState.SetControlKey(this.insertButton, "insertButton");
			this.insertButton.Enabled = false;
			this.insertButton.Location = new System.Drawing.Point(3, 3);
			this.insertButton.Name = "insertButton";
			this.insertButton.Size = new System.Drawing.Size(75, 23);
			this.insertButton.TabIndex = 1;
			this.insertButton.Text = "&Insert";
			this.insertButton.UseVisualStyleBackColor = true;
			this.insertButton.Click += new System.EventHandler(this.OnNewProject);
			// 
			// modifyButton
			// 
			this.controlState.SetControlKey(this.modifyButton, "modifyButton");
			this.modifyButton.Enabled = false;
			this.modifyButton.Location = new System.Drawing.Point(84, 3);
			this.modifyButton.Name = "modifyButton";
			this.modifyButton.Size = new System.Drawing.Size(75, 23);
			this.modifyButton.TabIndex = 2;
			this.modifyButton.Text = "&Modify";
			this.modifyButton.UseVisualStyleBackColor = true;
			this.modifyButton.Click += new System.EventHandler(this.OnEditProject);
			// 
			// copyButton
			// 
			this.controlState.SetControlKey(this.copyButton, "copyButton");
			this.copyButton.Location = new System.Drawing.Point(165, 3);
			this.copyButton.Name = "copyButton";
			this.copyButton.Size = new System.Drawing.Size(75, 23);
			this.copyButton.TabIndex = 3;
			this.copyButton.Text = "&Copy";
			this.copyButton.UseVisualStyleBackColor = true;
			this.copyButton.Click += new System.EventHandler(this.OnCopyProject);
			// 
			// deleteButton
			// 
			this.controlState.SetControlKey(this.deleteButton, "deleteButton");
			this.deleteButton.Enabled = false;
			this.deleteButton.Location = new System.Drawing.Point(246, 3);
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Size = new System.Drawing.Size(75, 23);
			this.deleteButton.TabIndex = 3;
			this.deleteButton.Text = "&Delete";
			this.deleteButton.UseVisualStyleBackColor = true;
			this.deleteButton.Click += new System.EventHandler(this.OnDeleteProject);
			// 
			// controlState
			// 
			this.controlState.Section = "ProjectListDialog";
			// 
			// ProjectListDialog
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.CancelButton = this.okButton;
			this.ClientSize = new System.Drawing.Size(492, 243);
			this.controlState.SetControlKey(this, "LocalizedForm");
			this.Controls.Add(this.tableLayout);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(500, 270);
			this.Name = "ProjectListDialog";
			this.Text = "Edit Projects ...";
			this.Load += new System.EventHandler(this.OnLoad);
			this.tableLayout.ResumeLayout(false);
			this.checkBoxPanel.ResumeLayout(false);
			this.checkBoxPanel.PerformLayout();
			this.commandPanel.ResumeLayout(false);
			this.okPanel.ResumeLayout(false);
			this.modifyPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
