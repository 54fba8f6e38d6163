namespace TellaLin.Update
{
    using System;
    using System.Threading;
    using PrilaVia.Utils.IoC;

    /// <summary>
    /// Runs the update provider as a console process: starts the service hosts and timers, then waits until Ctrl+C.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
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
