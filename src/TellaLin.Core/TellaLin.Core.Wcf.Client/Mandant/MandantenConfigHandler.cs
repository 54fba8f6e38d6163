/*
 * Keeps the process-wide list of tenant entries, each mapping a base URL and customer token to a
 * database connection string, and answers lookups by URL or by token. The list is loaded from a
 * JSON file under the common application data folder; when that yields nothing, it is built from
 * sections of TellaLin.ini instead. A file watcher reloads the list and raises
 * OnMandantenteConfigurationUpdate whenever that file is changed or created. Add, edit and delete
 * change the list in memory and then write the whole list back. A static reader/writer lock guards
 * the list: reloads and changes take the write lock, lookups take the read lock, and the private
 * lookup helpers expect the caller to hold it already.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices.ActiveDirectory;
using System.IO;
using System.Linq;
using System.Threading;
using Action = System.Action;

using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using PrilaVia.Utils.Mapping;
using PrilaVia.Utils.Registry;

using Ninject;

using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.DatabaseProvider;


namespace TellaLin.Core.Wcf.Client.Mandant
{
	/// <summary>
	/// Configuration file for mapping of Url and Customer Name
	/// </summary>
	/// <example>
	/// <add name="http://localhost/demo/CoreSerivces/" connectionString="string2" />
	/// <add name="http://localhost/customer1/CoreSerivces/" connectionString="string1"/>
	/// </example>
	public class MandantenConfigHandler : IMandantenConfigHandler
	{
		#region Non-Public Static Fields

		/// <summary>
		/// Static, so every instance shares one lock. It is created without recursion, so a thread
		/// holding it must not enter it again; this is why the Private* helpers take no lock
		/// themselves.
		/// </summary>
		private static readonly ReaderWriterLockSlim ConfigReaderWriterLock = new ReaderWriterLockSlim();
		/// <summary>
		/// Full path of the tenant list: the file that changes are saved to and the only file the
		/// watcher observes.
		/// </summary>
		private static readonly string dbConnectionFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"TellaLin\dbConnections.json");
		#endregion Non-Public Static Fields

		#region Non-Public Fields

		private PrilaVia.Utils.IJsonFileHandler JsonFileHandler { get; }
		private PrilaVia.Utils.Logging.ITechLogService TechLogService { get; }

		private FileSystemWatcher registryWatcher;

		#endregion Non-Public Fields

		/// <summary>
		/// Binds the configuration type and binds the handler as a singleton, so resolutions
		/// through the kernel share one list and one watcher. When Mapper.TryRegister returns false
		/// for this type's full name, nothing is bound.
		/// </summary>
		public static void Init()
		{
			if(!Mapper.TryRegister(typeof(MandantenConfigHandler).FullName))
			{
				return;
			}

			IoC.Kernel.Bind<IMandantenConfiguration>().To<MandantenConfiguration>();
			IoC.Kernel.Bind<IMandantenConfigHandler>().To<MandantenConfigHandler>().InSingletonScope();
		}

		#region Interface ICoreMandtantSelector

		/// <summary>
		/// Returns the live list, not a copy, and reads it without taking the lock; every method
		/// below works on this same list.
		/// </summary>
		public List<MandantenConfiguration> MandantenConfigurations => MandantenConfigurationList.Configurations;

		#endregion Interface ICoreMandtantSelector

		#region Interface IMandantenConfigHandler

		/// <summary>
		/// Replaced as a whole on each reload, so references to the old list or to its entries keep
		/// the previous state.
		/// </summary>
		protected MandantenConfigurationList MandantenConfigurationList { get; set; }

		/// <summary>
		/// A null argument is resolved from the IoC kernel. Reading before the watcher starts makes
		/// the instance usable as soon as it is built, and a failed read aborts construction before
		/// any watcher exists.
		/// </summary>
		public MandantenConfigHandler(IJsonFileHandler jsonFileHandler,
										ITechLogService techLogService)
		{
			this.JsonFileHandler = jsonFileHandler ?? IoC.Kernel.Get<IJsonFileHandler>();
			this.TechLogService = techLogService ?? IoC.Kernel.Get<ITechLogService>();
			
			this.ReadDbConnections();

			this.RegisterRegistryWatcher();
		}

		private void RegisterRegistryWatcher()
		{
			// Watches only the JSON file, and only its Changed and Created events; a delete leaves
			// the current list in memory. The folder the list is written to is made first, as the
			// installer would have made it.
			Directory.CreateDirectory(Path.GetDirectoryName(dbConnectionFile));
			this.registryWatcher = new FileSystemWatcher(Path.GetDirectoryName(dbConnectionFile), Path.GetFileName(dbConnectionFile));

			// Runs on a thread from the watcher, not on the caller's thread. ReadDbConnections
			// takes the write lock, so lookups wait until the reload is done before subscribers
			// are told. Saves made by this class also rewrite the file and so also end up here.
			this.registryWatcher.Changed += (sender, args) =>
				{
					this.ReadDbConnections();

					this.OnMandantenteConfigurationUpdate?.Invoke();
				};

			// Creating the file, for example writing it again after it was deleted, reloads it the
			// same way as a change.
			this.registryWatcher.Created += (sender, args) =>
				{
					this.ReadDbConnections();

					this.OnMandantenteConfigurationUpdate?.Invoke();
				};

			this.registryWatcher.EnableRaisingEvents = true;
		}

		/// <summary>
		/// Initializes the current instance.
		/// </summary>
		public void Initialize()
		{
			// Drops the current list before reading it again; ReadDbConnections replaces it either
			// with the parsed file or with a list built from TellaLin.ini.
			this.MandantenConfigurationList = null;

			ReadDbConnections();
		}

		/// <summary>
		/// Reads the database connections from config file and stores the content in a field
		/// </summary>
		private void ReadDbConnections()
		{
			// Fallback used when the JSON file yields no list. It starts from an empty list and
			// adds a "default" entry from ServiceBaseUrl and DatabaseConnection in the
			// CoreServices section, plus module URLs and a domain-qualified copy. The result lives
			// only in memory; nothing here writes it to the JSON file.
			void PrivateReadConfigurationFromTellaLinIni()
			{
				this.MandantenConfigurationList = new MandantenConfigurationList();

				var appServerSection = new RegistryBase(Environment.SpecialFolder.CommonApplicationData, @"TellaLin\TellaLin.ini", "CoreServices");
				var serviceBaseUrl = appServerSection.GetValue<string>("ServiceBaseUrl");
				var defaultDatabaseConnection = appServerSection.GetValue<string>("DatabaseConnection");

				// Both values are required. Without either one the list stays empty, so URL and
				// token lookups return null.
				if(!string.IsNullOrEmpty(serviceBaseUrl) && !string.IsNullOrEmpty(defaultDatabaseConnection))
				{
					// The new list is empty at this point, so the duplicate check passes and the
					// default entry is returned.
					var defaultDbConnection = PrivateAddDefaultMandantenConfiguration(serviceBaseUrl, defaultDatabaseConnection);

					if(defaultDbConnection != null)
					{
						var moduleSection = new RegistryBase(Environment.SpecialFolder.CommonApplicationData, @"TellaLin\TellaLin.ini", "Modules");

						// Überprüfung nach gespeicherten Modul-URL's
						foreach(var module in MandantenConfiguration.KnownModules)
						{
							// Keys are the module name plus "Url", for example AttendanceUrl for
							// the Attendance module; empty values are skipped.
							var url = moduleSection.GetValue<string>($"{module}Url");

							if(!string.IsNullOrEmpty(url))
							{
								// The entry already holds a null-Url placeholder for every known
								// module, so this adds a second, filled entry beside it; the
								// placeholders are stripped once the read finishes.
								defaultDbConnection.ModuleUrls.Add(new ModuleUrl { Module = module, Url = url });
							}
						}

						// Jetzt noch versuchen eine URL mit .Domain anzulegen
						try
						{
							// Throws for a base URL that is not absolute, and GetComputerDomain
							// throws on a machine outside a domain; the catch below then leaves
							// only the default entry.
							var baseUrl = new Uri(defaultDbConnection.ApplicationBaseUrl);
							var domainName = Domain.GetComputerDomain().Name;

							if(!string.IsNullOrEmpty(domainName))
							{
								// The copy gets its own ModuleUrl objects and a connection string
								// re-encrypted through the setters, and is stored under the token
								// default_domain.
								var secondConfig = (MandantenConfiguration)((ICloneable)defaultDbConnection).Clone();

								secondConfig.CustomerToken = "default_domain";

								var baseHost = string.Equals(baseUrl.Host, domainName, StringComparison.InvariantCultureIgnoreCase)
									? domainName
									: baseUrl.Host + "." + domainName;

								secondConfig.ApplicationBaseUrl = new UriBuilder(baseUrl.Scheme, baseHost, baseUrl.Port, baseUrl.PathAndQuery).ToString();

								// When the qualified URL equals the original, the copy would only
								// repeat the default entry, so it is dropped. It is added without
								// the duplicate checks used by
								// AddMandantenConfigurationToJsonFile.
								if(secondConfig.ApplicationBaseUrl != defaultDbConnection.ApplicationBaseUrl)
								{
									this.MandantenConfigurations.Add(secondConfig);
								}
							}
						}
						catch(Exception)
						{
						}
					}
				}
			}

			// Builds the "default" entry with trailing slashes cut from the URL. It is added only
			// when every existing entry differs in both URL and token; otherwise the method
			// returns null.
			IMandantenConfiguration PrivateAddDefaultMandantenConfiguration(string serviceBaseUrl, string defaultDatabaseConnection)
			{
				var defaultDbConnection = new MandantenConfiguration
				{
					CustomerToken = "default",
					ApplicationBaseUrl = serviceBaseUrl.TrimEnd('/'),
					ConnectionString = defaultDatabaseConnection
				};

				if(MandantenConfigurations.All(t =>
					t.ApplicationBaseUrl != defaultDbConnection.ApplicationBaseUrl && t.CustomerToken != defaultDbConnection.CustomerToken))
				{
					// Adds null-Url placeholders for the known modules; they are stripped again
					// once the read finishes.
					defaultDbConnection.ExtendWithEmptyModuleUrls();

					this.MandantenConfigurations.Add(defaultDbConnection);

					return defaultDbConnection;
				}

				return null;
			}



			// The whole reload, including the INI fallback, runs under the write lock, so no
			// lookup sees a half-built list.
			ConfigReaderWriterLock.EnterWriteLock();
			try
			{
				IoC.TechLogService.LogMethodInvocation(this.GetType(), nameof(ReadDbConnections));

				if(this.JsonFileHandler == null)
				{
					throw new NotSupportedException("No JsonFileHandler set");
				}

				// Replaces the list outright; when parsing yields null, the INI fallback below
				// builds one.
				this.MandantenConfigurationList = this.JsonFileHandler.ParseJsonToObject<MandantenConfigurationList>(dbConnectionFile);

				if(this.MandantenConfigurationList == null)
				{
					PrivateReadConfigurationFromTellaLinIni();
				}

				// Strips module entries with an empty Url. Both the INI fallback and placeholders
				// written by earlier saves leave such entries behind.
				foreach(var mandantenConfiguration in this.MandantenConfigurationList.Configurations)
				{
					mandantenConfiguration.RemoveEmptyModuleUrls();
				}

				foreach(var config in this.MandantenConfigurations)
				{
					IoC.TechLogService.LogInformation(this.GetType(), "Mandanten token: " + config.CustomerToken + " / URL: " + config.ApplicationBaseUrl);
				}
			}
			finally
			{
				ConfigReaderWriterLock.ExitWriteLock();
			}
		}

		/// <summary>
		/// Liefert die DB-Connection-String passend zu einer Url aus der Konfiguration
		/// </summary>
		/// <param name = "url">Request-URL</param>
		/// <returns> Datenbank-Connection-String </returns>
		/// <exception cref = "System.ArgumentNullException"> <paramref name = "url" /> is null</exception>
		public string GetDbConnectionStringByUrl(Uri url, out string customerToken)
		{
			if(url == null)
			{
				throw new ArgumentNullException(nameof(url));
			}

			// Synchronisation
			ConfigReaderWriterLock.EnterReadLock();
			try
			{
				// Returns null with a null customerToken both for an empty list and for a URL
				// without a match; a match returns the decrypted connection string.
				if(this.MandantenConfigurations == null || this.MandantenConfigurations.Count == 0)
				{
					customerToken = null;
					return null;
				}

				try
				{
					// Runs under the read lock taken above; PrivateGetMandantenConfigByUrl takes
					// none itself.
					var config = this.PrivateGetMandantenConfigByUrl(url);

					var connectionString = config.ConnectionString;
					customerToken = config.CustomerToken;
					return connectionString;
				}
				catch(MandantNotFoundException)
				{
					customerToken = null;
					return null;
				}
			}
			finally
			{
				ConfigReaderWriterLock.ExitReadLock();
			}
		}

		/// <summary>
		/// Liefert die DB-Connection-String passend zum Mandantenschlüssel aus der Konfiguration
		/// </summary>
		/// <param name="customerToken"></param>
		/// <returns></returns>
		public string GetDbConnectionStringByCustomerToken(string customerToken)
		{
			// Synchronisation
			ConfigReaderWriterLock.EnterReadLock();
			try
			{
				// The token match ignores case. The result is null when no entry has the token,
				// and the ?. covers the null an empty list gives.
				return this.PrivateGetConfigurationByCustomerToken(customerToken)?.ConnectionString;
			}
			catch(MandantNotFoundException)
			{
				return null;
			}
			finally
			{
				ConfigReaderWriterLock.ExitReadLock();
			}
		}

		/// <summary>
		/// Unlike GetDbConnectionStringByUrl, an unmatched URL raises MandantNotFoundException
		/// here; an empty list still returns null.
		/// </summary>
		public IMandantenConfiguration GetMandantenConfigByUrl(Uri requestUrl)
		{
			if(requestUrl == null)
			{
				throw new ArgumentNullException(nameof(requestUrl));
			}

			ConfigReaderWriterLock.EnterReadLock();

			try
			{
				return PrivateGetMandantenConfigByUrl(requestUrl);
			}
			finally
			{
				ConfigReaderWriterLock.ExitReadLock();
			}
		}

		/// <summary>
		/// Liefert die Mandantenkonfiguration zu einem CustomerToken.
		/// </summary>
		/// <param name="customerToken">Mandantenkonfiguration (bei Servicekonfigurationen: ohne "/CoreService" etc. am Ende!)</param>
		/// <returns>qualifizierte Mandantenkonfiguration zu diesem Mandanten</returns>
		/// <exception cref="MandantNotFoundException">es ist kein Mandant mit diesem CustomerToken registriert</exception>
		public IMandantenConfiguration GetConfigurationByCustomerToken(string customerToken)
		{
			// Blank or whitespace tokens are refused with ArgumentNullException. Unknown tokens
			// raise MandantNotFoundException, and an empty list returns null.
			if(string.IsNullOrWhiteSpace(customerToken))
			{
				throw new ArgumentNullException(nameof(customerToken));
			}

			ConfigReaderWriterLock.EnterReadLock();
			try
			{
				return this.PrivateGetConfigurationByCustomerToken(customerToken);
			}
			finally
			{
				ConfigReaderWriterLock.ExitReadLock();
			}
		}

		public List<IMandantenConfiguration> GetAllMandantenConfigs()
		{
			// Synchronisation
			ConfigReaderWriterLock.EnterReadLock();
			try
			{
				// Returns a new list sorted by token, but its elements are the live entries, so
				// changing them changes the stored configuration until the next reload.
				return this.MandantenConfigurations.OfType<IMandantenConfiguration>()
							.OrderBy(mc => mc.CustomerToken)
							.ToList();
			}
			finally
			{
				ConfigReaderWriterLock.ExitReadLock();
			}
		}

			/// <summary>
		/// Die zu einen Mandanten gespeicherte <see cref="MandantenConfiguration"/> wird in der Datei <see cref="dbConnectionFile"/> verlinkt und persistiert.
		/// </summary>
		/// <param name="config"></param>
		public void AddMandantenConfigurationToJsonFile(IMandantenConfiguration config)
		{
			if(config == null)
			{
				throw new ArgumentNullException(nameof(config));
			}

			// Synchronisation
			ConfigReaderWriterLock.EnterWriteLock();
			try
			{
				// Token and URL are compared with == here, which is case-sensitive, while the
				// token lookups compare ignoring case. The exception carries the colliding token
				// or URL.
				if(this.MandantenConfigurations.Any(c => c.CustomerToken == config.CustomerToken))
					throw new DuplicateMandantConfigurationException(config.CustomerToken);

				if(this.MandantenConfigurations.Any(c => c.ApplicationBaseUrl == config.ApplicationBaseUrl))
					throw new DuplicateMandantConfigurationException(config.ApplicationBaseUrl);

				// The list receives what ObjectHelper.Clone returns for config. Module
				// placeholders are then added before the whole list is saved.
				var newConfig = ObjectHelper.Clone<MandantenConfiguration, IMandantenConfiguration>(config);
				newConfig.ExtendWithEmptyModuleUrls();
				this.MandantenConfigurations.Add(newConfig);

				this.PrivateSaveMandantenConfigurationList();
			}
			finally
			{
				ConfigReaderWriterLock.ExitWriteLock();
			}
		}

		public void EditMandantenConfiguration(IMandantenConfiguration config)
		{
			if(config == null)
			{
				throw new ArgumentNullException(nameof(config));
			}

			// Synchronisation
			ConfigReaderWriterLock.EnterWriteLock();
			try
			{
				// Prüfen, ob Konfig überhaupt vorhanden ist.
				var savedConfig = this.MandantenConfigurations?.FirstOrDefault(c => c.CustomerToken == config.CustomerToken);
				if(savedConfig == null)
				{
					throw new MandantNotFoundException(config.CustomerToken);
				}

				// savedConfig is the first entry with this token; this check catches a second
				// entry carrying the same token.
				if(this.MandantenConfigurations.Any(c => c.CustomerToken == config.CustomerToken && c != savedConfig))
				{
					throw new DuplicateMandantConfigurationException(config.CustomerToken);
				}

				// Another entry already using the new base URL blocks the edit; the entry may keep
				// its own URL unchanged.
				if(this.MandantenConfigurations.Any(c => c.ApplicationBaseUrl == config.ApplicationBaseUrl && c != savedConfig))
				{
					throw new DuplicateMandantConfigurationException(config.ApplicationBaseUrl);
				}

				// Konfig löschen.
				this.MandantenConfigurations.Remove(savedConfig);

				// Konfig neu anlegen
				var newConfig = ObjectHelper.Clone<MandantenConfiguration, IMandantenConfiguration>(config);
				newConfig.ExtendWithEmptyModuleUrls();

				// The edited entry is appended at the end. The URL lookup's fallback takes the
				// first matching entry, so moving an entry can change which one it picks.
				this.MandantenConfigurations.Add(newConfig);

				// Json-File speichern
				this.PrivateSaveMandantenConfigurationList();
			}
			finally
			{
				ConfigReaderWriterLock.ExitWriteLock();
			}
		}

		public void DeleteMandantenConfiguration(string customerToken)
		{
			if(string.IsNullOrWhiteSpace(customerToken))
			{
				throw new ArgumentNullException(nameof(customerToken));
			}

			// Synchronisation
			ConfigReaderWriterLock.EnterWriteLock();
			try
			{
				// An empty list returns silently, while a token missing from a non-empty list
				// raises MandantNotFoundException.
				if(this.MandantenConfigurations == null || this.MandantenConfigurations.Count == 0)
				{
					return;
				}

				var mandantenConfiguration = this.MandantenConfigurations?.FirstOrDefault(c => c.CustomerToken == customerToken);
				if(mandantenConfiguration == null)
					throw new MandantNotFoundException(customerToken);

				this.MandantenConfigurations.Remove(mandantenConfiguration);

				this.PrivateSaveMandantenConfigurationList();
			}
			finally
			{
				ConfigReaderWriterLock.ExitWriteLock();
			}
		}

		#endregion Interface IMandantenConfigHandler

		/// <summary>
		/// Raised after each reload triggered by the file watcher, on the watcher's thread; the
		/// constructor and Initialize do not raise it.
		/// </summary>
		public event Action OnMandantenteConfigurationUpdate;

		#region Non-Public Methods

		/// <summary>
		/// Callers already hold the write lock.
		/// </summary>
		private void PrivateSaveMandantenConfigurationList()
		{
			if(this.JsonFileHandler == null)
			{
				throw new NullReferenceException(nameof(this.JsonFileHandler));
			}

			foreach(var mandantenConfiguration in this.MandantenConfigurations)
			{
				// Assigning the decrypted value back re-encrypts it with the current key into
				// ConnectionStringCrypted. The cache is cleared afterwards because that setter
				// refills it, so later reads of ConnectionString decrypt again.
				mandantenConfiguration.ConnectionString = mandantenConfiguration.ConnectionString;
				mandantenConfiguration.CachedConnectionString = null;
			}

			// Writes the whole list, not just the changed entry.
			this.JsonFileHandler.WriteToJsonFile<MandantenConfigurationList>(dbConnectionFile, this.MandantenConfigurationList);
		}

		/// <summary>
		/// Liefert die <see cref="MandantenConfiguration"/> zu einem registrierten Mandanten.
		/// </summary>
		/// <param name="requestUrl">Url, die im Customer registriert wurde</param>
		/// <returns>MandantenConfiguration für einen registrierten Mandanten</returns>
		/// <exception cref="MandantNotFoundException">es ist kein Mandant für die Nutzung der angegebenen Url registriert</exception>
		private IMandantenConfiguration PrivateGetMandantenConfigByUrl(Uri requestUrl)
		{
			// An empty or missing list gives null rather than MandantNotFoundException.
			if(this.MandantenConfigurations == null || this.MandantenConfigurations.Count == 0)
			{
				return null;
			}

			string requestAuthority;

			try
			{
				TechLogService.LogMethodInvocation(typeof(MandantenConfigHandler), nameof(PrivateGetMandantenConfigByUrl), requestUrl);

				if(requestUrl.Scheme == Uri.UriSchemeNetPipe)
				{
					return PrivateGetConfigurationByCustomerToken(requestUrl.Segments.Last().TrimEnd('/'));
				}

				// Tries the request's host and port under http first, then under https, whatever
				// the request's own scheme is, so a tenant stored under either scheme can match.
				foreach(var scheme in new[] { "http", "https" })
				{
					requestAuthority = new Uri(string.Format("{0}://{1}:{2}", scheme, requestUrl.Host, requestUrl.Port)).AbsoluteUri.TrimEnd('/');

					// The tenant whose base URL holds the request's path wins, the longest first, so
					// tenants on one host that differ only by path each get their own requests. A
					// request outside every tenant's path gets the first entry whose base URL starts
					// with scheme, host and port.
					var requestPath = requestAuthority + requestUrl.AbsolutePath.TrimEnd('/') + "/";
					var mandantenConfiguration = this.MandantenConfigurations.Where(m => requestPath.StartsWith(m.ApplicationBaseUrl.TrimEnd('/') + "/", StringComparison.InvariantCultureIgnoreCase)).OrderByDescending(m => m.ApplicationBaseUrl.Length).FirstOrDefault()
						?? this.MandantenConfigurations.FirstOrDefault(m => m.ApplicationBaseUrl.StartsWith(requestAuthority, StringComparison.InvariantCultureIgnoreCase));

					if(mandantenConfiguration != null)
						return mandantenConfiguration;

					// prüfe ModuleUrls
					requestAuthority = requestUrl.AbsoluteUri;
					// Module URLs are matched as prefixes of the full request URL, scheme
					// included, so this check gives the same result on both passes of the loop.
					foreach(var config in this.MandantenConfigurations)
					{
						if(config.ModuleUrls == null)
							continue;

						if(config.ModuleUrls.Any(m => (m.Url != null && requestAuthority.StartsWith(m.Url, StringComparison.InvariantCultureIgnoreCase))))
							return config;
					}
				}

				// Only builds the value for the exception message, this time with the request's
				// own scheme.
				requestAuthority = new Uri(string.Format("{0}://{1}:{2}", requestUrl.Scheme, requestUrl.Host, requestUrl.Port)).AbsoluteUri.TrimEnd('/');
			}
			catch
			{
				// Logs the request URL and rethrows; a net.pipe token that is not found also
				// passes through here.
				this.TechLogService.LogError(
					typeof(MandantenConfigHandler),
					$"{nameof(PrivateGetMandantenConfigByUrl)}: {requestUrl}");
				throw;
			}

			// Reached when no pass found a match; because it is outside the try, this exception is
			// not logged above.
			throw new MandantNotFoundException(requestAuthority);
		}
		/// <summary>
		///     Liefert die Mandantenkonfiguration zu einem CustomerToken.
		/// </summary>
		/// <param name="customerToken"></param>
		/// <returns>qualifizierte Mandantenkonfiguration zu diesem Mandanten</returns>
		/// <exception cref="MandantNotFoundException">es ist kein Mandant mit diesem CustomerToken registriert</exception>
		private IMandantenConfiguration PrivateGetConfigurationByCustomerToken(string customerToken)
		{
			// Callers hold the read lock. An empty list gives null, an unknown token raises
			// MandantNotFoundException, and tokens are compared ignoring case with the invariant
			// culture.
			if(this.MandantenConfigurations == null || this.MandantenConfigurations.Count == 0)
			{
				return null;
			}

			this.TechLogService.LogMethodInvocation(
				typeof(MandantenConfigHandler),
				nameof(PrivateGetConfigurationByCustomerToken),
				customerToken);
			var configuration = this.MandantenConfigurations.FirstOrDefault(c => string.Equals(c.CustomerToken, customerToken, StringComparison.InvariantCultureIgnoreCase));
			if(configuration == null)
				throw new MandantNotFoundException(customerToken);

			return configuration;
		}

		#endregion Non-Public Methods
	}
}
