/*
 * Entry point of the holiday editor. Main hands TellaLinHelper.StartApplication three delegates:
 * one that sets up the client bindings, the in-process WCF hosts and the WPF resources; Run, which
 * logs the user on and shows the main form; and a culture callback that sets WPF's default
 * language and each view's culture. Run depends on that setup, because the logon screen is reached
 * through the kernel's event aggregator and the WPF resources.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Markup;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Business.Client;
using TellaLin.Utils;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.UIDataModel.Settings;
using TellaLin.Xtras;
using TellaLin.Metro.Wpf.Controller;
using TellaLin.Wpf.Common.UI;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.NavigationEvents;
using System.Windows;
using System.Windows.Controls;
using TellaLin.Core.Services;
using TellaLin.Core.Wcf.Client;
using TellaLin.Business;
using TellaLin.HolidayEditor.Core;

namespace TellaLin.HolidayEditor
{
	public static class StartUp
	{
		#region commandline options
		private static String[] args;
		#endregion

		#region Main
		[STAThread]
		private static void Main(String[] parameters)
		{
			args = parameters;
			TellaLinHelper.StartApplication(() => { InitializeClientHost(); InitializeWpf(); }, Run, delegate(CultureInfo culture)
			{
				// OverrideMetadata on FrameworkElement may only be called once per process, so
				// this callback must not run twice.
				FrameworkElement.LanguageProperty.OverrideMetadata(
							   typeof(FrameworkElement),
							   new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(culture.IetfLanguageTag)));
				WorkModelView.Culture = culture;
				UserProfileView.Culture = culture;
				TimeEntryView.Culture = culture;
				TeamView.Culture = culture;
				ProjectView.Culture = culture;
				DepartmentView.Culture = culture;
				CustomerView.Culture = culture;
			});
		}
		#endregion

		#region initialize and run

		private static bool InitConnection(out ITellaLinConnection currentConnection)
		{
			var authenticationParameters = TpClientServiceLocator.Authentication;
			var rememberUser = IoC.Kernel.Get<IClientRegistry>().RememberUser;
			bool loggedOn = false;

			// The previous default connection is taken before logon so a switch to a different
			// database can be detected afterwards.
			var oldConnection = ClientFactory.TelviLiaProvider.GetDefaultConnection();

			currentConnection = null;

			// loggedOn is set only inside the callback, so the handler must answer before
			// PublishMessage returns. A null result, like false, ends Run without showing a form.
			Kernel.Instance.EventAggregator.PublishMessage<NavigateToStartupUserProfile>(new NavigateToStartupUserProfile(authenticationParameters, rememberUser, result => { loggedOn = result.HasValue && result.Value; }));

			if (!loggedOn)
				return false;

			currentConnection = ClientFactory.TelviLiaProvider.GetDefaultConnection();
			var regSettings = ClientFactory.TelviLiaProvider.LoadRegTpClientSettings();
			ApplicationHelper.InitTellaLinPrincipal(currentConnection,
													 authenticationParameters.TpUser,
													 regSettings.ProductLine);

			// A first logon has no old connection, so it always broadcasts the change.
			if (oldConnection == null || oldConnection.ConnectionString != currentConnection.ConnectionString)
			{
				SendMessageForDbChange();
			}
			return true;
		}

		private static void SendMessageForDbChange()
		{
			IntPtr result;
			// 0xFFFF is the Win32 broadcast handle, so every top-level window gets the message.
			// SMTO_ABORTIFHUNG with a 100 ms timeout keeps a hung window from stalling logon, and
			// the result is ignored.
			NativeMethods.SendMessageTimeout(new IntPtr(0xFFFF), NativeTpMessages.WM_UPDATE_DB_CONNECTION,
											 IntPtr.Zero,
											 IntPtr.Zero, NativeMethods.SendMessageTimeoutFlags.SMTO_ABORTIFHUNG, 100, out result);
		}

		private static void Run()
		{
			ITellaLinConnection dbConnection;

			if (!InitConnection(out dbConnection))
				return;

			using (MainForm formMain = new MainForm())
			{

				try
				{
					formMain.ParseParameters(args);
				}
				catch (PrilaVia.IO.ArgException ex)
				{
					Console.WriteLine("Failed to parse arguments");
					Console.WriteLine("");
					Console.WriteLine(ex.Message);
					Console.WriteLine("Parameter: " + ex.Argument);
					// Returning here still disposes the form through the using block.
					return;
				}

				if (!formMain.Initialize(dbConnection))
					return;
				// Initialize can close the form itself, and Application.Run on a disposed form
				// would throw.
				if (formMain.IsDisposed)
					return;
				ApplicationHelper.BringFormToFront(formMain);
				System.Windows.Forms.Application.Run(formMain);
			}
		}
		#endregion

		private static void InitializeClientHost()
		{
			// These registrations come before Start because the hosts' base addresses are read
			// from the container when the hosts are created.
			Factory.Init();
			FatClientMandantenConfigHandler.Init();
			ServiceSetup.Init();
			ClientRegistry.InitBindings();
			ClientHolidayService.InitBinding();
			TpHolidayServiceHoster.Init();

			TellaLin.TelviLia.Core.TpClientServiceLocator.Init();
			// Start blocks until all six service hosts are open, and it rethrows if any of them
			// fails to open.
			TpHolidayServiceHoster.Start();
		}

		/// <summary>
		/// The client's settings provider (its interface names WPF's Window) and the hidden WPF
		/// application the logon and the other WPF windows use.
		/// </summary>
		private static void InitializeWpf()
		{
			ClientFactory.InitBindings();
			var app = new System.Windows.Application() { MainWindow = new Window() { Visibility = Visibility.Hidden} };
			var d = System.Windows.Application.LoadComponent(new Uri("/TpMetroWpfLibrary;component/Styles/MetroStyles.xaml", UriKind.Relative));
			// WPF searches merged dictionaries from last to first, so a key in a later file
			// overrides the same key in an earlier one.
			app.Resources.MergedDictionaries.Add((d as ResourceDictionary));

			d = System.Windows.Application.LoadComponent(new Uri("/TpWpfExtensions;component/Styles/TpWpfExtensions.xaml", UriKind.Relative));
			app.Resources.MergedDictionaries.Add((d as ResourceDictionary));

			d = System.Windows.Application.LoadComponent(new Uri("/TelviLia.Controls;component/Resources/TpClientResource.xaml", UriKind.Relative));
			app.Resources.MergedDictionaries.Add((d as ResourceDictionary));

			TpClientKernel.Init();
			InitUIMappings();
		}

		private static void InitUIMappings()
		{
		}
	}
}
