/*
 * Hands out a stable GUID per module key, kept in the Accounts section of TellaLin.ini.
 * InitBindings binds the class as a singleton and gives it an IRegistry only it receives. The
 * first request for a key creates and stores a GUID, and later requests return that stored value.
 */
namespace TellaLin.Module.Infrastructure.Configuration
{
	using System;
	using PrilaVia.Utils.IoC;
	using PrilaVia.Utils.Mapping;
	using PrilaVia.Utils.Registry;
	using Ninject;

	public class TechnicalAccounts : ITechnicalAccounts
	{
		#region Contructors and initializiation
		public TechnicalAccounts(IRegistry registry)
		{
			Registry = registry;
		}

		public static void InitBindings()
		{
			// Bindings are added only when TryRegister accepts this type's full name; otherwise
			// the method returns without binding.
			if (!Mapper.TryRegister(typeof(TechnicalAccounts).FullName))
			{
				return;
			}
			// Register settings access object
            IoC.Kernel.Bind<IRegistry>().To<AccountsServerSection>().WhenInjectedInto<TechnicalAccounts>();
			IoC.Kernel.Bind<ITechnicalAccounts>().To<TechnicalAccounts>().InSingletonScope();
		}
		#endregion

		#region Properties

        private IRegistry Registry { get; set; }
        #endregion

		#region ITechnicalAccounts

        /// <summary>
        /// Gets the registered GUID for a module key or creates a new one and returns it if there was no GUID.
        /// </summary>
        public string GetModulePasswordKey(string moduleKey)
        {
            Guid persistedGuid;
            string persistedKey = Registry.GetValue(moduleKey, string.Empty);
            // A stored value is reformatted through Guid.ToString, so any accepted notation comes
            // back in the standard lowercase hyphenated form.
            if (Guid.TryParse(persistedKey, out persistedGuid))
            {
                return persistedGuid.ToString();
            }
            // A missing or unparsable value is replaced by a new GUID, which is written before it
            // is returned so the next call finds it.
            persistedGuid = Guid.NewGuid();
            Registry.SetValue(moduleKey, persistedGuid.ToString());
            return persistedGuid.ToString();
        }

		#endregion

        #region Nested classes

        public class AccountsServerSection : RegistryBase
        {
            public AccountsServerSection()
                : base(Environment.SpecialFolder.CommonApplicationData, "TellaLin\\TellaLin.ini", "Accounts", true)
            {
            }
        }
        #endregion
    }
}
