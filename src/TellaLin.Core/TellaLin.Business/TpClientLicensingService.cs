/*
 * Licensing service that verifies license keys through a method taken from an assembly embedded as
 * a resource, plus its Ninject bindings. The static constructor loads that assembly once and
 * caches the method. InitBinding binds ILicensingService to a cached wrapper that receives this
 * class, both scoped per joined application-key string, and a singleton cache. Verification reads
 * out-values from the invoked parameter array and compares registered users to the licensed count.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using Ninject.Activation;
using TellaLin.Business.CachedServices;
using TellaLin.Business.DataAccess;
using TellaLin.Common.DataAccess;
using TellaLin.Enums.Core;
using TellaLin.Interfaces.LicensingService;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business {
	public class TpClientLicensingService : LicensingServiceBase {
		public TpClientLicensingService(String[] applicationKeys, ILicenseStorage licenseStorage,
			Func<ITellaLinConnection, ITransaction> transactionFunc = null)
			: base(applicationKeys, TestlicenseDuration, null, licenseStorage, transactionFunc) {
		}

		/// <summary>
		/// A missing resource throws here, so any first use of the type fails.
		/// </summary>
		static TpClientLicensingService() {
			var embeddedAssembly = typeof(Factory).Assembly.GetManifestResourceStream("TellaLin.Business.Resources.TpRegister.dll");
			if (embeddedAssembly == null) {
				throw new InvalidDataException("TellaLin.Business.Resources.TpRegister.dll not found.");
			}

			var assemblyBytes = new Byte[embeddedAssembly.Length];
			embeddedAssembly.Read(assemblyBytes, 0, (int)embeddedAssembly.Length);
			verifyLicense = Assembly.Load(assemblyBytes).GetType("TpRegister.Registration").GetMethod("VerifyApplicationLicense", BindingFlags.Static | BindingFlags.Public);
		}

		/// <summary>
		/// Passed to the base as the test-license duration.
		/// </summary>
		private static readonly Int32? TestlicenseDuration = 30;
		private static MethodInfo verifyLicense;
		public const string APP_KEY = "applicationKeys";

		/// <summary>
		/// GetOrAdd returns the same object for the same joined keys, so Ninject reuses one
		/// instance per key set; keys {"A","B"} give scope "A, B".
		/// </summary>
		public static ConcurrentDictionary<String, Object> LicensingScope = new ConcurrentDictionary<String, Object>();

		public static void InitBinding() {
			IoC.Kernel.Bind<ILicensingService>()
				.To<CachedTpClientLicensingService>()
				.InScope(context => {
					// The application-keys parameter must be supplied; First throws otherwise.
					var key = string.Join(", ", (String[])context.Parameters.First(p => p.Name == APP_KEY).GetValue(context, context.Request.Target));
					return LicensingScope.GetOrAdd(key, new Object());
				})
				.WithConstructorArgument(APP_KEY, (IContext context, Ninject.Planning.Targets.ITarget target) => context.Parameters.First(p => p.Name == APP_KEY).GetValue(context, target));

			// Applies only when injected into the cached service, which wraps this implementation.
			IoC.Kernel.Bind<ILicensingService>()
				.To<TpClientLicensingService>()
				.WhenInjectedInto<CachedTpClientLicensingService>()
				.InScope(context => {
					var key = string.Join(", ", (String[])context.Parameters.First(p => p.Name == APP_KEY).GetValue(context, context.Request.Target));
					return LicensingScope.GetOrAdd(key, new Object());
				})
				.WithConstructorArgument(APP_KEY, (IContext context, Ninject.Planning.Targets.ITarget target) => context.Parameters.First(p => p.Name == APP_KEY).GetValue(context, target));
			
			// Singleton cache fixed to the TimeWarrior keys, built with no inner service.
			IoC.Kernel.Bind<ILicensingServiceCache>()
				.To<CachedTpClientLicensingService>()
				.InSingletonScope()
				.WithConstructorArgument(APP_KEY, ProductLineHelper.ToApplicationKeys(ProductLine.TimeWarrior))
				.WithConstructorArgument("serviceImpl", (ILicensingService)null);
		}

		protected override void VerifyApplicationLicense(ITellaLinConnection connection, String licensedFor, String licenseKey, out String applicationKey, out Int32 licenseCount, out Int32 licenseUsed, out DateTime validUntil,
			out String validForVersion) {
			// Slots 2 to 5 are placeholders; after Invoke the array holds the values the method
			// wrote back to its by-ref parameters.
			Object[] paramArray = {licensedFor, licenseKey, String.Empty, 0, TimeHelper.Today, String.Empty};
			if (!(Boolean)verifyLicense.Invoke(null, paramArray)) {
				throw new ApplicationLicenseException(licensedFor, licenseKey);
			}

			applicationKey = (String)paramArray[2];
			licenseCount = (Int32)paramArray[3];
			validUntil = (DateTime)paramArray[4];
			validForVersion = (String)paramArray[5];

			licenseUsed = LicenseStorage.CountRegisteredUsersOnApplicationLicense(connection, applicationKey, licenseKey);
			// Equal counts pass: count 5 with 5 used is accepted, 6 used throws.
			if (licenseUsed > licenseCount) {
				throw new ApplicationLicenseException(licensedFor, licenseKey);
			}
		}
	}
}
