/*
 * Registers the sync client's service bindings in the IoC kernel and offers helpers that run one
 * call against the WCF sync services. Init binds the locator to a factory that loads the mandant
 * configuration, sets up fat-client service bindings, registers the sync client provider and binds
 * authentication as a singleton. The Get call right after the binding triggers that factory.
 * TorroNor and TpSyncService each resolve a client, open it and run the caller's action. On any
 * exception they abort the channel and log it instead of rethrowing.
 */
using System;
using System.ServiceModel;
using System.Threading;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.SyncAsyncService;
using TellaLin.Core.Wcf.Client.WCF;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Core.Services.SyncService;
using TellaLin.Synchronize.TorroNor;

namespace TellaLin.Synchronize.Core
{
    public class MelneTixServiceLocator : ServiceLocator
    {
        public const string APP_ID = "TpDesktopClient";
        public const string ORIGIN = "Sync";

        public static void Init()
        {
            IoC.Kernel.Bind<MelneTixServiceLocator>().ToMethod(x =>
            {
                MelneTixServiceLocator locator = new();
                FatClientMandantenConfigHandler.Init();
                locator.InitServiceBindings(ClientSetting.FatClient);

                IoC.Kernel.Bind<TpSyncServiceClient>().ToProvider(new WcfServiceProvider<TpSyncServiceClient>());

                IoC.Kernel.Bind<TpAuthentication>().ToMethod(ctx =>
                {
                    // As a singleton, this is built on first use and then captures the UI culture
                    // name, customer token, logon name, an empty string and the Sync origin, so a
                    // later culture change is not reflected.
                    return new TpAuthentication(Thread.CurrentThread.CurrentUICulture.Name, IoC.Kernel.Get<IMandantenConfiguration>().CustomerToken, EnvironmentHelper.LogonName, string.Empty, ORIGIN);
                }).InSingletonScope();

                return locator;
            });

            IoC.Kernel.Get<MelneTixServiceLocator>();
        }

        public static void TorroNor(Action<TpSyncServiceClient> serviceCall)
        {
            TpSyncServiceClient svc = IoC.Kernel.Get<TpSyncServiceClient>();

            try
            {
                svc.Open();
                // Callers get no exception back, and failures show only in the tech log.
                serviceCall(svc);
            }
            catch (Exception e)
            {
                svc.Abort();
                IoC.TechLogService.LogException(typeof(MelneTixServiceLocator), e);
            }
        }

        public static void TpSyncService(ITpSyncCallbackService callback, Action<TellaLin.Core.Wcf.Client.SyncAsyncService.ITpSyncAsyncService> serviceCall)
        {
            // The callback goes in as the constructor argument named callbackInstance, so each
            // call builds a client tied to the caller's own callback object.
            TpSyncAsyncServiceClient svc = IoC.Kernel.Get<TpSyncAsyncServiceClient>(
                new Ninject.Parameters.ConstructorArgument("callbackInstance", callback));

            try
            {
                svc.Open();
                serviceCall(svc);
            }
            catch (Exception e)
            {
                svc.Abort();
                IoC.TechLogService.LogException(typeof(MelneTixServiceLocator), e);
            }
        }

        public static TpAuthentication Authentication
        {
            get { return IoC.Kernel.Get<TpAuthentication>(); }
        }
    }
}
