using System;
using System.IO;
using System.Reflection;
using System.Threading;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Dao.Security;
using TellaLin.Dao.Users;
using TellaLin.MVVM.Controller;
using TellaLin.MVVM.EventAggregation;
using TellaLin.Wpf.Common.UI.NavigationEvents;
using Xunit;

namespace TellaLin.Tests.Programs
{
    /// <summary>
    /// The three WinForms programs' starts up to the logon, each in an application domain of its own
    /// (a kernel as fresh as the program's); the WPF part that follows does not run under Mono.
    /// </summary>
    public class StartTests
    {
        private class Start : MarshalByRefObject, IHandleMessage<NavigateToStartupUserProfile>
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

            /// <summary>
            /// The main client's Run up to the logon message, which this answers as the logon's view model does; then what the
            /// authentication holds after it and once the principal is set (user, password hash, permissions).
            /// </summary>
            public string LogOn()
            {
                Kernel.Instance = new ProgramTests.TestKernel();
                Kernel.Instance.EventAggregator.Subscribe(this);
                // A program starts with no principal; an earlier test's crosses into this domain with the call.
                var principal = Thread.CurrentPrincipal;
                Thread.CurrentPrincipal = new System.Security.Principal.GenericPrincipal(new System.Security.Principal.GenericIdentity(""), null);
                Assembly.Load("TelviLia").GetType("TellaLin.TelviLia.StartUp").GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                var afterLogon = IoC.Kernel.Get<TpAuthentication>().TpUser;
                var anna = new User { LogonName = "anna" };
                Thread.CurrentPrincipal = new TellaLinPrincipal(anna, new[] { "core@logon" }, new TellaLinIdentity(anna));
                var later = IoC.Kernel.Get<TpAuthentication>();
                Thread.CurrentPrincipal = principal;
                return string.Join(" ", afterLogon, later.TpUser, later.TpHashedPwd, string.Join(",", later.Permissions));
            }

            /// <summary>As EnterPasswordViewModel: reads the user to offer, fills in the one who signs in; answered false, Run ends here.</summary>
            public void Handle(NavigateToStartupUserProfile message)
            {
                Assert.NotNull(message.Authentication.TpUser);
                message.Authentication.TpUser = "anna";
                message.Authentication.TpHashedPwd = "5EBE2294ECD0E0F08EAB7690D2A6EE69";
                message.Action(message.Authentication, false);
            }
        }

        /// <summary>A start in a domain of its own.</summary>
        private static Start InDomain(string name) => (Start)AppDomain.CreateDomain(name, null, new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(typeof(StartTests).Assembly.Location) })
            .CreateInstanceAndUnwrap(typeof(Start).Assembly.FullName, typeof(Start).FullName);

        /// <summary>The holiday editor's and the profile manager's (the main client's is below, up to its logon).</summary>
        [Theory]
        [InlineData("TellaLin.HolidayEditor", "TellaLin.HolidayEditor.StartUp", "TellaLin.HolidayEditor.Core.TpHolidayServiceHoster")]
        [InlineData("TellaLin.Profiles", "TellaLin.TelviLia.StartUp", "TellaLin.Profiles.Core.TelnoRoServiceHoster")]
        public void StartBindsItsServicesAndOpensItsLocalHosts(string program, string startUp, string hoster)
        {
            var start = InDomain(program);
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

        /// <summary>The logon gets an authentication it can read and fill in; the client's later calls carry that signed-in one.</summary>
        [Fact]
        public void MainClientStartReachesTheLogonAndItsCallsCarryTheSignedInUser()
        {
            var start = InDomain("logon");
            try
            {
                Assert.Null(start.Failure("TelviLia", "TellaLin.TelviLia.StartUp", "TellaLin.TelviLia.Core.TpClientServiceHoster"));
                Assert.Equal("anna anna 5EBE2294ECD0E0F08EAB7690D2A6EE69 core@logon", start.LogOn());
            }
            finally
            {
                start.Stop("TelviLia", "TellaLin.TelviLia.Core.TpClientServiceHoster");
            }
        }
    }
}
