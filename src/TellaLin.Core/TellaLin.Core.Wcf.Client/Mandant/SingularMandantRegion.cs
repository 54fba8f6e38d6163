/*
 * Holds a fixed-name mutex on top of the per-connection lock that the base constructor takes, so
 * at most one such region is open at a time among processes that open this name. While it holds
 * the lock, it rebinds the IoC kernel's IMandantenConfiguration to the given configuration.
 * Dispose it on the thread that created it, because a mutex is owned by the thread that acquired
 * it.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;

using PrilaVia.Utils.IoC;

using TellaLin.Module.Infrastructure.Configuration;

namespace TellaLin.Core.Wcf.Client.Mandant
{
	public class SingularMandantRegion : SingularMandantRegionServerProcess
	{
		private const string MUTEX_NAME = "SingularMandantRegion";

		private Mutex globalMutex;
		private static MutexSecurity mutexSecurity;

		static SingularMandantRegion()
		{
			MutexAccessRule rule = new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null), MutexRights.Modify | MutexRights.Synchronize, AccessControlType.Allow);
			mutexSecurity = new MutexSecurity ();
			mutexSecurity.AddAccessRule (rule);
		}

		private readonly bool lockWasTaken;
		private readonly string mutexName;
		private readonly string customerToken;
		private readonly TimeSpan lockTimeOut = TimeSpan.FromMinutes(10);


		public SingularMandantRegion (IMandantenConfiguration configuration, TimeSpan? optionalLockTimeOut = null) : base (configuration, optionalLockTimeOut)
		{
			try {
				mutexName = MUTEX_NAME;
				customerToken = configuration.CustomerToken;
				// The out flag is true only when this call created the mutex and so owns it. If
				// the name already existed, no ownership is granted and the wait below is needed.
				// A null timeout means ten minutes.
				globalMutex = new Mutex(true, mutexName, out lockWasTaken, mutexSecurity);

				if (!lockWasTaken)
					lockWasTaken = globalMutex.WaitOne(optionalLockTimeOut ?? lockTimeOut);

				if (lockWasTaken)
				{
					IoC.TechLogService.LogMethodResult(GetType(), "Acquire Region: " + customerToken + "-" + mutexName);
					IoC.Kernel.Rebind<IMandantenConfiguration>().ToConstant(configuration);
				}
				else
					throw new Exception("SingularMandantRegion: Not able to acquire lock for " + customerToken);
			}
			catch (Exception ex)
			{
				IoC.TechLogService.LogError(GetType(), "Can't lock " + customerToken + ": " + ex.Message);
				// This undoes the base lock, which was taken before this body ran, because a
				// throwing constructor leaves the caller no object to dispose.
				base.Dispose();
				if (lockWasTaken)
					globalMutex.ReleaseMutex();
				globalMutex?.Dispose();
				globalMutex = null;
				throw;
			}
		}

		public override void Dispose ()
		{
			base.Dispose();
			if (lockWasTaken) {
				IoC.TechLogService.LogMethodResult(GetType(), "Free Region: " + customerToken);
				IoC.Kernel.Unbind<IMandantenConfiguration>();
				globalMutex?.ReleaseMutex();
			}
			globalMutex?.Dispose();
			globalMutex = null;
		}
	}
}
