/*
 * Polls the logging service's sanity call on a timer and keeps the outcome in IsAlive. Start and
 * Stop only switch the timer; each tick sends an asynchronous request, and its callback later sets
 * IsAlive.
 */
using System.Timers;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Watcher.Core;

namespace TellaLin.Watcher.Services
{
    /// <summary>
    /// Asks the logging service every <see cref="NorneRexKernel.HeartbeatTimerConfig"/> milliseconds
    /// whether it answers; <see cref="IsAlive"/> holds the last answer.
    /// </summary>
    public class HeartbeatService
    {
        /// <summary>
        /// System.Timers.Timer repeats by default and raises Elapsed on a pool thread.
        /// </summary>
        private readonly Timer timer = new Timer(NorneRexKernel.HeartbeatTimerConfig);

        public HeartbeatService()
        {
            timer.Elapsed += (sender, args) => Beat();
        }

        public static void InitBinding()
        {
            IoC.Kernel.Bind<HeartbeatService>().ToSelf().InSingletonScope();
        }

        /// <summary>
        /// False until the first answer arrives.
        /// </summary>
        public bool IsAlive { get; private set; }

        public void Start()
        {
            timer.Start();
        }

        public void Stop()
        {
            timer.Stop();
        }

        private void Beat()
        {
            // The request is not awaited; a slow answer can arrive after the next tick, and
            // whichever callback runs last sets the value.
            IoC.Kernel.Get<TimeEntryLoggingServiceDelegate>()(s => s.BeginSanity(async =>
            {
                TpFault fault = null;
                try
                {
                    s.EndSanity(out fault, async);
                    // True only when the call completes without a fault; any exception, such as a
                    // lost connection, sets it to false.
                    IsAlive = fault == null;
                }
                catch (System.Exception)
                {
                    IsAlive = false;
                }
            }, null));
        }
    }
}
