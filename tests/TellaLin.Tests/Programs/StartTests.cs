using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;

namespace TellaLin.Tests.Programs
{
    /// <summary>
    /// The three WinForms programs' starts up to the logon, each in an application domain of its own
    /// (a kernel as fresh as the program's); the WPF part that follows does not run under Mono.
    /// </summary>
    public class StartTests
    {
        private class Start : MarshalByRefObject
        {
            /// <summary>Null once the hosts are open, else what stopped the start (its exception does not cross domains).</summary>
            public string Failure(string program, string startUp, string hoster)
            {
                var assembly = Assembly.Load(program);
                try
                {
                    assembly.GetType(startUp).GetMethod("InitializeClientHost", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                }
                catch (TargetInvocationException e)
                {
                    return e.InnerException.ToString();
                }
                // The host thread sets IsRunning just after it lets the start go on.
                var isRunning = assembly.GetType(hoster).GetProperty("IsRunning");
                return SpinWait.SpinUntil(() => (bool)isRunning.GetValue(null), TimeSpan.FromSeconds(10)) ? null : "hosts not open";
            }

            public void Stop(string program, string hoster) => Assembly.Load(program).GetType(hoster).GetMethod("Stop").Invoke(null, null);
        }

        [Theory]
        [InlineData("TelviLia", "TellaLin.TelviLia.StartUp", "TellaLin.TelviLia.Core.TpClientServiceHoster")]
        [InlineData("TellaLin.HolidayEditor", "TellaLin.HolidayEditor.StartUp", "TellaLin.HolidayEditor.Core.TpHolidayServiceHoster")]
        [InlineData("TellaLin.Profiles", "TellaLin.TelviLia.StartUp", "TellaLin.Profiles.Core.TelnoRoServiceHoster")]
        public void StartBindsItsServicesAndOpensItsLocalHosts(string program, string startUp, string hoster)
        {
            var domain = AppDomain.CreateDomain(program, null, new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(typeof(StartTests).Assembly.Location) });
            var start = (Start)domain.CreateInstanceAndUnwrap(typeof(Start).Assembly.FullName, typeof(Start).FullName);
            try
            {
                Assert.Null(start.Failure(program, startUp, hoster));
            }
            finally
            {
                // The domain stays: its hosts close after Stop returns, and Mono crashes when it unloads a domain
                // whose threads still run.
                start.Stop(program, hoster);
            }
        }
    }
}
