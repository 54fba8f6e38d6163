using System;
using System.Windows.Forms;
using PrilaVia;
using PrilaVia.IO;

using TellaLin.Xtras;

namespace TellaLin.TelviLia
{
    /// <summary>
    /// Entry point of the profile window; arguments are checked before the form is shown, so
    /// invalid input never opens a window.
    /// </summary>
    static class StartUp
    {
        static string[] args;

        [STAThread]
        static void Main(string[] parameters)
        {
            // Stored in a static field because the run delegate passed on the next line takes no
            // parameters.
            args = parameters;
            TellaLinHelper.StartApplication(new TellaLinHelper.ApplicationRunDelegate(Run));
        }

        private static void Run()
        {
            using (TellaLin.Profiles.MainForm form = new TellaLin.Profiles.MainForm())
            {
                try
                {
                    form.ParseParameters(args);
                }
                catch (ArgException ae)
                {
                    System.Console.WriteLine("Failed to parse arguments");
                    System.Console.WriteLine("");
                    System.Console.WriteLine(ae.Message);
                    System.Console.WriteLine("Parameter: " + ae.Argument);
                    // Returning here disposes the form unshown; only ArgException is caught.
                    return;
                }
                form.Initialize();
                Application.Run(form);
            }
        }
    }
}
