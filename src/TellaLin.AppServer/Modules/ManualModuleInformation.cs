using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using TellaLin.Business;
using TellaLin.Enums.Modules;
using TellaLin.Web.Infrastructure;

namespace TellaLin.AppServer.Modules
{
	/// <summary>
	/// The module configuration.
	/// </summary>
	[Export(typeof(IModuleInformation))]
	public class ManualModuleInformation : IModuleInformation
	{
		#region Public Constructors

		public ManualModuleInformation()
		{
			// The version is taken from the assembly that defines BusinessServiceBase, not from
			// this module's own assembly, so it changes only when that assembly's version changes.
			// It is read once per instance, when MEF creates the export.
			ModuleVersion = new VersionInfo(typeof (BusinessServiceBase).Assembly.GetName().Version.ToString());
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets a value whether the module needs a full time configuration, otherwise false.
		/// </summary>
		public bool IsConfigurationRequired
		{
			get
			{
				return false;
			}
		}

		public bool IsFaulty(out string errorMessage)
		{
			errorMessage = string.Empty;

			return false;
		}

		/// <summary>
		/// Gets a value whether the module is deactivated, otherwise false.
		/// </summary>
		public bool IsDeactivated
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// The configuration url.
		/// </summary>
		public Uri ConfigurationUri
		{
			get
			{
				// A new Uri is built on each read, from an address resolved by PathHelper against
				// the running application.
				return new Uri(PathHelper.ToAbsoluteUrl("~/Manual/Config"));
			}
		}

		/// <summary>
		/// Gets the url to startup the module.
		/// </summary>
		public Uri StartupUri
		{
			get
			{
				return new Uri(PathHelper.ToAbsoluteUrl("~/Manual"));
			}
		}
		
		/// <summary>
		/// Gets the alternative installer link.
		/// </summary>
		public Uri AlternativeInstaller
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Gets the direct login link.
		/// </summary>
		public Uri DirectLoginUri
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Gets the licensing uri.
		/// </summary>
		public Uri LicensingUri
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// The module 32x32 pixel icon URI.
		/// </summary>
		public Uri ModuleIcon32X32
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// The module 64x64 pixel icon URI.
		/// </summary>
		public Uri ModuleIcon64X64
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Gets the module version.
		/// </summary>
		public VersionInfo ModuleVersion
		{
			get;
			private set;
		}
		
		#endregion

		#region Public Methods

		/// <summary>
		/// Gets the translated name of the module.
		/// </summary>
		/// <returns>
		/// Returns the name of the module.
		/// </returns>
		public string GetModuleName(CultureInfo culture)
		{
			// The culture argument is not used; the name comes from the resource lookup's current
			// UI culture.
			return Resources.Manuals.ModuleName;
		}

		/// <summary>
		/// Gets the menu entries.
		/// </summary>
		/// <returns>
		/// Returns the available menu entries.
		/// </returns>
		public List<Tuple<string, Uri>> GetMenuEntries(CultureInfo culture, bool isAuthenticated)
		{
			// Holds a single entry that reuses StartupUri, so the menu link and the start address
			// stay the same. The culture and isAuthenticated arguments are ignored, so every
			// caller gets the same entry.
			return new List<Tuple<string, Uri>>
			{
				new Tuple<string, Uri>(Resources.Manuals.Dokumentation, StartupUri),
			};
		}

		#endregion

		#region IModuleInformation Member

		public string ModuleKey
		{
			get
			{
				// The key is returned as a fixed string, so every instance reports the same key.
				return "TpManuals";
			}
		}

		public IModuleSetup ModuleSetup
		{
			get
			{
				// Returns null, so the module has no setup step.
				return null;
			}
		}

		public ModuleType ModuleType
		{
			get
			{
				return ModuleType.Standard;
			}
		}
		#endregion
	}
}
