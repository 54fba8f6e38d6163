/*
 * Describes the core module to the host, which finds it through the MEF export of
 * ITechModuleInformation. It checks a technical account by comparing the given password with a
 * SHA-1 hash built from today's date and a module key. It builds the database update services by
 * walking every value of the update enum and resolving each one through the IoC kernel. It also
 * returns the database provider from the factory and maps a user-group name to permission strings.
 * Most members resolve their collaborators from IoC.Kernel when they are called, so the kernel
 * must be configured before use.
 */
namespace TellaLin.Business
{
	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using System.Linq;
	using PrilaVia.Utils;
	using PrilaVia.Utils.IoC;
	using TellaLin.Business.Updates;
	using TellaLin.Enums.Core;
	using TellaLin.Enums.Users;
	using TellaLin.Facade;
	using TellaLin.Interfaces.MailingService;
	using TellaLin.Module.Infrastructure.Configuration;
	using TellaLin.Module.Infrastructure.DatabaseProvider;
	using TellaLin.Module.Infrastructure.UpdateService;
	using TellaLinUpdates = TellaLin.Facade.UpdateTo;
	using CoreUpdates = TellaLin.Business.Updates;

	/// <summary>
	/// Provides technical information about the Core module
	/// </summary>
	[Export(typeof(ITechModuleInformation))]
	public class CoreModuleInformation : ITechModuleInformation
	{
		/// <summary>
		/// The unique key of the module. This key can be used for filtering related authorization keys, etc.
		/// </summary>
		public const string MODULE_KEY = "TpCoreDb";

		/// <summary>
		/// The unique key of the module. This key can be used for filtering related authorization keys, etc.
		/// </summary>
		public string ModuleKey => MODULE_KEY;

		/// <summary>
		/// The only account name IsTechnicalUserValid accepts. The != comparison is ordinal and
		/// case-sensitive, so a name that differs only in letter case is rejected.
		/// </summary>
		private const string BACKGROUND_USER = "tp_background";

		/// <summary>
		/// Determines whether the specified technical account is a valid one.
		/// </summary>
		public bool IsTechnicalUserValid(string technicalUser, string password)
		{
			// Other names are rejected before any IoC lookup or hashing takes place.
			if (technicalUser != BACKGROUND_USER)
				return false;

			var key = IoC.Kernel.Get<ITechnicalAccounts>().GetModulePasswordKey(this.ModuleKey);
			// The invariant culture's short date pattern is month/day/year, so the text does not
			// depend on the server's locale. Because it uses today's date, a password computed on
			// the previous day stops matching after midnight.
			var dateInInvariantCulture = TimeHelper.Today.ToString(System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat.ShortDatePattern, System.Globalization.CultureInfo.InvariantCulture);
			// The hash input is the date, then the key, then the date again. The comparison is an
			// exact string match, so the caller must produce the same letter casing as
			// GetSha1Hash.
			return password == AuthentificationHelper.GetSha1Hash(dateInInvariantCulture + key + dateInInvariantCulture);
		}

		/// <summary>
		/// All the update to Updates, strictly ordered by dependencies.
		/// </summary>
		public IEnumerable<IUpdateService> GetUpdateServices()
		{
			var updates = new List<IUpdateService>();

			// Enum.GetValues returns the members sorted by their underlying numeric value, not by
			// declaration order. The update sequence therefore depends on the enum's numbers.
			// Every member must have a case in UpdateService, otherwise the default branch throws
			// and the whole list fails.
			foreach (TellaLinUpdates updateTo in System.Enum.GetValues(typeof(TellaLinUpdates)))
				updates.Add((IUpdateService)UpdateService(updateTo));

			return updates;
		}

