using System.Windows.Forms;
using PrilaVia.Windows;

namespace TellaLin.Flow.CreateDatabase
{
    /// <summary>
    /// First step of the wizard that creates a new database; next is the choice of where.
    /// </summary>
    public class CreateWelcomeControl : AssistentControl
    {
        public CreateWelcomeControl() : base("TpFlow")
        {
            Controls.Add(new Label { Name = "lblWelcome", Dock = DockStyle.Fill, Text = "Dieser Assistent legt eine neue TellaLin Datenbank an." });
            Name = "CreateWelcomeControl";
            DoNextStep += () => new CreateChooseDatabase();
        }
    }
}
