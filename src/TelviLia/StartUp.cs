/*
 * Starts the main client in a fixed order: Main keeps the command-line arguments and hands
 * StartApplication one step that sets up the client host and then WPF, plus Run. The host setup
 * creates the factories, service bindings and the local service hoster before starting the hoster.
 * Run shows the logon and continues only after a successful one, then opens the WinForms main form
 * on the default connection.
 */
using System;
using System.Windows;
using PrilaVia.Utils.IoC;
using TellaLin.Business;
using TellaLin.Business.Client;
using TellaLin.Core.Services;
using TellaLin.Core.Wcf.Client;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.TelviLia.Core;
using TellaLin.Utils;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.NavigationEvents;
using TellaLin.Xtras;
using TpClientServiceLocator = TellaLin.TelviLia.Core.TpClientServiceLocator;

namespace TellaLin.TelviLia
{
	/// <summary>
	/// Start of the main client: local services, logon, then the main window.
	/// </summary>
	public static class StartUp
	{
		private static string[] args;

		[STAThread]
		private static void Main(string[] parameters)
		{
			args = parameters;
			TellaLinHelper.StartApplication(() => { InitializeClientHost(); InitializeWpf(); }, Run);
		}

		private static void InitializeClientHost()
		{
			Factory.Init();
			FatClientMandantenConfigHandler.Init();
			ServiceSetup.Init();
			// Singleton scope means every resolution of IReportService gets one shared
			// ReportService.
			IoC.Kernel.Bind<ReportService.IReportService>().To<ReportService.ReportService>().InSingletonScope();
			ClientRegistry.InitBindings();
			ArchiveTableSetExportService.InitBinding();
			TransponderExportImportService.InitBinding();
			TpClientServiceHoster.Init();
			TpClientServiceLocator.Init();
			TpClientServiceHoster.Start();
		}

		/// <summary>
		/// The client's settings provider (its interface names WPF's Window) and the hidden WPF
		/// application with the styles the logon and the other WPF windows use.
		/// </summary>
		private static void InitializeWpf()
		{
			ClientFactory.InitBindings();
			// The merged dictionaries sit in the application resources, so the WPF windows find
			// these styles by key.
			var app = new Application { MainWindow = new Window { Visibility = Visibility.Hidden } };
			foreach (var dictionary in new[] { "/TpMetroWpfLibrary;component/Styles/MetroStyles.xaml", "/TpWpfExtensions;component/Styles/TpWpfExtensions.xaml", "/TelviLia.Controls;component/Resources/TpClientResource.xaml" })
				app.Resources.MergedDictionaries.Add((ResourceDictionary)Application.LoadComponent(new Uri(dictionary, UriKind.Relative)));
			TpClientKernel.Init();
		}

		private static void Run()
		{
			var loggedOn = false;
			// The aggregator calls its handlers before PublishMessage returns, so loggedOn is
			// final on the next line; a null or false result leaves it false and ends the program.
			TpClientKernel.Instance.EventAggregator.PublishMessage(new NavigateToStartupUserProfile(TpClientServiceLocator.Authentication,
				IoC.Kernel.Get<IClientRegistry>().RememberUser, result => loggedOn = result == true));
			if (!loggedOn)
				return;
			var connection = ClientFactory.TelviLiaProvider.GetDefaultConnection();
			ApplicationHelper.InitTellaLinPrincipal(connection, TpClientServiceLocator.Authentication.TpUser, ClientFactory.TelviLiaProvider.LoadRegTpClientSettings().ProductLine);
			using (var form = new MainForm())
			{
				// A false from Initialize exits before the message loop; the using disposes the
				// form once Application.Run returns.
				form.ParseParameters(args);
				if (!form.Initialize(connection))
					return;
				ApplicationHelper.BringFormToFront(form);
				System.Windows.Forms.Application.Run(form);
			}
		}
	}
}
