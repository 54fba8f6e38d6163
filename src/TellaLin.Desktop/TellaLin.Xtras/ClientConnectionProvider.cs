/*
 * Reads and saves the client's default database connection through ClientFactory.TelviLiaProvider,
 * and brings a database up to date. UpdateDatabase uses the given connection or the default one.
 * When the database answers, it requires a known logon name, a matching password hash and
 * administrator rights. DoUpdates then keeps running update services until none are pending, and
 * ValidateDatabaseThread reports each table's integrity through the caller's delegate. Every
 * failure is returned as a TpFault instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TellaLin.Business.Client;
using static TellaLin.Business.Factory;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core;
using TellaLin.Dao.Users;
using TellaLin.Enums.Core;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.UpdateService;
using TellaLin.Xtras.Resources;

using PrilaVia.Utils.IoC;

namespace TellaLin.Xtras
{
    public class ClientConnectionProvider : IConnectionProvider
    {
        /// <summary>
        /// Set once the singleton binding has been registered; after that,
        /// BindClientDatabaseProvider returns without binding again.
        /// </summary>
        private static bool alreadyBound;

        protected TellaLin.Interfaces.UserService.IUserService UserService { get; private set; }

        public ClientConnectionProvider(TellaLin.Interfaces.UserService.IUserService userService)
        {
            // A null argument falls back to the IUserService resolved from the kernel.
            this.UserService = userService ?? IoC.Kernel.Get<TellaLin.Interfaces.UserService.IUserService>();
        }

        public static void BindClientDatabaseProvider()
        {
            if (alreadyBound) return;

            lock (IoC.Kernel)
            {
                IoC.Kernel.Bind<IConnectionProvider>().To<ClientConnectionProvider>().InSingletonScope();

                alreadyBound = true;
            }
        }

        public string GetDefaultConnection()
        {
            var conn = ClientFactory.TelviLiaProvider.GetDefaultConnection();
            // Yields null when the provider has no default connection.
            return conn == null ? null : conn.ConnectionString;
        }

        public void SetDefaultConnection(string connectionString)
        {
            var tellaLinConnection = new TellaLinConnection(connectionString);
            ClientFactory.TelviLiaProvider.SaveConnection(tellaLinConnection);
        }

        /// <summary>
        /// Returns null when the stored hash equals the given one, or when both are null or empty.
        /// For example, a stored empty hash and a null argument pass. A non-empty mismatch gives
        /// WrongPassword, and an empty argument against a stored hash gives EmptyPassword.
        /// </summary>
        private TpFault CheckPassword(IUser user, string md5Password)
        {
            if (user.Md5PassHash != md5Password)
            {
                if (!string.IsNullOrEmpty(user.Md5PassHash) || !string.IsNullOrEmpty(md5Password))
                {
                    if (!String.IsNullOrEmpty(md5Password))
                        return TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.WrongPassword);
                    return TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.EmptyPassword);
                }
            }

            return null;
        }

        public TpFault UpdateDatabase(string connectionString, string logonName, string password, ModuleUpdateInformDelegate updateInfo)
        {
            try
            {
                // A null or empty connection string selects the saved default connection.
                ITellaLinConnection dbConnection = !String.IsNullOrEmpty(connectionString) ?
                    new TellaLinConnection(connectionString) : ClientFactory.TelviLiaProvider.GetDefaultConnection();

                ProductLine productLine = IoC.Kernel.Get<TellaLin.Wpf.Common.UI.Configuration.IClientRegistry>().ProductLine;

                bool dbAvailable;
                // Any exception from the availability probe counts as unavailable. In that case no
                // credentials are checked, but updates and validation still run.
                try
                {
                    DatabaseProvider.IsDatabaseAvailable(dbConnection);
                    dbAvailable = true;
                }
                catch (Exception)
                {
                     dbAvailable = false;                    
                }

                if (dbAvailable)
                {
                    // Guid.Empty means the logon name matched no user.
                    Guid userId = UserService.EvaluateUserId(dbConnection, logonName);
                    if (userId == Guid.Empty)
                        return TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.WrongLogonName);

                    IUser user = UserService.LoadUser(dbConnection, userId);

                    TpFault passwordFault = CheckPassword(user, password);
                    if (passwordFault != null)
                        return passwordFault;

                    if (user.Rights != UserRights.Administrator)
                        return TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.NoAdmin);
                }

                // Updates run before validation, so the integrity check sees the schema they
                // produce.
                DoUpdates(dbConnection, updateInfo, productLine);

                return ValidateDatabaseThread(dbConnection, updateInfo, productLine);
            }
            catch (Exception e)
            {
                // Exceptions from lookup, updates or validation all become a fault carrying only
                // the exception message.
                return new TpFault(e.Message);
            }
        }

        public ClientSetting ServiceBinding
        {
            get { return ClientSetting.Connection; }
        }

        public int DefaultSqlTimeout
        {
            get {return ClientFactory.TelviLiaProvider.DefaultSqlTimeout; }
        }

        private void DoUpdates(ITellaLinConnection dbConnection, ModuleUpdateInformDelegate updateInfo, ProductLine productLine)
        {
            // Updates are applied through a copy of the connection, while pending updates are
            // still looked up with the original connection string.
            ITellaLinConnection ownUpdateConnection = dbConnection.Copy();
            bool foundNextUpdates;

            var moduleKeys = new List<string> { "TpCoreDb" };
            if (productLine == ProductLine.TocoTime)
                moduleKeys.Add("Datafox");

            // Each pass asks CheckUpdateVersion again, so an update that raises the database
            // version can make further updates applicable. The loop ends after a pass finds no
            // service.
            do
            {
                foundNextUpdates = false;

                foreach (IUpdateService update in GetUpdateServices(dbConnection.ConnectionString, moduleKeys))
                {
                    try
                    {
                        // The caller's progress delegate is attached only while this update runs.
                        // The finally block detaches it even if DoUpdate throws, so repeated
                        // passes never stack handlers.
                        update.OnModuleUpdate += updateInfo;
                        update.DoUpdate(ownUpdateConnection.ConnectionString);
                        foundNextUpdates = true;
                    }
                    finally
                    {
                        update.OnModuleUpdate -= updateInfo;
                    }
                }

            } while (foundNextUpdates);
        }

        /// <summary>
        /// Pending TpCoreDb updates are returned on their own first. Only when none remain are all
        /// listed modules queried, ordered by key; for TocoTime that order is Datafox, then
        /// TpCoreDb.
        /// </summary>
        private List<IUpdateService> GetUpdateServices(string connectionString, List<string> moduleKeys)
        {
            var updServices = TechModuleProvider.GetInstalledModules()
                .Where(mod => mod.ModuleKey == "TpCoreDb")
                .SelectMany(mod => mod.GetUpdateServices())
                .Where(update => update != null && update.CheckUpdateVersion(connectionString))
                .ToList();

            if (updServices.Any())
                return updServices;

            updServices = TechModuleProvider.GetInstalledModules()
                .Where(mod => moduleKeys.Contains(mod.ModuleKey))
                .OrderBy(mod => mod.ModuleKey)
                .SelectMany(mod => mod.GetUpdateServices())
                .Where(update => update != null && update.CheckUpdateVersion(connectionString))
                .ToList();

            return updServices;
        }

        private TpFault ValidateDatabaseThread(ITellaLinConnection dbConnection, ModuleUpdateInformDelegate updateInfo, ProductLine productLine)
        {
            string dbVersion = dbConnection.DatabaseVersion.ToString("G");

            // The module list matches the one DoUpdates builds, so the modules that were updated
            // are the ones validated.
            var moduleKeys = new List<string>{ "TpCoreDb" };
            if (productLine == ProductLine.TocoTime)
                moduleKeys.Add("Datafox");

            var integrityInfo = new List<IIntegrityInfo>();
            foreach (var module in TechModuleProvider.GetInstalledModules().Where(m => moduleKeys.Contains(m.ModuleKey)))
            {
                integrityInfo.AddRange(module.GetDatabaseProvider().CheckDatabaseIntegrity(dbConnection.ConnectionString));
            }

            foreach (var info in integrityInfo)
            {
                // The TheTable format is filled with the table name and the chosen state text.
                string text = ConnectionProviderStrings.TheTable;
                string state = info.State == IntegrityState.Valid ? ConnectionProviderStrings.IsValid
                                                                  : ConnectionProviderStrings.IsInvalid;
                // A missing table overrides the generic invalid text.
                if (info.State == IntegrityState.TableNotExist)
                    state = ConnectionProviderStrings.TableNotExists;

                updateInfo("TellaLin", dbVersion, 0, string.Format(text, info.TableName, state));
            }

            // All is true for an empty list, so modules that report no integrity entries still
            // count as successfully validated.
            if (integrityInfo.All(i => i.State == IntegrityState.Valid))
            {
                updateInfo("TellaLin", dbVersion, 0, ConnectionProviderStrings.SuccessfullValidated);
                return null;
            }

            // At least one table is invalid or missing; each table's state has already been
            // reported above.
            return new TpFault(ConnectionProviderStrings.InconsistentState);
        }
    }
}
