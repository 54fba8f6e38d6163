namespace TellaLin.Update
{
    using System;
    using System.IO;
    using System.Threading;
    using log4net.Appender;
    using log4net.Config;
    using log4net.Layout;
    using PrilaVia.Utils.IoC;

    /// <summary>
    /// Runs the update provider as a console process: starts the service hosts and timers, then waits until Ctrl+C.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The tech log goes to the logs folder of the server settings.
            AppSettings.Register();
            var log = new FileAppender { File = Path.Combine(IoC.Kernel.Get<AppSettings>().LogsFolder, "TellaLin.Update.log"), Layout = new PatternLayout("%date %-5level %logger - %message%newline") };
            log.ActivateOptions();
            BasicConfigurator.Configure(log);
            UpdateProviderSetup.Init();
            // The download, cache, log and backup folders, as the installer makes them.
            IoC.Kernel.Get<AppSettings>().Init();
            var service = new AppService();
            service.StartServiceHost();
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            Console.WriteLine("TellaLin update provider running; Ctrl+C to stop.");
            stop.WaitOne();
            service.StopServiceHost();
        }
    }
}
