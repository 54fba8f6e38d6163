using System.Windows.Forms;
using PrilaVia.Windows;

namespace TellaLin.Flow.OpenDatabase
{
    /// <summary>
    /// First step of the wizard that opens an existing database; next is the choice of the database.
    /// </summary>
    public class WelcomeControl : AssistentControl
    {
        public WelcomeControl() : base("TpFlow")
        {
            Controls.Add(new Label { Name = "lblWelcome", Dock = DockStyle.Fill, Text = "Dieser Assistent verbindet TellaLin mit einer bestehenden Datenbank." });
            Name = "WelcomeControl";
            DoNextStep += () => new ChooseDatabase();
        }
    }
}
