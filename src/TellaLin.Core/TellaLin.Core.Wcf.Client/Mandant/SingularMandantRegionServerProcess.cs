/*
 * Takes an exclusive lock for one database: a named mutex whose name comes from the connection
 * string's hash code. It waits up to a timeout, logs and throws if it cannot get the lock, and
 * Dispose releases it. The two constructors differ only in where the connection string and the
 * logged token come from, a mandant configuration or a connection. Dispose is virtual so derived
 * regions can release their own lock as well, and it must run on the thread that acquired the
 * mutex.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;

using PrilaVia.Utils.IoC;

using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Core.Wcf.Client.Mandant
{
	public class SingularMandantRegionServerProcess : IDisposable
	{
		//avoid changes due to backward compatibility
		private const string MUTEX_NAME = "SingularMandantRegion:{0}";

		private Mutex globalMutex;
		private static MutexSecurity mutexSecurity;

		static SingularMandantRegionServerProcess()
		{
			// Grants Modify and Synchronize to authenticated users, so processes under other
			// accounts can open, wait on and release the same named mutex.
			MutexAccessRule rule = new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null), MutexRights.Modify | MutexRights.Synchronize, AccessControlType.Allow);
			mutexSecurity = new MutexSecurity ();
			mutexSecurity.AddAccessRule (rule);
		}

		private readonly bool lockWasTaken;
		private readonly string mutexName;
		private readonly string customerToken;
		private readonly TimeSpan lockTimeOut = TimeSpan.FromMinutes(10);


		public SingularMandantRegionServerProcess (IMandantenConfiguration configuration, TimeSpan? optionalLockTimeOut = null)
		{
			try {
				// A null connection string formats as an empty argument, giving the name
				// "SingularMandantRegion:", so every such configuration shares one lock.
				mutexName = string.Format(MUTEX_NAME, configuration.ConnectionString?.GetHashCode());
				customerToken = configuration.CustomerToken;
				// lockWasTaken is true only if this call created the mutex and thereby owns it. An
				// existing mutex must be waited for.
				globalMutex = new Mutex(true, mutexName, out lockWasTaken, mutexSecurity);

				if (!lockWasTaken)
					lockWasTaken = globalMutex.WaitOne(optionalLockTimeOut ?? lockTimeOut);

				if (lockWasTaken)
					IoC.TechLogService.LogMethodResult(GetType(), "Acquire Region: " + customerToken);
				else
					throw new Exception("SingularMandantRegionServerProcess: Not able to acquire lock for " + customerToken);
			}
			catch (Exception ex)
			{
				IoC.TechLogService.LogError(GetType(), "Can't lock " + customerToken + ": " + ex.Message);
				throw;
			}
		}

		public SingularMandantRegionServerProcess (ITellaLinConnection connection, TimeSpan? optionalLockTimeOut = null)
		{
			try {
				mutexName = string.Format  (MUTEX_NAME, connection.ConnectionString.GetHashCode());
				customerToken = connection.DatabaseName;
				globalMutex = new Mutex(true, mutexName, out lockWasTaken, mutexSecurity);

				if (!lockWasTaken)
					lockWasTaken = globalMutex.WaitOne(optionalLockTimeOut ?? lockTimeOut);

				if (lockWasTaken)
					IoC.TechLogService.LogMethodResult(GetType(), "Acquire Region: " + customerToken);
				else
					throw new Exception("SingularMandantRegionServerProcess: Not able to acquire lock for " + customerToken);
			}
			catch (Exception ex)
			{
				IoC.TechLogService.LogError(GetType(), "Can't lock " + customerToken + ": " + ex.Message);
				throw;
			}
		}

		public virtual void Dispose ()
		{
			if (lockWasTaken) {
				IoC.TechLogService.LogMethodResult(GetType(), "Free Region: " + customerToken);
				globalMutex?.ReleaseMutex();
			}
			globalMutex?.Dispose();
			globalMutex = null;
		}
	}
}
