/*
 * Exposes scheduling and sanity-check settings read from a registry on top of ServerSettings, and
 * wires them into the Ninject kernel. Register binds IRegistry to AppServerSection only for
 * injection into AppSettings, binds AppSettings as a singleton, and rebinds
 * IApplicationServerSettings to it. Each property reads the registry on every access, so changed
 * values apply on the next read.
 */
namespace TellaLin.Update
{
    using System;
    using PrilaVia.Utils.IoC;
    using PrilaVia.Utils.Mapping;
    using Module.Infrastructure.Configuration;
    using Ninject.Syntax;
    using PrilaVia.Utils.Registry;

    public class AppSettings : ServerSettings
    {
        public const string ORIGIN = "Update Provider";

        public static void Register ()
        {
            // Any binding happens only when Mapper.TryRegister accepts this type's full name;
            // otherwise the method returns without touching the kernel.
            if (!Mapper.TryRegister (typeof (AppSettings).FullName))
            {
                return;
            }
            // The WhenInjectedInto condition limits AppServerSection to the registry this class
            // receives, leaving other IRegistry consumers unaffected.
            IoC.Kernel.Bind<IRegistry> ().To<AppServerSection> ().WhenInjectedInto<AppSettings> ().InSingletonScope ();
            IoC.Kernel.Bind<AppSettings> ().ToSelf ().InSingletonScope ();
            IoC.Kernel.Rebind<IApplicationServerSettings> ().To<AppSettings> ().InSingletonScope ();
        }

        public AppSettings(IRegistry registry)
            : base (registry)
        {
        }

        /// <summary>
        /// The numeric default is in minutes, so 5 gives a five-minute period.
        /// </summary>
        public TimeSpan SanityPeriod => TimeSpan.FromMinutes (this.Registry.GetValue ("SanityPeriod", 5));

        /// <summary>
        /// "19:45" parses to 19 hours 45 minutes; a stored string TimeSpan.Parse rejects throws
        /// FormatException when the property is read.
        /// </summary>
        public TimeSpan SyncMobileDevicesTime => TimeSpan.Parse (this.Registry.GetValue ("MobileSyncTime", "19:45"));

        /// <summary>
        /// "4:00" parses to four hours, a length rather than a time of day.
        /// </summary>
        public TimeSpan SyncMobileDevicesSpan => TimeSpan.Parse (this.Registry.GetValue ("MobileSyncSpan", "4:00"));

        public TimeSpan RecalcSummaryTime => TimeSpan.Parse (this.Registry.GetValue ("RecalcTime", "22:00"));

        public TimeSpan SupportResetTime => TimeSpan.Parse (this.Registry.GetValue ("ResetTime", "22:15"));

        public TimeSpan CoreTmeViolationCheckTime => TimeSpan.Parse (this.Registry.GetValue ("CoreTimeViolation", "00:05"));

        public TimeSpan StartCoreTimeViolationDueTime => TimeSpan.FromMinutes (this.Registry.GetValue ("StartCoreDueTime", 5));

        /// <summary>
        /// The default 240 minutes equals four hours.
        /// </summary>
        public TimeSpan EndCoreTimeViolationDueTime => TimeSpan.FromMinutes (this.Registry.GetValue ("EndCoreDueTime", 240));

        public TimeSpan FireAndHireCheckTime => TimeSpan.Parse (this.Registry.GetValue ("FireAndHireCheckTime", "00:30"));

        public TimeSpan ProjectAssignmentCheckTime => TimeSpan.Parse (this.Registry.GetValue ("ProjectAssignmentCheckTime", "00:35"));
    }
}