		/// <summary>
		/// Maps one update enum value to its concrete update class, resolved from the kernel. A new
		/// enum member needs a matching case here. The explicit cast in GetUpdateServices throws
		/// InvalidCastException if the resolved class does not implement the infrastructure
		/// IUpdateService.
		/// </summary>
		internal static TellaLin.Interfaces.UpdateService.IUpdateService UpdateService(TellaLinUpdates updateTo)
		{
			TellaLin.Interfaces.UpdateService.IUpdateService updateService;
			switch (updateTo)
			{
				case TellaLinUpdates.Initial:
					updateService = IoC.Kernel.Get<CoreUpdates.InitialDatabaseSetup>();
					break;

				case TellaLinUpdates.v190:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo190>();
					break;

				case TellaLinUpdates.v191:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo191>();
					break;

				case TellaLinUpdates.v193:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo193>();
					break;

				case TellaLinUpdates.v194:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo194>();
					break;

				case TellaLinUpdates.v195:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo195>();
					break;

				case TellaLinUpdates.v197:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo197>();
					break;

				case TellaLinUpdates.v230:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo230>();
					break;

				case TellaLinUpdates.v260:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo260>();
					break;

				case TellaLinUpdates.v270:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo270>();
					break;

				case TellaLinUpdates.v280:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo280>();
					break;

				case TellaLinUpdates.v290:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo290>();
					break;

				case TellaLinUpdates.v291:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo291>();
					break;

				case TellaLinUpdates.v320:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo320>();
					break;

				case TellaLinUpdates.v330:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo330>();
					break;

				case TellaLinUpdates.v340:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo340>();
					break;

				case TellaLinUpdates.v341:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo341>();
					break;

				case TellaLinUpdates.v350:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo350>();
					break;

				case TellaLinUpdates.v351:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo351>();
					break;

				case TellaLinUpdates.v360:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo360>();
					break;

				case TellaLinUpdates.v370:

					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo370>();
					break;

				case TellaLinUpdates.v380:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo380>();
					break;

				case TellaLinUpdates.v381:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo381>();
					break;

				case TellaLinUpdates.v390:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo390>();
					break;

				case TellaLinUpdates.v410:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo410>();
					break;

				case TellaLinUpdates.v420:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo420>();
					break;

				case TellaLinUpdates.v430:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo430>();
					break;

				case TellaLinUpdates.v431:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo431>();
					break;

				case TellaLinUpdates.v432:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo432>();
					break;

				case TellaLinUpdates.v460:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo460>();
					break;

				case TellaLinUpdates.v461:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo461>();
					break;

				case TellaLinUpdates.v470:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo470>();
					break;

				case TellaLinUpdates.v480:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo480>();
					break;

				case TellaLinUpdates.v490:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo490>();
					break;

				case TellaLinUpdates.v510:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo510>();
					break;

				case TellaLinUpdates.v520:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo520>();
					break;

				case TellaLinUpdates.v530:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo530>();
					break;

				case TellaLinUpdates.v540:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo540>();
					break;

				case TellaLinUpdates.v550:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo550>();
					break;

				case TellaLinUpdates.v560:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo560>();
					break;

				case TellaLinUpdates.v570:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo570>();
					break;

				case TellaLinUpdates.v580:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo580>();
					break;

				case TellaLinUpdates.v590:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo590>();
					break;

				case TellaLinUpdates.v610:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo610>();
					break;

				case TellaLinUpdates.v620:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo620>();
					break;

				case TellaLinUpdates.v630:
					updateService = IoC.Kernel.Get<CoreUpdates.UpdateTo630>();
					break;

				// Any value without a case ends here. When reached through GetUpdateServices, a
				// single unmapped member aborts the entire update list.
				default:
					throw new System.NotSupportedException("An update to " + updateTo + " is not supported anymore.");
			}
			return updateService;
		}

		/// <summary>
		/// Gets an instance of a wrapper to instantiate the database.
		/// </summary>
		public IDatabaseProvider GetDatabaseProvider()
		{
			// No kernel lookup is made here; the provider comes straight from Factory.
			return Factory.DatabaseProvider;
		}

		/// <summary>
		/// Evaluates the allowed functions for the given user group.
		/// </summary>
		/// <param name="userGroup">The user group.</param>
		public IEnumerable<string> EvaluateAllowedFunctions(string userGroup)
		{
			// The registry is resolved before the group is parsed, so the lookup happens even for
			// unknown groups, although only the Assistant case uses it.
			var mailServiceRegistry = IoC.Kernel.Get<IMailServiceRegistry>();

			// Enum.TryParse is case-sensitive and also accepts numeric text. A number that matches
			// no named member parses successfully and then falls through to the default branch.
			// Null or unparseable text yields no rights.
			if (!System.Enum.TryParse(userGroup, out UserRights group))
				return new string[] { };

			switch (group)
			{
				case UserRights.Inactive:
				case UserRights.None:
					// Inactive and None receive an empty list rather than null, so callers can
					// enumerate the result without checking.
					return new string[] { };

				case UserRights.View:
					return Permissions.ImportantViewRights;

				case UserRights.Edit:
					return Permissions.ImportantEditRights;

				// Full and Manager share the same set of rights.
				case UserRights.Full:
				case UserRights.Manager:
					return Permissions.ImportantFullRights;

				// HumanResource and CompetenceManagement share the same set of rights.
				case UserRights.HumanResource:
				case UserRights.CompetenceManagement:
					return Permissions.ImportantHumanResourceRights;

				case UserRights.HumanResourceAndProjectManagement:
					return Permissions.ImportantHumanResourceAndProjectManagerRights;

				// Admin and SystemAdmin, together with the two groups noted below, all receive the
				// admin rights.
				case UserRights.Admin:
				case UserRights.SystemAdmin:
				// The background account (baseline tp_background) works as the administrator.
				case UserRights.TellaLinAppUser:
				// The administrator level that AdminService.StartItSupport gives the support account.
				case UserRights.UserAdministrator:
					return Permissions.ImportantAdminRights;

				case UserRights.PrivacyOffice:
					return Permissions.ImportantPrivacyOfficeRights;

				case UserRights.Assistant:
					// When the registry's ExtendedAssistantRights flag is set, "projects@seeall"
					// is appended to a new array. Otherwise the assistant rights are returned as
					// they are.
					return mailServiceRegistry.ExtendedAssistantRights ? Permissions.ImportantAssistantRights.Concat(new[] { "projects@seeall" }).ToArray() : Permissions.ImportantAssistantRights;

				// Any UserRights member without its own case grants nothing.
				default:
					return new string[] { };
			}
		}
	}
}
