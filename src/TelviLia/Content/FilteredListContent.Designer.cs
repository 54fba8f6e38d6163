using System;
using System.Drawing;
using System.Windows.Forms;
using PrilaVia.Utils;
using TellaLin.Enums.Settings;
using TellaLin.TelviLia.Controls.TimeSheet;

// ReSharper disable once CheckNamespace
namespace TellaLin.TelviLia.Content
{
	public partial class FilteredListContent
	{
		private TimeSheetList timeSheet;

		private void InitializeComponent()
		{
			this.timeSheet = new TimeSheetList();
			this.SuspendLayout();
			// 
			// timeSheet
			// 
			this.timeSheet.Dock = DockStyle.Fill;
			this.timeSheet.LastIndex = -1;
			this.timeSheet.LocalizationSource = null;
			this.timeSheet.Location = new Point(0, 0);
			this.timeSheet.LockedUpTo = null;
			this.timeSheet.Name = "timeSheet";
			this.timeSheet.Size = new Size(562, 383);
			this.timeSheet.TabIndex = 4;
			this.timeSheet.ViewingSystem = ViewingSystem.Decimal;
			this.timeSheet.AccessStateHandler += new ControlState(this.GetAccessState);
			this.timeSheet.EditStateHandler += new ControlState(this.GetEditState);
			this.timeSheet.PasteStateHandler += new ControlState(this.GetPasteState);
			this.timeSheet.EditItemStateHandler += new ControlState(this.GetEditItemState);
			this.timeSheet.CreateNewEntry += new EventHandler(this.OnCreateNewEntry);
			this.timeSheet.CreateNewEntrySeries += new EventHandler(this.OnCreateNewEntrySeries);
			this.timeSheet.CreateNewEntryCopies += new EventHandler(this.OnCreateNewEntryCopies);
			this.timeSheet.EditEntry += new EventHandler(this.OnEditEntry);
			this.timeSheet.CutEntries += new EventHandler(this.OnCut);
			this.timeSheet.CopyEntries += new EventHandler(this.OnCopy);
			this.timeSheet.PasteEntries += new EventHandler(this.OnPaste);
			this.timeSheet.DeleteEntries += new EventHandler(this.OnDelete);
			this.timeSheet.SelectAll += new EventHandler(this.OnSelectAll);
			this.timeSheet.AssignToCustomer += new EventHandler(this.OnAssignToCustomer);
			this.timeSheet.MarkAsPaid += new EventHandler(this.OnMarkAsPaid);
			this.timeSheet.MarkAsOpen += new EventHandler(this.OnMarkAsOpen);
			this.timeSheet.MarkAsImportant += new EventHandler(this.OnMarkAsImportant);
			this.timeSheet.MarkAsUnimportant += new EventHandler(this.OnMarkAsUnimportant);
			this.timeSheet.MarkAsOnsite += new EventHandler(this.OnMarkAsOnsite);
			this.timeSheet.MarkAsOffsite += new EventHandler(this.OnMarkAsOffsite);
			this.timeSheet.MarkAsInvoiced += new EventHandler(this.OnMarkAsInvoiced);
			this.timeSheet.MarkAsNotInvoiced += new EventHandler(this.OnMarkAsNotInvoiced);
			// 
			// FilteredListContent
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.timeSheet);
			this.Name = "FilteredListContent";
			this.Size = new Size(562, 383);
			this.ResumeLayout(false);
		}
	}
}
