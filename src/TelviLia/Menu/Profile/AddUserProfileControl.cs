using System.Windows.Forms;
using PrilaVia.Windows;
using TellaLin.Business;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Flow.AddUserProfile
{
    /// <summary>
    /// The one step of the assistant that adds a user profile: the logon name; finishing creates the
    /// profile with the default rights on the connection held in the dialog's Tag.
    /// </summary>
    public class AddUserProfileControl : AssistentControl
    {
        private readonly TextBox txtLogonName = new TextBox { Name = "txtLogonName", Dock = DockStyle.Top };

        public AddUserProfileControl() : base("TpFlow")
        {
            Controls.Add(txtLogonName);
            Controls.Add(new Label { Name = "lblLogonName", Dock = DockStyle.Top, Text = "Anmeldename" });
            Name = "AddUserProfileControl";
            CanFinishAssistent = true;
            DoFinish += () => Factory.UserService.CreateUser((ITellaLinConnection)ParentForm.Tag, txtLogonName.Text, Factory.ClientApplicationKeys, UserRights.User);
        }
    }
}
