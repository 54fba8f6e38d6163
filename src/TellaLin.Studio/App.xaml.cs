/*
 * Starts the WPF client in stages: it removes duplicated merged resource dictionaries, sets the
 * theme accent, initializes business factories, IoC bindings, configuration and UI culture, then
 * service hosting and location, and finally parses command-line switches. The static exit flag is
 * shared between the startup path and the command handlers: ShowHelp or a failed product-line
 * check sets it, and OnStartup then shuts down instead of calling base.OnStartup. SkipSettings
 * blocks on a wait handle until an asynchronous user search finishes. On success it stores a
 * navigation event in RentaVioKernel.StartEvent.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows;
using Ninject;
using TellaLin.Business;
using TellaLin.Business.Client;
using TellaLin.Core.Services;
using TellaLin.Core.Wcf.Client;
using TellaLin.Studio.Resources;
using TellaLin.Utils;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Xtras;
using PrilaVia.IO;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Enums.Core;
using TellaLin.Studio.Core;
using TellaLin.Studio.Entities;
using TellaLin.Studio.NavigationEvents;
using TellaLin.Studio.Views;
using TellaLin.Wpf.Common.UI.StartUp;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Wpf.Common.UI.Core;
using PrilaVia;
using System.Threading;
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.Studio
{
  /// <summary>
  /// Interaktionslogik für "App.xaml"
  /// </summary>
  public partial class App : TpApplication
  {
    #region members

    public static readonly List<string> StudioApplicationKeys = new List<string> { "Tp", "STU", "Ten", "STL" };

    /// <summary>
    /// Once true it is never reset here, and OnStartup shuts the application down instead of
    /// continuing to base.OnStartup.
    /// </summary>
    private static bool exit = false;
    /// <summary>
    /// InitializeParameters replaces this instance, and ShowHelp reads KnownParameters from it, so
    /// help lists whatever was registered on the latest instance.
    /// </summary>
    private static CommandLine commandLine = new CommandLine();

    #endregion
    #region TellaLinApplication members

    protected override void OnStartup(StartupEventArgs e)
    {
      Process _currentProcess = Process.GetCurrentProcess();
      // First throws InvalidOperationException if no merged dictionary has a Source containing the
      // text, so startup fails if that dictionary is absent.
      Resources.MergedDictionaries.Remove(Resources.MergedDictionaries.First(m => m.Source != null &&  
        m.Source.ToString().Contains("TpWpfExtensions"))); //Entferne die TpWpfExtensions vom Studio (sonst doppelter Eintrag)!!

      Resources.MergedDictionaries.Remove(Resources.MergedDictionaries.First(m => m.Source != null &&
          m.Source.ToString().Contains("RentaVioStyles"))); //Entferne die RentaVioStyles vom Studio (sonst doppelter Eintrag)!!

      ModernWpf.ThemeManager.Current.AccentColor = System.Windows.Media.Color.FromRgb(145, 163, 58);

      #region Initialization: Part 1

      // Initialize TpBusiness (Note: Always before InitBindings)
      Factory.Init();
      ServiceSetup.Init();
      ClientFactory.InitBindings();
      ClientRegistry.InitBindings();
      RentaVioKernel.Init();

      #endregion
      #region Authentication

      // Get Registry Settings
      RentaVioConfiguration.Init();

      // Initialize translations
      Boolean debugGenerator;
      // The returned culture becomes the UI culture of the startup thread; debugGenerator comes
      // back through the out parameter.
      Thread.CurrentThread.CurrentUICulture =
        TellaLinHelper.InitializeWpfClient(new WindowWrapper(_currentProcess.MainWindowHandle), out debugGenerator);
      if (debugGenerator)
      {
        // Shutdown latest po exporter
        Application.Current.Shutdown();
        // Shutdown does not leave this method, so the return keeps services and parameters from
        // being initialized after shutdown was requested.
        return;
      }

      #endregion
  
      // The locator must be initialised before InitializeParameters, because the skip switch calls
      // RentaVioServiceLocator and the kernel at once.
      RentaVioServiceHoster.Init();
      RentaVioServiceLocator.Init();
      RentaVioServiceHoster.Start();


      // Registers the "?" and "skip" handlers and parses the process arguments; the exit flag is
      // read only after this call.
      InitializeParameters(e);

      //Setting the IClientRegistry Produkt
      //**********************************************************************
      IClientRegistry clientRegistry = IoC.Kernel.Get<IClientRegistry>();
      // Only TellaLinPro and TellaLinPro_Cloud pass; any other product line shows a message and
      // sets exit.
      if (clientRegistry.ProductLine != ProductLine.TellaLinPro &&  
        clientRegistry.ProductLine != ProductLine.TellaLinPro_Cloud )
      {
        MessageBox.Show(StartStrings.NeedTellaLinProToExecute, ApplicationHelper.GetProductLabel(ProductLine.TellaLinPro));
        exit = true;
      }

      //**********************************************************************

      if (!exit)
      {
        base.OnStartup(e);
      }
      else
      {
        Current.Shutdown();
      }
    }


    private static void InitializeParameters(StartupEventArgs startupEventArgs)
    {
      commandLine = new CommandLine();
      // The tab splits the switch syntax from its description in the lines ShowHelp builds.
      commandLine.AddCommand("?", ShowHelp, "/?\tDisplays information about the valid command line arguments.");
      commandLine.AddCommand("skip", SkipSettings, "/skip\tSkips the settings dialog and starts directly the TellaLin Studio Screen.");
      commandLine.ParseParameters(startupEventArgs.Args);
    }

    private static void SkipSettings()
    {
      // The settings are read before the call so the callback can filter profiles by
      // EnabledUserProfiles.
      IRegRentaVioSettings studioSettings = IoC.Kernel.Get<RentaVioConfiguration>().LoadRegRentaVioSettings();
      // The event starts unsignaled, so WaitOne below blocks the calling thread until the search
      // callback calls Set.
      var waitHandle = new AutoResetEvent(false);
      TpAuthentication tpAuthentication = RentaVioServiceLocator.CreateNewAuthentication;
      IoC.Kernel.Get<AuthenticationServiceDelegate>().Invoke(
             (service) =>
             {
               UserSearchDto search = new UserSearchDto();
               search.UserFiltering = TellaLin.Enums.Users.UserFiltering.OnlyTimeStudioProfils;
               // The callback passed here runs when the begin/end search completes; the trailing
               // null is the async state.
               service.BeginSearchAuthorizedUsers(tpAuthentication, search, async =>
                                                    {
                                                      TpFault fault = null;
                                                      List<UserProfileItem> profiles = null;
                                                          // fault is filled through the out parameter inside
                                                          // the wrapped call, and EvaluateFault combines the
                                                          // call result with it to choose success or the error
                                                          // message.
                                                          if (StaticServiceCallHelper.EvaluateFault(StaticServiceCallHelper.SecuredWebCall(service, () => 
                                                              {
                                                                  profiles =
                                                                      (from i in service.EndSearchAuthorizedUsers(out fault, async) select new UserProfileItem(i)).ToList();
                                                              }), fault, tpAuthentication))
                                                          {
                                                              // The join keeps only profiles whose LogonName is in
                                                              // EnabledUserProfiles, in profile order: profiles A,
                                                              // B, C with enabled [C, A] give A, C.
                                                              RentaVioKernel.StartEvent = new NavigateToTellaLinStudioView((from prof in profiles
                                                                                                                             join enabled in studioSettings.EnabledUserProfiles
                                                                                                                               on prof.LogonName equals enabled
                                                                                                                             select prof).ToObservableCollection(), studioSettings);
                                                          }
                                                          else
                                                          {
                                                              MessageBox.Show(StaticServiceCallHelper.Error, ApplicationHelper.GetProductLabel(ProductLine.TellaLin));
                                                          }

                                                          // Reached on both the success and the error branch,
                                                          // so the wait below is released either way.
                                                          waitHandle.Set();
                                                      }, null);
             }, default(ClientSetting), false);

      // Makes SkipSettings synchronous, so on success StartEvent is assigned before parameter
      // parsing returns.
      waitHandle.WaitOne();
    }

    

    public static void ShowHelp()
    {
      StringBuilder help = new StringBuilder();
      // One line per registered parameter, in the order the dictionary yields its values.
      foreach (IParameter parameter in commandLine.KnownParameters.Values)
        help.AppendLine(parameter.HelpText);
      MessageBox.Show(help.ToString(), "Syntax");

      // Setting exit makes OnStartup shut down after the help box is closed instead of opening the
      // main view.
      exit = true;
    }

    #endregion
  }
}
