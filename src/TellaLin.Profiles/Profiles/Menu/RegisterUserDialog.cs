/*
 * Lists every application licence found for all application keys, shown by LicensedFor. On OK it
 * calls Apply for each ticked licence, using the licensing service of that licence's own AppKey.
 * UnregisterUserDialog overrides only Apply to take users off instead, and shares the layout and
 * OK handling.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TellaLin.Business;
using TellaLin.CommonDialogs.Core;
using TellaLin.Dao.Licensing;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Utils;

namespace TellaLin.Profiles.Menu
{
    /// <summary>
    /// Registers the given users for each application licence ticked in the list.
    /// </summary>
    public class RegisterUserDialog : TellaLinForm
    {
        /// <summary>
        /// The list passed in, handed unchanged to every Apply call.
        /// </summary>
        protected readonly List<Guid> UserIds;
        private readonly CheckedListBox lstLicenses = new CheckedListBox { Name = "lstLicenses", Dock = DockStyle.Fill, DisplayMember = "LicensedFor", CheckOnClick = true };

        public RegisterUserDialog(ITellaLinConnection connection, List<Guid> userIds)
            : base(connection, "TelnoRo")
        {
            UserIds = userIds;
            var cmdOk = new Button { Name = "cmdOk", Text = "OK", Dock = DockStyle.Bottom };
            cmdOk.Click += OnOk;
            Controls.Add(lstLicenses);
            Controls.Add(cmdOk);
            foreach (var license in Factory.GetTpClientLicensingService(Factory.AllApplicationKeys).GetApplicationLicenses(connection))
                lstLicenses.Items.Add(license);
            // Uses the runtime type, so the subclass gets its own name.
            Name = GetType().Name;
            Text = "Lizenzen";
        }

        protected virtual void Apply(IApplicationLicense license) =>
            Factory.GetTpClientLicensingService(license.AppKey).RegisterUsers(Connection, UserIds, license.Id);

        private void OnOk(object sender, EventArgs e)
        {
            try
            {
                // Licences are handled one by one; if one throws, those already applied stay done,
                // the exception is shown and the dialog stays open. With nothing ticked, OK just
                // closes.
                foreach (IApplicationLicense license in lstLicenses.CheckedItems)
                    Apply(license);
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                ApplicationHelper.ShowException(this, null, ex);
            }
        }
    }

    /// <summary>
    /// Takes the given users off each application licence ticked in the list.
    /// </summary>
    public class UnregisterUserDialog : RegisterUserDialog
    {
        public UnregisterUserDialog(ITellaLinConnection connection, List<Guid> userIds)
            : base(connection, userIds)
        {
        }

        protected override void Apply(IApplicationLicense license) =>
            Factory.GetTpClientLicensingService(license.AppKey).UnregisterUsers(Connection, UserIds, license.Id);
    }
}
