/*
 * Wraps an IConfigurationProvider, reached through Service, passing most calls straight through
 * and keeping some per-connection settings in Cache. For the cached settings, a Load method builds
 * a key from a prefix and connection.HardenedDisplayName and returns the cached value when that
 * key exists. Otherwise it asks the wrapped service and inserts the result with
 * NoAbsoluteExpiration and a 12-hour timeout. Each matching Save method removes the same key
 * before delegating, so the next load reads from the service again. Salary exports are cached per
 * user, with stubs standing in for users the service returned nothing for. Saving NorneRex
 * settings instead clears an entry in an IUserServiceCache resolved from the IoC kernel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using TellaLin.Dao.Documents;
using TellaLin.Dao.Settings;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Interfaces.Core;
using TellaLin.Interfaces.UserService;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using cp = Ninject;
using ioc = PrilaVia.Utils.IoC;

namespace TellaLin.Business.CachedServices
{
    /// <summary>
    /// This service should be used all over as an entry point for the local host to communicate with the client
    /// as long as no implementation is needed for this. An implementation to another service can be done without any error
    /// by providing a new class, inheriting from <see cref="IConfigurationProvider"/> and bind it to the service module.
    /// </summary>
    /// <seealso cref="TellaLin.Interfaces.ConfigurationProvider.IConfigurationProvider" />
    public class CachedConfigurationProvider : CachedBusinessServiceBase<IConfigurationProvider>, IConfigurationProvider, ITellaLinService
    {
        /// <summary>
        /// Twelve hours, passed with NoAbsoluteExpiration to every Cache.Insert in this class. This
        /// covers whole-connection settings as well as per-user salary export entries and their
        /// stubs.
        /// </summary>
        private readonly TimeSpan configurationTimeOut = new TimeSpan(12, 0, 0);

        /// <summary>Initializes a new instance of the <see cref="CachedConfigurationProvider"/> class.</summary>
        /// <param name="nonChachedService">The Non Chached Service</param>
        [cp.Inject]
        public CachedConfigurationProvider(IConfigurationProvider nonChachedService) : base(nonChachedService) { }

        /// <summary>Initializes a new instance of the <see cref="CachedConfigurationProvider"/> class.</summary>
        public CachedConfigurationProvider() : base(default) { }

        /// <summary>
        /// Autoregistration, cost center and user settings are passed straight through with no
        /// cache entry, so their Save methods have nothing to invalidate.
        /// </summary>
        public IAutoregistration LoadAutoRegistration(ITellaLinConnection connection)
        {
            return Service.LoadAutoRegistration(connection);
        }

        public void SaveAutoRegistration(ITellaLinConnection connection, IAutoregistration autoregistration)
        {
            Service.SaveAutoRegistration(connection, autoregistration);
        }

        public ICostCenter LoadCostCenterSettings(ITellaLinConnection connection)
        {
            return Service.LoadCostCenterSettings(connection);
        }
        public void SaveCostCenterSettings(ITellaLinConnection connection, ICostCenter costCenter)
        {
            Service.SaveCostCenterSettings(connection, costCenter);
        }

        /// <summary>
        /// Cached under "GlobalSalary: " plus the display name, with a space after the colon unlike
        /// most other keys here. SaveDatevExportSettings must build exactly the same string, or its
        /// Remove would miss this entry.
        /// </summary>
        public IGlobalSalaryExport LoadDatevExportSettings(ITellaLinConnection connection)
        {
            var cachedKey = $"GlobalSalary: {connection.HardenedDisplayName}";
            if (Cache.Contains(cachedKey))
            {
                 // The as-cast yields null rather than throwing if the entry holds some other
                 // type, so a cache hit can still return null.
                 return Cache.Get(cachedKey) as IGlobalSalaryExport;
            }
            // On a miss the service result is stored without inspection, so later calls within the
            // timeout are served from the cache.
            var result = Service.LoadDatevExportSettings(connection);
            Cache.Insert(cachedKey, result, PrilaVia.Utils.Cache.NoAbsoluteExpiration, configurationTimeOut);
            return result;
        }
        public void SaveDatevExportSettings(ITellaLinConnection connection, IGlobalSalaryExport datevExport)
        {
            var cachedKey = $"GlobalSalary: {connection.HardenedDisplayName}";
            // Removing before saving means that even if the save throws, the next load goes back
            // to the service instead of returning the previously cached settings.
            Cache.Remove(cachedKey);
            Service.SaveDatevExportSettings(connection, datevExport);
        }

        #region Settings

        /// <summary>
        /// Key is "Internals:" plus the display name, with no space; the same prefix is used for
        /// the removal in SaveCalculationInternals.
        /// </summary>
        public ICalculationInternals LoadCalculationInternals(ITellaLinConnection connection)
        {
            var cachedKey = $"Internals:{connection.HardenedDisplayName}";
            if (Cache.Contains(cachedKey))
            {
                return Cache.Get(cachedKey) as ICalculationInternals;
            }
            var result = Service.LoadCalculationInternals(connection);
            Cache.Insert(cachedKey, result, PrilaVia.Utils.Cache.NoAbsoluteExpiration, configurationTimeOut);
            return result;
        }

        public void SaveCalculationInternals(ITellaLinConnection connection, ICalculationInternals internals)
        {
            var key = $"Internals:{connection.HardenedDisplayName}";
            // Removes every entry whose key starts with "Internals:" plus the display name. This
            // drops the exact key written by LoadCalculationInternals and any longer key sharing
            // that prefix before the save is delegated.
            Cache.RemoveWithCheck<object>((k, v) => k.StartsWith(key));
            Service.SaveCalculationInternals(connection, internals);
        }

        /// <summary>
        /// Not cached, so the single-user overload below always reaches the service as well.
        /// </summary>
        public Dictionary<Guid, IMergedSalaryExport> LoadCalculationInternalsByUser(
            ITellaLinConnection connection,
            List<Guid> userIds)
        {
            return Service.LoadCalculationInternalsByUser(connection, userIds);
        }

        public IMergedSalaryExport LoadCalculationInternalsByUser(
            ITellaLinConnection connection,
            Guid userId)
        {
            // Wraps the one id in a list and reuses the list overload.
            var correspondingList = LoadCalculationInternalsByUser(
                connection,
                new List<Guid> { userId }
            );

            // First() throws InvalidOperationException if the service returns an empty dictionary.
            // Otherwise the first entry's value is returned without checking its key against
            // userId.
            return correspondingList.First().Value;
        }

        public IUserSettings LoadUserSettings(ITellaLinConnection connection)
        {
            return Service.LoadUserSettings(connection);
        }

        public void SaveUserSettings(ITellaLinConnection connection, IUserSettings settings)
        {
            Service.SaveUserSettings(connection, settings);
        }

        /// <summary>
        /// Combines display name and user id; connection X and user G give "SalaryEx:X / G".
        /// LoadUserSalaryExport and SaveUserSalaryExport both go through here, so their keys match.
        /// </summary>
        private string CreateSalaryExKey(ITellaLinConnection connection, Guid userId)
        {
            return $"SalaryEx:{connection.HardenedDisplayName} / {userId }";
        }

        /// <summary>
        /// Returns cached exports first, in input order, then the service's results for the rest,
        /// then stubs for ids the service did not return. Example: ids A, B, C with only A cached
        /// and the service returning only B yield [A, B, stub C], and B and the C stub are cached
        /// afterwards.
        /// </summary>
        public List<IUserSalaryExport> LoadUserSalaryExport(ITellaLinConnection connection, List<Guid> userIds)
        {
            var retVal = new List<IUserSalaryExport>();
            var toDo = new List<Guid>();

            // Returns the cached export for one user, or null on a miss or when the cached value
            // is not an IUserSalaryExport.
            IUserSalaryExport SingleUserSEx(Guid userId)
            {
                var cachedKey = CreateSalaryExKey(connection, userId);
                if (Cache.Contains(cachedKey))
                {
                    return Cache.Get(cachedKey) as IUserSalaryExport;
                }
                return null;
            }

            // Caches one loaded export under the key built from its own UserId, not from the id
            // that was requested.
            void SingleUserSEXL(IUserSalaryExport ex)
            {
                var cachedKey = CreateSalaryExKey(connection, ex.UserId);
                Cache.Insert(cachedKey, (object)ex, PrilaVia.Utils.Cache.NoAbsoluteExpiration, configurationTimeOut);
            }

            #region Collect

            userIds.ForEach(userId =>
            {
                var salaryEx = SingleUserSEx(userId);
                if (salaryEx != null)
                {
                    retVal.Add(salaryEx);
                    return;
                }
                // Reached only when the key exists but its value did not cast to
                // IUserSalaryExport. Such an id is neither returned nor reloaded.
                if (Cache.Contains(CreateSalaryExKey(connection, userId)))
                {
                    return;
                }
                // Duplicate ids are not collapsed, so an uncached id listed twice is sent to the
                // service twice.
                toDo.Add(userId);
            });

            #endregion

            #region Loading and casting

            // One batched service call covers all misses; when every id was a cache hit, the
            // service is not called at all.
            if (toDo.Any())
            {
                var salaryExports = Service.LoadUserSalaryExport(connection, toDo);

                #region insert in cache

                salaryExports.ForEach(SingleUserSEXL);
                retVal.AddRange(salaryExports);

                #endregion

                #region look for missing data

                foreach (var missingUserId in toDo)
                {
                    // An id counts as missing when no loaded export carries that UserId.
                    if (salaryExports.FirstOrDefault(m => m.UserId == missingUserId) == null)
                    {
                        // The stub carries only the UserId. Caching it keeps later calls for this
                        // user from reaching the service until the entry times out or
                        // SaveUserSalaryExport removes it.
                        var stub = new UserSalaryExportStub { UserId = missingUserId };
                        retVal.Add(stub);

                        var cachedKeyStub = CreateSalaryExKey(connection, missingUserId);
                        Cache.Insert(cachedKeyStub, (object)stub, PrilaVia.Utils.Cache.NoAbsoluteExpiration, configurationTimeOut);
                    }
                }

                #endregion
            }
            #endregion

            return retVal;
        }

        public void SaveUserSalaryExport(ITellaLinConnection connection, List<IUserSalaryExport> salaryExportSettings)
        {
            // Clears each user's key, including any cached stub, before the batch save, so the
            // next load fetches that user from the service.
            salaryExportSettings.ForEach(ex =>
            {
                var cachedKey = CreateSalaryExKey(connection, ex.UserId);
                Cache.Remove(cachedKey);
            });
            Service.SaveUserSalaryExport(connection, salaryExportSettings);
        }


        /// <summary>
        /// Not cached in this class, which is why SaveNorneRexSettings clears nothing in Cache and
        /// uses the user service cache instead.
        /// </summary>
        public List<INorneRexSettings> LoadNorneRexSettings(ITellaLinConnection connection, List<Guid> userIds)
        {
            return Service.LoadNorneRexSettings(connection, userIds);
        }

        public INorneRexSettings SaveNorneRexSettings(ITellaLinConnection connection, INorneRexSettings settings)
        {
            // Invalidation runs only after the save returns; if the save throws, the user service
            // cache is left as it was.
            var wsettings = Service.SaveNorneRexSettings(connection, settings);
            // Resolved from the IoC kernel on each call rather than injected. The entry is chosen
            // by the connection and the UserId of the settings passed in, not of the returned
            // object.
            ioc.IoC.Kernel.Get<IUserServiceCache>().DeleteFromCache(connection, settings.UserId);

            return wsettings;
        }

        /// <summary>
        /// Tip state is passed straight through, so a HideTip call is seen by the next
        /// IsTipAllowedToShow without any cache to clear.
        /// </summary>
        public bool IsTipAllowedToShow(ITellaLinConnection connection, Guid userId, string tipName)
        {
            return Service.IsTipAllowedToShow(connection, userId, tipName);
        }

        public void HideTip(ITellaLinConnection connection, Guid userId, string tipName)
        {
            Service.HideTip(connection, userId, tipName);
        }

        public INorneRexSettings DefaultNorneRexSettings()
        {
            return Service.DefaultNorneRexSettings();
        }

        public List<ITpSetting> SearchSettings(ITellaLinConnection connection, ISearchSettings search)
        {
            return Service.SearchSettings(connection, search);
        }

        /// <summary>
        /// Same read-through pattern as the methods above, but with a direct cast: a cached entry
        /// of another type throws InvalidCastException instead of yielding null.
        /// </summary>
        public IDocumentStoreConfiguration LoadDocumentStoreConfiguration(ITellaLinConnection connection)
        {
            var cachedKey = $"DocumentStore:{connection.HardenedDisplayName}";
            IDocumentStoreConfiguration config;
            if (Cache.Contains(cachedKey))
            {
                config = (IDocumentStoreConfiguration)Cache.Get(cachedKey);
            }
            else
            {
                config = Service.LoadDocumentStoreConfiguration(connection);
                Cache.Insert(cachedKey, config, PrilaVia.Utils.Cache.NoAbsoluteExpiration, configurationTimeOut);
            }
            return config;
        }

        public void SaveDocumentStoreConfiguration(ITellaLinConnection connection, IDocumentStoreConfiguration config)
        {
            var cachedKey = $"DocumentStore:{connection.HardenedDisplayName}";
            // Removed before the save, as in the other Save methods, so a failed save still leaves
            // no cached copy behind.
            Cache.Remove(cachedKey);
            Service.SaveDocumentStoreConfiguration(connection, config);
        }

        public IAutomatedMails LoadMailSettings(ITellaLinConnection connection)
        {
            // This prefix must stay identical to the one built in SaveMailSettings, or saved mail
            // settings would keep being served from the cache.
            var cachedKey = $"MailSettings:{connection.HardenedDisplayName}";
            IAutomatedMails automatedMails;
            if (Cache.Contains(cachedKey))
            {
                automatedMails = (IAutomatedMails)Cache.Get(cachedKey);
            }
            else
            {
                automatedMails = Service.LoadMailSettings(connection);
                Cache.Insert(cachedKey, automatedMails, PrilaVia.Utils.Cache.NoAbsoluteExpiration, configurationTimeOut);
            }
            return automatedMails;
        }

        public void SaveMailSettings(ITellaLinConnection connection, IAutomatedMails automatedMails)
        {
            var cachedKey = $"MailSettings:{connection.HardenedDisplayName}";
            Cache.Remove(cachedKey);
            Service.SaveMailSettings(connection, automatedMails);
        }

        public IVisualSettings LoadVisualSettings(ITellaLinConnection connection)
        {
            var cachedKey = $"VisualSettings:{connection.HardenedDisplayName}";
            IVisualSettings colours;
            if (Cache.Contains(cachedKey))
            {
                colours = (IVisualSettings)Cache.Get(cachedKey);
            }
            else
            {
                colours = Service.LoadVisualSettings(connection);
                Cache.Insert(cachedKey, colours, PrilaVia.Utils.Cache.NoAbsoluteExpiration, configurationTimeOut);
            }
            return colours;
        }

        public void SaveVisualSettings(ITellaLinConnection connection, IVisualSettings visualSettings)
        {
            var cachedKey = $"VisualSettings:{connection.HardenedDisplayName}";
            Cache.Remove(cachedKey);
            Service.SaveVisualSettings(connection, visualSettings);
        }

        public IGlobalRecordingSettings LoadGlobalRecordingSettings(ITellaLinConnection connection)
        {
            var cachedKey = $"GlobalRecording:{connection.HardenedDisplayName}";
            IGlobalRecordingSettings globalRecordingSettings;
            if (Cache.Contains(cachedKey))
            {
                globalRecordingSettings = (IGlobalRecordingSettings)Cache.Get(cachedKey);
            }
            else
            {
                globalRecordingSettings = Service.LoadGlobalRecordingSettings(connection);
                Cache.Insert(cachedKey, globalRecordingSettings, PrilaVia.Utils.Cache.NoAbsoluteExpiration, configurationTimeOut);
            }
            return globalRecordingSettings;
        }

        public void SaveGlobalRecordingSettings(ITellaLinConnection connection, IGlobalRecordingSettings globalRecordingSettings)
        {
            var cachedKey = $"GlobalRecording:{connection.HardenedDisplayName}";
            Cache.Remove(cachedKey);
            Service.SaveGlobalRecordingSettings(connection, globalRecordingSettings);
        }

        public IRetroactiveProjectAssignment LoadRetroactiveProjectAssignment(ITellaLinConnection connection)
        {
            var cachedKey = $"Retroactive:{connection.HardenedDisplayName}";
            IRetroactiveProjectAssignment retroactiveProjectAssignment;
            if (Cache.Contains(cachedKey))
            {
                retroactiveProjectAssignment = (IRetroactiveProjectAssignment)Cache.Get(cachedKey);
            }
            else
            {
                retroactiveProjectAssignment = Service.LoadRetroactiveProjectAssignment(connection);
                Cache.Insert(cachedKey, retroactiveProjectAssignment, PrilaVia.Utils.Cache.NoAbsoluteExpiration, configurationTimeOut);
            }
            return retroactiveProjectAssignment;
        }

        public void SaveRetroactiveProjectAssignment(ITellaLinConnection connection, IRetroactiveProjectAssignment retroactiveProjectAssignment)
        {
            var cachedKey = $"Retroactive:{connection.HardenedDisplayName}";
            Cache.Remove(cachedKey);
            Service.SaveRetroactiveProjectAssignment(connection, retroactiveProjectAssignment);
        }

        /// <summary>
        /// Declared before its Load counterpart. Both use the "MonthEndClosing:" key, and the order
        /// of declaration has no effect.
        /// </summary>
        public void SaveMonthEndClosingSettings(ITellaLinConnection connection, IMonthEndClosingSettings monthEndClosingSettings)
        {
            var cachedKey = $"MonthEndClosing:{connection.HardenedDisplayName}";
            Cache.Remove(cachedKey);
            Service.SaveMonthEndClosingSettings(connection, monthEndClosingSettings);
        }

        public IMonthEndClosingSettings LoadMonthEndClosingSettings(ITellaLinConnection connection)
        {
            var cachedKey = $"MonthEndClosing:{connection.HardenedDisplayName}";
            IMonthEndClosingSettings monthEndClosingSettings;
            if (Cache.Contains(cachedKey))
            {
                monthEndClosingSettings = (IMonthEndClosingSettings)Cache.Get(cachedKey);
            }
            else
            {
                monthEndClosingSettings = Service.LoadMonthEndClosingSettings(connection);
                Cache.Insert(cachedKey, monthEndClosingSettings, PrilaVia.Utils.Cache.NoAbsoluteExpiration, configurationTimeOut);
            }
            return monthEndClosingSettings;
        }

        /// <summary>
        /// Keyed per connection and user, giving "LoggingSettings: X / User: G".
        /// SaveLoggingSettings rebuilds the key from loggingSettings.UserId, so that property must
        /// equal the userId used when loading for the cached entry to be removed.
        /// </summary>
        public ILoggingSettings LoadLoggingSettings(ITellaLinConnection connection, Guid userId)
        {
            var cachedKey = $"LoggingSettings: {connection.HardenedDisplayName} / User: {userId}";
            ILoggingSettings loggingSettings;
            if (Cache.Contains(cachedKey))
            {
                loggingSettings = (ILoggingSettings)Cache.Get(cachedKey);
            }
            else
            {
                loggingSettings = Service.LoadLoggingSettings(connection, userId);
                Cache.Insert(cachedKey, loggingSettings, PrilaVia.Utils.Cache.NoAbsoluteExpiration, configurationTimeOut);
            }
            return loggingSettings;
        }

        public void SaveLoggingSettings(ITellaLinConnection connection, ILoggingSettings loggingSettings)
        {
            var cachedKey = $"LoggingSettings: {connection.HardenedDisplayName} / User: {loggingSettings.UserId}";
            Cache.Remove(cachedKey);
            Service.SaveLoggingSettings(connection, loggingSettings);
        }

        public IAttendanceSettings LoadAttendanceSettings(ITellaLinConnection connection)
        {
            // Same read-through pattern, keyed by "Attendance:" and the display name;
            // SaveAttendanceSettings removes this exact key.
            var cachedKey = $"Attendance:{connection.HardenedDisplayName}";
            IAttendanceSettings ea;
            if (Cache.Contains(cachedKey))
            {
                ea = (IAttendanceSettings)Cache.Get(cachedKey);
            }
            else
            {
                ea = Service.LoadAttendanceSettings(connection);
                Cache.Insert(cachedKey, ea, PrilaVia.Utils.Cache.NoAbsoluteExpiration, configurationTimeOut);
            }
            return ea;
        }

        public void SaveAttendanceSettings(ITellaLinConnection connection, IAttendanceSettings attendanceSettings)
        {
            var cachedKey = $"Attendance:{connection.HardenedDisplayName}";
            Cache.Remove(cachedKey);
            Service.SaveAttendanceSettings(connection, attendanceSettings);
        }
        #endregion
    }
}
