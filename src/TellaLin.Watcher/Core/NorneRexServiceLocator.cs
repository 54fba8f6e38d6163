/*
 * Sets up the fat-client service locator and the credentials used for service calls. Init binds a
 * factory for the locator and resolves it once. That run prepares the mandant configuration, the
 * service bindings and the singleton TpAuthentication. RebindTpAuthentication resets connections
 * and caches and releases that singleton. OpenService retries channel opens and, on a pipe error
 * with code 5, shuts the application down and may schedule a restart.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.ServiceModel;
using System.Threading;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Business.Client;
using TellaLin.Business.Client.CachedServices;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Utils;
using TellaLin.Wpf.Common.UI.Configuration;

namespace TellaLin.Watcher.Core
{

  public class NorneRexServiceLocator : ServiceLocator
  {
    /// <summary>
    /// Passed as the origin of every TpAuthentication built here.
    /// </summary>
    public const string ORIGIN = "PC";

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
    public static void Init()
    {      
      IoC.Kernel.Bind<NorneRexServiceLocator>().ToMethod(x =>
        {
          var result = new NorneRexServiceLocator();

          FatClientMandantenConfigHandler.Init();
          result.InitServiceBindings(ClientSetting.FatClient);

          IoC.Kernel.Bind<TpAuthentication>().ToMethod(CreateAuthentication).InSingletonScope();
          return result;
        });

      // Resolving runs the factory above. The returned instance is discarded.
      IoC.Kernel.Get<NorneRexServiceLocator>();
    }

    private static TpAuthentication CreateAuthentication(Ninject.Activation.IContext arg)
    {
      var regClientSettings = IoC.Kernel.Get<IClientRegistry>();

      TpAuthentication result;
      // Precedence: a registry user name with its stored password; otherwise, with no principal
      // logon, the environment logon name with an empty password; otherwise the principal logon.
      if (!string.IsNullOrEmpty(regClientSettings.UserName))
      {
        result = new TpAuthentication(System.Threading.Thread.CurrentThread.CurrentUICulture.Name,
          IoC.Kernel.Get<Module.Infrastructure.Configuration.IMandantenConfiguration>().CustomerToken,
          regClientSettings.UserName, regClientSettings.Password, ORIGIN);
      }
      else
      {
        if (string.IsNullOrEmpty(ApplicationHelper.PrincipalLogon))
        {
          result = new TpAuthentication(System.Threading.Thread.CurrentThread.CurrentUICulture.Name,
            IoC.Kernel.Get<Module.Infrastructure.Configuration.IMandantenConfiguration>().CustomerToken,
            EnvironmentHelper.LogonName, string.Empty, ORIGIN);
        }
        else
        {
          string identityLogon = string.Empty;
          // Identity is filled only when an identity logon exists and differs from the principal
          // logon; otherwise it stays empty.
          if (!string.IsNullOrEmpty(ApplicationHelper.IdentityLogon)
              && (ApplicationHelper.PrincipalLogon != ApplicationHelper.IdentityLogon))
          {
            identityLogon = ApplicationHelper.IdentityLogon;
          }

          result = new TpAuthentication(System.Threading.Thread.CurrentThread.CurrentUICulture.Name,
            IoC.Kernel.Get<Module.Infrastructure.Configuration.IMandantenConfiguration>().CustomerToken,
            ApplicationHelper.PrincipalLogon, lastAuthentication?.TpHashedPwd ?? string.Empty, ORIGIN)
                    {
                        Identity = identityLogon,
                        Permissions = ApplicationHelper.PrincipalPermissions
                    };
          lastAuthentication = result;
        }
      }
      return result;
    }

    public static TpAuthentication Authentication
    {
      get { return IoC.Kernel.Get<TpAuthentication>(); }
    }

    public static void RebindTpAuthentication()
    {
        if (ClientFactory.TelviLiaProvider is CachedTelviLiaProvider cachedGuiClientProvider)
        {
            cachedGuiClientProvider.ResetDefaultConnection();
        }
        PrilaVia.Utils.Cache.ClearAllCaches();
        // Releasing the singleton means the next Authentication read calls CreateAuthentication
        // again.
        IoC.Kernel.Release(Authentication);
    }


    private static TpAuthentication lastAuthentication;

    /// <summary>
    /// Returns an opened service, or default(T) after triggering shutdown. It throws when the
    /// attempts run out, and any non-CommunicationException, such as a timeout, propagates
    /// unchanged.
    /// </summary>
    protected override T OpenService<T>(Func<T> createService)
    {
      // Only the Created, Opening and Closing passes increment this. For example, a failed Open
      // leads to Faulted, then Abort, then Closed and a new instance, and then another counted
      // Open. So at most five Open calls are made.
      int loopCounter = 0;

      var service = createService();
      var state = service.State;
      do
      {
        try
        {
          IoC.TechLogService.LogFieldContent(typeof(NorneRexServiceLocator), "communication.State", state);
          switch (state)
          {
            case CommunicationState.Created:
              ++loopCounter;
              service.Open(TimeSpan.FromSeconds(10));
              break;

            case CommunicationState.Opening:
              ++loopCounter;
              Thread.Sleep(1000);
              break;

            case CommunicationState.Closing:
              ++loopCounter;
              Thread.Sleep(1000);
              break;

            case CommunicationState.Closed:
              var disposableService = service as IDisposable;
              if (disposableService != null)
              {
                disposableService.Dispose();
              }
              service = createService();
              break;

            case CommunicationState.Faulted:
              // Abort moves the channel to Closed, so the next pass creates a fresh one.
              service.Abort();
              break;

            case CommunicationState.Opened:
              return service;

            default:
              IoC.TechLogService.LogWarning(typeof(NorneRexServiceLocator), "Unexpected communication.state", state);
              return service;
          }
        }
        catch (CommunicationException ce)
        {
          IoC.TechLogService.LogError(typeof(NorneRexServiceLocator), loopCounter, "Communication Exception", ce.Message);
          PipeException pe = ce.InnerException as PipeException;
          // Code 5 records FatalException, bumps today's restart counter file and shuts the
          // application down.
          if ((pe != null) && (pe.ErrorCode == 5))
          {
            FatalException = ce;
            // in this case watcher-process must be restarted
            var appDataFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TellaLin");
            var restartConfigFile = appDataFolder + @"\restart_" + DateTime.Today.ToString("yyyyMMdd") +  ".ini";

            var restartFlag = 0;
            if (File.Exists(restartConfigFile))
            {
              // Unreadable content leaves restartFlag at 0, which the next line makes 1.
              int.TryParse(File.ReadAllText(restartConfigFile), out restartFlag);
            }
            ++restartFlag;
            if (! Directory.Exists(appDataFolder))
            {
              Directory.CreateDirectory(appDataFolder);
            }
            File.WriteAllText(restartConfigFile, restartFlag.ToString(CultureInfo.InvariantCulture));

            // restart watcher at most three times a day
            if (restartFlag <= 3)
            { 
              // The Exit handler starts the resource assembly's executable again once shutdown
              // completes. From the fourth count of the day, the application only shuts down.
              Thread.Sleep(2000);
              System.Windows.Application.Current.Exit += (sender, e) => 
              {
                System.Diagnostics.Process.Start(System.Windows.Application.ResourceAssembly.Location);
              };
            }

            System.Windows.Application.Current.Shutdown();
            return default(T);
          }

          // For other communication errors, the method waits a second before rereading the state.
          Thread.Sleep(1000);
        }

        state = service.State;
      } while ((state != CommunicationState.Opened) && (loopCounter < 5));

      // When the attempts are used up, the service is aborted and disposed before the exception is
      // thrown.
      if (state != CommunicationState.Opened)
      {
        service.Abort();
        var disposableService = service as IDisposable;
        if (disposableService != null)
        {
          disposableService.Dispose();
        }
        throw new CommunicationObjectAbortedException("Aborted because of previous errors");
      }

      return service;
    }

    /// <summary>
    /// Set only on the code 5 path and never cleared.
    /// </summary>
    public static CommunicationException FatalException { get; private set;}
  }

}
