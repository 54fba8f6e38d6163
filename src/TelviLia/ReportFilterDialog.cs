/*
 * Builds a tabbed dialog with one page per criterion, and every page is initialized from the same
 * filter object. When the form loads, every page binds its data. When the form closes with OK,
 * every page writes back into that filter, so the caller reads the result from the object it
 * passed in. Closing any other way skips the write-back entirely.
 */
using System;
using System.Windows.Forms;
using TellaLin.CommonDialogs.Core;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.UIDataModel.Reports;

namespace TellaLin.TelviLia.Controls.ReportFilter
{
    /// <summary>
    /// The criteria of a time-entry filter on the report filter pages (dates, users, projects, customers,
    /// payment, days shown); OK writes them into the filter.
    /// </summary>
    public class ReportFilterDialog : TellaLinForm
    {
        /// <summary>
        /// Each page's Name is also its tab's caption and name, so renaming a field changes the
        /// visible tab text.
        /// </summary>
        private readonly DateSelection dates = new DateSelection { Name = "dates" };
        private readonly UserSelection users = new UserSelection { Name = "users" };
        private readonly ProjectSelection projects = new ProjectSelection { Name = "projects" };
        private readonly CustomerSelection customers = new CustomerSelection { Name = "customers" };
        private readonly PaymentSelection payment = new PaymentSelection { Name = "payment" };
        private readonly WeekendSelection days = new WeekendSelection { Name = "days" };

        public ReportFilterDialog(TimeEntrySearchDto filter, TpAuthentication authentication, Guid identityId)
            : base("TelviLia")
        {
            dates.Initialize(filter, authentication, identityId);
            users.Initialize(filter, Guid.Empty, authentication, ReportType.UserBased);
            // Only the projects page gets the extra false, and only the users page gets Guid.Empty
            // and ReportType.UserBased.
            projects.Initialize(filter, false, authentication);
            customers.Initialize(filter, authentication);
            payment.Initialize(filter);
            days.Initialize(filter);
            var tabs = new TabControl { Name = "tabFilter", Dock = DockStyle.Fill };
            // The order of this array is the tab order.
            foreach (Control page in new Control[] { dates, users, projects, customers, payment, days })
            {
                page.Dock = DockStyle.Fill;
                tabs.TabPages.Add(new TabPage(page.Name) { Name = page.Name, Controls = { page } });
            }
            // Setting DialogResult on the buttons makes a click close the form with that result,
            // so no click handlers are needed.
            var ok = new Button { Name = "btnOk", Text = "OK", Dock = DockStyle.Right, DialogResult = DialogResult.OK };
            var cancel = new Button { Name = "btnCancel", Text = "Cancel", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
            // Docking is laid out from the last added control back to the first. Adding the Fill
            // tabs first lets the bottom button panel claim its 30 pixels before the tabs take the
            // rest.
            Controls.Add(tabs);
            // Both buttons dock Right and the later one is docked first, so Cancel sits at the far
            // right with OK to its left.
            Controls.Add(new Panel { Name = "pnlButtons", Dock = DockStyle.Bottom, Height = 30, Controls = { ok, cancel } });
            AcceptButton = ok;
            CancelButton = cancel;
            Name = "ReportFilterDialog";
            // Binding waits for Load, after the constructor has initialized every page.
            Load += (sender, e) =>
            {
                dates.BindData();
                users.BindData();
                projects.BindData();
                customers.BindData();
                payment.BindData();
                days.BindData();
            };
            FormClosing += (sender, e) =>
            {
                // Cancel, Escape and the close box give a result other than OK, so the filter
                // stays untouched.
                if (DialogResult != DialogResult.OK)
                    return;
                dates.TakeData();
                // Only the users page is handed the filter again here; the other pages take no
                // argument.
                users.TakeData(filter);
                projects.TakeData();
                customers.TakeData();
                payment.TakeData();
                days.TakeData();
            };
        }
    }
}
