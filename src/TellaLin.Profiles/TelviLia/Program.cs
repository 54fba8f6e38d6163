/*
 * Starts a Windows Forms client. Main stores the command-line arguments, then passes
 * TellaLinHelper.StartApplication a setup delegate (service bindings, hosting and a hidden WPF
 * application) and the Run delegate. Run parses the arguments on the main form before initializing
 * and showing it.
 */
using System;
using System.Windows.Forms;
using PrilaVia;
using PrilaVia.IO;

using TellaLin.Xtras;
using PrilaVia.Utils.IoC;
using TellaLin.Business.Client;
using TellaLin.Core.Services;
using TellaLin.Profiles.Core;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.Wpf.Common.UI.Configuration;

namespace TellaLin.TelviLia
{
    static class StartUp
    {
        /// <summary>
        /// Set in Main before StartApplication, so that Run can read them later.
        /// </summary>
        static string[] args;

        [STAThread]
        static void Main(string[] parameters)
        {
            args = parameters;
            TellaLinHelper.StartApplication(() => { InitializeClientHost(); InitializeWpf(); }, Run);
        }

        private static void InitializeClientHost()
        {
            TellaLin.Business.Factory.Init();
            TellaLin.Core.Wcf.Client.FatClientMandantenConfigHandler.Init();
            ServiceSetup.Init();
            ClientRegistry.InitBindings();
            TelnoRoServiceHoster.Init();
            TellaLin.TelviLia.Core.TpClientServiceLocator.Init();
            // Start is called last, after every Init above, including the service locator.
            TelnoRoServiceHoster.Start();
        }

        /// <summary>
        /// The client's settings provider (its interface names WPF's Window) and the hidden WPF
        /// application the logon and the other WPF windows use.
        /// </summary>
        private static void InitializeWpf()
        {
            ClientFactory.InitBindings();
            // The hidden main window gives the WPF Application a window without showing one.
            var app = new System.Windows.Application { MainWindow = new System.Windows.Window { Visibility = System.Windows.Visibility.Hidden } };
            // Dictionaries are merged in this order, so later ones override keys defined by
            // earlier ones.
            foreach (var dictionary in new[] { "/TpMetroWpfLibrary;component/Styles/MetroStyles.xaml", "/TpWpfExtensions;component/Styles/TpWpfExtensions.xaml", "/TelviLia.Controls;component/Resources/TpClientResource.xaml" })
                app.Resources.MergedDictionaries.Add((System.Windows.ResourceDictionary)System.Windows.Application.LoadComponent(new Uri(dictionary, UriKind.Relative)));
            TpClientKernel.Init();
        }

        private static void Run()
        {
            using (TellaLin.Profiles.MainForm form = new TellaLin.Profiles.MainForm())
            {
                try
                {
                    // On ArgException the message and argument are printed and Run returns, so
                    // Initialize and Application.Run are skipped and the using block disposes the
                    // form.
                    form.ParseParameters(args);
                }
                catch (ArgException ae)
                {
                    System.Console.WriteLine("Failed to parse arguments");
                    System.Console.WriteLine("");
                    System.Console.WriteLine(ae.Message);
                    System.Console.WriteLine("Parameter: " + ae.Argument);
                    return;
                }
                form.Initialize();
                Application.Run(form);
            }
        }
    }
}
