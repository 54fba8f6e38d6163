/*
 * Provides update-check timing and the last checked version for each module, read from and written
 * to a registry section that AppUpdateSection opens on a file under the common application data
 * folder. InitBindings must run before UpdateSettings is resolved so that the container supplies
 * that section.
 */
using System;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Registry;
using Ninject.Syntax;

namespace TellaLin.Update
{
    public partial class UpdateSettings
    {
        public IRegistry Registry { get; }

        public UpdateSettings(IRegistry registry)
        {
            Registry = registry;
        }

        /// <summary>
        /// Registriert die Bindungen auf dem DI-Container
        /// </summary>
        public static void InitBindings()
        {
            // This binding applies only when injecting into UpdateSettings, so other IRegistry
            // consumers keep their own bindings.
            IoC.Kernel.Bind<IRegistry>().To<AppUpdateSection>().WhenInjectedInto<UpdateSettings>().
                InSingletonScope();
            IoC.Kernel.Bind<UpdateSettings>().ToSelf().InSingletonScope();
        }

        /// <summary>
        /// Values are in minutes; a missing key gives 180 (3 hours) here and 1440 (one day) for
        /// Period.
        /// </summary>
        public TimeSpan DueTime => TimeSpan.FromMinutes(Registry.GetValue<int>("DueTime", 180));
        public TimeSpan Period => TimeSpan.FromMinutes(Registry.GetValue<int>("Period", 1440));

        public string GetLastCheckedVersion(string module)
        {
            // "Main App" becomes the key "Main_App", and SetLastCheckedVersion uses the same
            // mapping.
            var moduleKey = module.Replace(' ', '_');
            return Registry.GetValue(moduleKey, string.Empty);
        }

        public void SetLastCheckedVersion(string module, string version)
        {
            var moduleKey = module.Replace(' ', '_');
            Registry.SetValue(moduleKey, version);
        }

        public class AppUpdateSection : RegistryBase
        {
            public AppUpdateSection() : base(Environment.SpecialFolder.CommonApplicationData, @"TellaLin\TellaLin.ini", "UpdateCheck", true)
            {
            }
        }
    }
}
