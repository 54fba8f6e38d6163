/*
 * An MVC controller for administering per-tenant database settings. It lists, adds, edits and
 * deletes tenant configurations through the tenant configuration handler, and it reports
 * connection status, per-module integrity and schema version for one tenant. It also runs pending
 * module schema updates for one or all tenants. While Update runs, the static currentUpdates
 * dictionary is non-null. Progress lines go into the static updateInfos queue, which the browser
 * drains one item at a time by polling OnUpdateInformation. Update blocks its own request until
 * every selected database has been processed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Web.Mvc;
using PrilaVia.Utils.IoC;
using MoreLinq;
using TellaLin.AppServer.Configuration;
using TellaLin.AppServer.Core;
using TellaLin.AppServer.Models;
using TellaLin.AppServer.Resources;
using TellaLin.AppServer.Validators;
using TellaLin.Business;
using TellaLin.Common.DataAccess;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.Mandant;
using TellaLin.Dao;
using TellaLin.Module.Infrastructure;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.UpdateService;
using TellaLin.Web.Infrastructure;
using TellaLin.Web.Infrastructure.Controller;
using TellaLin.Web.Infrastructure.Models;

namespace TellaLin.AppServer.Controllers
{
    public class DatabaseController : ModuleController<SessionStore, AppSettings>
    {
        /// <summary>
        /// Supplies the module list that the integrity check, the sanity check and update discovery
        /// all iterate over.
        /// </summary>
        private readonly ModuleHelper moduleHelper;

        /// <summary>
        /// Renders the configuration page shell without a model.
        /// </summary>
        [Authorize]
        public ActionResult Config()
        {
            return View();
        }

        /// <summary>
        /// The tenant configuration store used by every action except Index. It is settable so the
        /// internal constructor can supply a substitute.
        /// </summary>
        protected Module.Infrastructure.Configuration.IMandantenConfigHandler MandantenConfigHandler { get; set; }

        /// <summary>
        /// Default ctor resolving the dependencies
        /// </summary>
        public DatabaseController()
        {
            // Both dependencies are pulled from the container when MVC creates the controller
            // through this parameterless constructor.
            moduleHelper = IoC.Kernel.Get<ModuleHelper>();
            MandantenConfigHandler = IoC.Kernel.Get<Module.Infrastructure.Configuration.IMandantenConfigHandler>();
        }

        /// <summary>
        /// Each null argument falls back to the container, so a caller may replace only one
        /// dependency.
        /// </summary>
        internal DatabaseController(ModuleHelper moduleHelper, Module.Infrastructure.Configuration.IMandantenConfigHandler mandantenConfigHandler)
        {
            this.moduleHelper = moduleHelper ?? IoC.Kernel.Get<ModuleHelper>();
            MandantenConfigHandler = mandantenConfigHandler ?? IoC.Kernel.Get<Module.Infrastructure.Configuration.IMandantenConfigHandler>();
        }

        /// <summary>
        /// Show the database configuration for the requested url
        /// </summary>
        /// <returns></returns>
        [Authorize]
        public ActionResult Index()
        {
            // Unlike the other actions, this resolves the concrete WCF-side handler type directly
            // instead of using the MandantenConfigHandler property, and it looks the tenant up by
            // the request URL; the returned token is ignored.
            var model = new DatabaseConfigurationModel();
            // try to get db connection for the requested url

            var connectionString = IoC.Kernel.Get<TellaLin.Core.Wcf.Client.Mandant.MandantenConfigHandler>()
                .GetDbConnectionStringByUrl(Request.Url, out string token);

            // Unlike the list JSON, this model carries the stored password, parsed out of the
            // connection string by TellaLinConnection.
            if (!string.IsNullOrEmpty(connectionString))
            {
                var connection = new TellaLinConnection(connectionString);

                model.Database = connection.DatabaseName;
                model.UserName = connection.UserName;
                model.Password = connection.Password;
                model.SqlServer = connection.ServerName;
            }
            else
            {
                // When no tenant matches the request URL, the view receives a null model and must
                // handle that case itself.
                model = null;
            }

            return View(model);
        }

        /// <summary>
        /// Return string enum value for connection status
        /// </summary>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        protected string GetDatabaseConnectionStatus(string connectionString)
        {
            // Reading the current schema version doubles as a connection probe. Any exception is
            // logged and turned into the failed text, so callers get one of two resource strings
            // and never an exception.
            try
            {
                Factory.DatabaseProvider.CurrentDatabaseVersion(connectionString);
                return Resources.Database.ConnectionStatusOk;
            }
            catch (Exception ex)
            {
                IoC.TechLogService.LogException(GetType(), ex);
                return Resources.Database.ConnectionStatusFailed;
            }
        }

        /// <summary>
        /// Return all databases configuration in Json format
        /// </summary>
        /// <returns></returns>
        [Authorize]
        public ActionResult GetDatabaseConfigurations()
        {
            // Any failure, including one while parsing a stored connection string, is turned into
            // the plain ajax error result rather than the editor error result used by the add,
            // edit and delete actions.
            try
            {
                var configsModel = new List<DatabaseConfigurationModel>();
                var configs = MandantenConfigHandler.GetAllMandantenConfigs();

                if (configs.Count > 0)
                {
                    foreach (var mandant in configs)
                    {
                        // Each row runs a live connection probe, so this request opens one
                        // database round trip per configured tenant.
                        var connection = new TellaLinConnection(mandant.ConnectionString);

                        // The password is blanked so it never leaves the server in the list. The
                        // delete message is pre-formatted with the tenant token for the client's
                        // confirmation prompt.
                        configsModel.Add(
                            new DatabaseConfigurationModel
                            {
                                Password = string.Empty,
                                UserName = connection.UserName,
                                ApplicationUrl = mandant.ApplicationBaseUrl,
                                Database = connection.DatabaseName,
                                SqlServer = connection.ServerName,
                                Token = mandant.CustomerToken,
                                ConnectionStatus = GetDatabaseConnectionStatus(mandant.ConnectionString),
                                DeleteMessage = string.Format(Resources.Database.DeleteMessage, mandant.CustomerToken)
                            });
                    }
                }

                // Rows are wrapped in a data property, and AllowGet lets the grid fetch them with
                // a GET request.
                return Json(new { data = configsModel }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return GetErrorResultForAjaxCall(ex);
            }
        }

        /// <summary>
        /// Add a database configuration
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [Authorize, HttpPost]
        public ActionResult AddDatabaseConfiguration(Dictionary<string, DatabaseConfigurationModel> data)
        {
            // The editor posts a dictionary, but only its first entry is read. An empty dictionary
            // makes First throw, and the outer catch returns the editor error result.
            try
            {
                var model = data.First().Value;
                // When validation reports errors, nothing is saved and the posted data is echoed
                // back together with those errors.
                var errors = model.Validate();
                if (!errors.Any())
                {
                    try
                    {
                        var newConfig = new MandantenConfiguration(model.Token,
                                                                   model.ApplicationUrl,
                                                                   model.SqlServer,
                                                                   model.Database,
                                                                   model.UserName,
                                                                   model.Password);
                        // The configuration is persisted before the status probe, so a tenant
                        // whose database is unreachable is still saved and simply shows the failed
                        // status.
                        MandantenConfigHandler.AddMandantenConfigurationToJsonFile(newConfig);

                        model.ConnectionStatus = GetDatabaseConnectionStatus(newConfig.ConnectionString);
                        model.DeleteMessage = string.Format(Resources.Database.DeleteMessage, newConfig.CustomerToken);

                        // The response dictionary is rebuilt and keyed by the token, so the client
                        // receives the model with its new status and delete message.
                        data = new Dictionary<string, DatabaseConfigurationModel> { { model.Token, model } };

                        // The IIS reset is delayed two seconds so this JSON response can reach the
                        // client before the application restarts. It runs only after a successful
                        // add, because a duplicate throws before this point.
                        // A failed call is logged as on the update settings page: thrown on the timer
                        // thread it would end the server (Mono has no named-pipe client at all). The
                        // tenant handler already holds the new tenant.
                        new System.Threading.Timer(
                            obj =>
                            {
                                try
                                {
                                    using (var install = new Install.InstallationServiceClient())
                                    {
                                        install.ResetIIS();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    IoC.TechLogService.LogWarning(GetType(), ex.Message);
                                }
                            }, null, TimeSpan.FromSeconds(2.0d), System.Threading.Timeout.InfiniteTimeSpan);
                    }
                    catch (DuplicateMandantConfigurationException ex)
                    {
                        // A duplicate is reported as a field error on Token, naming the
                        // conflicting authority carried by the exception. The error is added to
                        // the same list that validation produced, so the client handles both kinds
                        // alike.
                        var duplicateTokenError = new ValidationError
                        {
                            name = "Token",
                            status = string.Format(Resources.Database.ErrMsgDuplicateToken, ex.RequestAuthority)
                        };
                        errors.Add(duplicateTokenError);
                    }
                }

                // Data is always a list and Errors is empty on success, giving the client one
                // response shape for both outcomes.
                var result = new
                {
                    Data = data.Values.ToList(),
                    Errors = errors
                };

                return Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return GetEditorResultForAjaxCall(ex);
            }
        }

        /// <summary>
        /// Edit a database configuration
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [Authorize, HttpPost]
        public ActionResult EditDatabaseConfiguration(Dictionary<string, DatabaseConfigurationModel> data)
        {
            try
            {
                // Same flow as the add action, except that the handler edits an existing entry and
                // no restart is scheduled. The posted dictionary is returned as is, under its
                // original key.
                var model = data.First().Value;
                var errors = model.Validate();
                if (!errors.Any())
                {
                    try
                    {
                        var newConfig = new MandantenConfiguration(model.Token,
                                                                   model.ApplicationUrl,
                                                                   model.SqlServer,
                                                                   model.Database,
                                                                   model.UserName,
                                                                   model.Password);
                        // An edit can also collide with another tenant and raise the duplicate
                        // exception handled below.
                        MandantenConfigHandler.EditMandantenConfiguration(newConfig);

                        model.ConnectionStatus = GetDatabaseConnectionStatus(newConfig.ConnectionString);
                        model.DeleteMessage = string.Format(Resources.Database.DeleteMessage, newConfig.CustomerToken);
                    }
                    catch (DuplicateMandantConfigurationException ex)
                    {
                        var duplicateTokenError = new ValidationError
                        {
                            name = "Token",
                            status = string.Format(Resources.Database.ErrMsgDuplicateToken, ex.RequestAuthority)
                        };
                        errors.Add(duplicateTokenError);
                    }
                }

                var result = new
                {
                    Data = data.Values.ToList(),
                    Errors = errors
                };

                return Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return GetEditorResultForAjaxCall(ex);
            }
        }

        /// <summary>
        /// Delete a database configuration
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [Authorize, HttpPost]
        public ActionResult DeleteDatabaseConfiguration(Dictionary<string, DatabaseConfigurationModel> data)
        {
            try
            {
                string errorMessage = string.Empty;

                // The key of the first posted entry is taken as the tenant token. A blank or
                // whitespace key yields an error message and nothing is deleted.
                if (string.IsNullOrWhiteSpace(data.First().Key))
                {
                    errorMessage = Resources.Database.ErrorMsgCustomerTokenIsNull;
                }
                else 
                {
                    MandantenConfigHandler.DeleteMandantenConfiguration(data.First().Key);
                }

                // Here Errors is a single string rather than a list. It is empty when the delete
                // went through.
                var result = new
                {
                    Data = string.Empty,
                    Errors = errorMessage
                };

                return Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return GetEditorResultForAjaxCall(ex);
            }
        }

        /// <summary>
        /// Show database integrity page
        /// </summary>
        /// <returns></returns>
        [Authorize]
        public ActionResult Integrity(string customerToken)
        {
            // The token is handed to the page so its later post to EvalIntegrity targets the same
            // tenant.
            ViewBag.CustomerToken = customerToken;
            // render default page

            return View();
        }

        /// <summary>
        /// Evaluate database integrity
        /// </summary>
        /// <returns></returns>
        [HttpPost, Authorize]
        public ActionResult EvalIntegrity(string customerToken)
        {
            // A model is always returned. If the token has no connection string, ModuleIntegrity
            // is left unset and no error text is added.
            var model = new DatabaseIntegrityModel();
            try
            {
                var connectionString = MandantenConfigHandler.GetDbConnectionStringByCustomerToken(customerToken);
                if (!string.IsNullOrEmpty(connectionString))
                {
                    // Modules without technical information are skipped. The display name follows
                    // the current UI culture and falls back to "Unknown". Because the list is only
                    // assigned after ToList completes, one module's failing check leaves the whole
                    // list unset and shows only the exception message.
                    model.ModuleIntegrity = moduleHelper.GetModules()
                                                        .Where(t => t.TechModuleInformation != null)
                                                        .Select(t => new DatabaseIntegrityModel.Integrity
                                                        {
                                                            ModuleKey = t.ModuleKey,
                                                            Name = t.UiModuleInformation != null ? t.UiModuleInformation
                                                                                                    .GetModuleName(System.Threading.Thread.CurrentThread.CurrentUICulture) : "Unknown",
                                                            IntegrityInfos = t.TechModuleInformation.GetDatabaseProvider()
                                                                               .CheckDatabaseIntegrity(connectionString)
                                                        })
                                                        .ToList();
                }
            }
            catch (Exception ex)
            {
                model.Exception = ex.Message;
                // log to Tech log
                IoC.TechLogService.LogException(GetType(), ex);
            }

            return PartialView("EvalIntegrity", model);
        }

        /// <summary>
        /// Show database sanity page
        /// </summary>
        /// <returns></returns>
        [Authorize]
        public ActionResult Sanity()
        {
            // Every tenant configuration is handed to the page, presumably so it can post one
            // EvalSanity request per tenant.
            var configs = MandantenConfigHandler.GetAllMandantenConfigs();
            ViewBag.Configs = configs;
            // render default page

            return View();
        }

        /// <summary>
        /// Get database sanity
        /// </summary>
        /// <returns></returns>
        [Authorize, HttpPost]
        public ActionResult EvalSanity(string customerToken)
        {
            // The model carries the token, so every partial result stays tied to its tenant even
            // when it holds only an error.
            var model = new DatabaseSanityModel(customerToken);
            try
            {
                var connectionString = MandantenConfigHandler.GetDbConnectionStringByCustomerToken(customerToken);

                if (string.IsNullOrEmpty(connectionString))
                {
                    // A missing connection string is reported as text, and no module is queried.
                    model.Exception = Resources.Database.NoConnection;
                }
                else
                {
                    // reset version cache => db versions must be retrieved from database
                    AuditTrailHelper.ResetVersionCache(connectionString);

                    // Only modules with a database provider are listed. IsUpdateAvailable is true
                    // when any of the module's update services reports a pending version, and
                    // false when the module has no update services.
                    model.ModuleSanity = moduleHelper.GetModules()
                                                     .Where(t => t.TechModuleInformation?.GetDatabaseProvider() != null)
                                                     .Select(t => new DatabaseSanityModel.Sanity
                                                     {
                                                         ModuleKey = t.ModuleKey,
                                                         Name = t.UiModuleInformation != null ? t.UiModuleInformation
                                                                                                 .GetModuleName(System.Threading.Thread.CurrentThread.CurrentUICulture) : "Unknown",
                                                         CurrentDatabaseVersion = t.TechModuleInformation
                                                                                                     .GetDatabaseProvider()
                                                                                                     .CurrentDatabaseVersion(connectionString),
                                                         IsUpdateAvailable = t.TechModuleInformation.GetUpdateServices() != null &&
                                                                             t.TechModuleInformation
                                                                              .GetUpdateServices()
                                                                              .Any(us => us.CheckUpdateVersion(connectionString))
                                                     })
                                                     .ToList();
                }
            }
            catch (Exception ex)
            {
                model.Exception = ex.Message;
                // log to Tech log
                IoC.TechLogService.LogException(GetType(), ex);
            }

            return PartialView("EvalSanity", model);
        }

        // holds the currently called updates for each database (if a dictionary entry is null it should be removed)
        private static ConcurrentDictionary<string, IEnumerator<IUpdateService>> currentUpdates = null;

        // Holds all update infos to send to the client
        // Item1 = tagname, Item2 = class name, Item3 = info text
        private static readonly
            ConcurrentQueue<Tuple<string, string, string>>
            updateInfos = new ConcurrentQueue<Tuple<string, string, string>>();

        /// <summary>
        /// Evaluate update for all or just a specific database
        /// </summary>
        /// <returns></returns>
        [Authorize]
        public ActionResult Update(string customerToken = null)
        {
            // Update runs inside this request. The browser learns of its progress only through
            // OnUpdateInformation, which reads the shared static state.
            var model = new UpdateModel();

            // A non-null dictionary means another request is still updating, so a second run is
            // refused with a message.
            if (currentUpdates != null)
            {
                model.Exception = Resources.Database.UpdateAlreadyRunning;
                return View(model);
            }

            // get the selected configurations
            List<Module.Infrastructure.Configuration.IMandantenConfiguration> configs;
            // A token limits the run to that tenant; no token selects every configured tenant.
            if (!string.IsNullOrEmpty(customerToken))
            {
                configs = new List<Module.Infrastructure.Configuration.IMandantenConfiguration>();
                configs.Add(MandantenConfigHandler.GetConfigurationByCustomerToken(customerToken));
            }
            else
            {
                configs = MandantenConfigHandler.GetAllMandantenConfigs();
            }

            try
            {
                // From here on, pollers see an update in progress until the finally block clears
                // the dictionary.
                currentUpdates = new ConcurrentDictionary<string, IEnumerator<IUpdateService>>();

                // one update can be responsible for more than one customerToken, fix this for this db
                foreach (var config in configs.DistinctBy(c => c.ConnectionString.ToLowerInvariant()).ToList())
                {
                    // A database with nothing pending is skipped without any message being queued.
                    var updates = GetUpdateServices(moduleHelper, config.ConnectionString);
                    if (updates.Any())
                    {
                        // -------------- Backup database -----------------
                        if (IoC.Kernel.Get<UpdateSettings>().ForceDatabaseBackup)
                        {
                            var connection = new TellaLinConnection(config.ConnectionString);

                            // Each entry is a tag, a CSS class and a text, which the polling
                            // client renders as one line.
                            updateInfos.Enqueue(new Tuple<string, string, string>
                                                    ("span", "text", string.Format(Resources.Database.UpdateDoBackup, connection.DatabaseName, AppSettings.BackupFolder)));

                            var bSuccess = true;
                            var bError = string.Empty;
                            TpFault backupFault = null;
                            // The backup runs through the module service for this tenant.
                            // SecuredWebCall reports transport failure through its result and
                            // error text, and the returned fault carries any failure on the
                            // service side.
                            IoC.Kernel.Get<ModuleServiceDelegate>().Invoke(service =>
                            {
                                bSuccess = StaticServiceCallHelper.SecuredWebCall(service as ICommunicationObject, out bError,
                                                () => {
                                                    backupFault = service.BackupDatabase(TpAuthentication.Empty, config.CustomerToken);
                                                });
                            });

                            // evaluate error status of service call
                            if (!StaticServiceCallHelper.EvaluateFault(backupFault, bSuccess, ref bError))
                            {
                                 updateInfos.Enqueue(new Tuple<string, string, string>("span", "important", Resources.Database.UpdateBackupFailed));
                                 updateInfos.Enqueue(new Tuple<string, string, string>("span", "error", bError));
                                // Skipping here only leaves this database out. Other tenants in
                                // the loop are still backed up and updated.
                                continue; // Without a backup do not update database
                            }
                        }

                        // The enumerator over this round's pending updates is stored under the
                        // token, because RunUpdates reads and replaces it there. The call blocks
                        // until this tenant is fully done.
                        currentUpdates.TryAdd(config.CustomerToken, updates.GetEnumerator());
                        // initiate recursive updating (checks for more updates after each update)
                        RunUpdates(config.CustomerToken).GetAwaiter().GetResult();
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception that escapes RunUpdates or the backup step stops the loop, so any
                // later tenants are not processed in this run.
                IoC.TechLogService.LogException(GetType(), ex);

                model.Exception = ex.Message;
            }
            finally
            {
                // Clearing the dictionary lets the next Update start and tells pollers that only
                // queued messages remain.
                currentUpdates = null;
            }

            // The view gets back the same token, or null for an all-tenant run.
            model.CustomerToken = customerToken;
            return View(model);
        }
        
        /// <summary>
        /// Get updates for a certain database, if any available
        /// </summary>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        internal static List<IUpdateService> GetUpdateServices(ModuleHelper moduleHelper, string connectionString)
        {
            // reset version cache => db versions must be retrieved from database
            AuditTrailHelper.ResetVersionCache(connectionString);
            // first check for TpCoreDb updates
            var updates = moduleHelper.GetModules()
                                      .Where(mod => mod.ModuleKey == @"TpCoreDb")
                                      .Where(mod => mod.TechModuleInformation != null)
                                      .SelectMany(mod => mod.TechModuleInformation.GetUpdateServices())
                                      .Where(update => update != null && update.CheckUpdateVersion(connectionString))
                                      .ToList();

            // Pending TpCoreDb updates are returned alone, so the core schema is brought up to
            // date before any other module. For example, with one core update and two other
            // pending ones, the first call returns only the core update, and the next call after
            // it has run returns the other two.
            if (updates.Any())
                return updates;

            // now the others
            updates = moduleHelper.GetModules()
                                  .OrderBy(mod => mod.ModuleKey)
                                  .Where(mod => mod.TechModuleInformation != null)
                                  .SelectMany(mod => mod.TechModuleInformation.GetUpdateServices())
                                  .Where(update => update != null && update.CheckUpdateVersion(connectionString))
                                  .ToList();

            return updates;
        }

        /// <summary>
        /// Fired when updating information is polled from client
        /// </summary>
        /// <param name="updateId"></param>
        /// <returns></returns>
        [Authorize, HttpPost]
        public ActionResult OnUpdateInformation(string updateId)
        {
            // Each poll returns at most one queued line.
            var info = new UpdateInformationModel();
            Tuple<string, string, string> newInfo = null;

            // There is more to come if a line was just dequeued, or if an update is still running
            // even though the queue is momentarily empty.
            if (updateInfos.TryDequeue(out newInfo) || currentUpdates != null)
            {
                info.MoreInformationToCome = true;
            }
            else
            {
                // False only when the queue is empty and currentUpdates is null, which tells the
                // client to stop polling.
                info.MoreInformationToCome = false;
            }// everything was transferred, we are done

            // Three cases follow: a line was dequeued and is returned; an update is running with
            // nothing queued, so an empty item is returned after a pause; or everything is done,
            // which also pauses before answering.
            if (info.MoreInformationToCome && newInfo != null)
            {
                info.Element = newInfo.Item1;
                info.Class = newInfo.Item2;
                info.Information = newInfo.Item3;
            }
            else
            {
                // polling is much faster than new info is available, let us sleep a little
                System.Threading.Thread.Sleep(500);
            }

            // DenyGet matches the HttpPost attribute; the client must poll with POST.
            return Json(info, JsonRequestBehavior.DenyGet);
        }

        /// <summary>
        /// Start the next update for customerToken cascading
        /// </summary>
        /// <param name="customerToken"></param>
        private async Task RunUpdates(string customerToken, bool printTitle = true)
        {
            // The connection string is looked up again by token, so this method depends only on
            // the token and the enumerator stored for it.
            string connectionString = MandantenConfigHandler.GetConfigurationByCustomerToken(customerToken).ConnectionString;
            if (printTitle)
            {
                // The tenant heading is queued only on the first round; the recursive calls pass
                // false so it is not repeated.
                updateInfos.Enqueue(new Tuple<string, string, string>("h3", "text", customerToken));
            }

            bool errorCaught = false;

            try
            {
                // fire on migration
                var updateOccurred = false;
                // The stored enumerator is advanced through the updates found for this round, one
                // DoUpdate per service.
                while (currentUpdates[customerToken].MoveNext())
                {
                    // While its update runs, the service's progress events are forwarded into the
                    // shared queue.
                    currentUpdates[customerToken].Current.OnModuleUpdate += CurrentOnOnModuleUpdate;
                    try
                    {
                        currentUpdates[customerToken].Current.DoUpdate(connectionString);
                    }
                    finally
                    {
                        // Setting the flag and unsubscribing in finally keeps the handler from
                        // staying attached to a service whose update threw; the exception still
                        // reaches the catch blocks below.
                        updateOccurred = true;
                        currentUpdates[customerToken].Current.OnModuleUpdate -= CurrentOnOnModuleUpdate;
                    }
                }

                if (updateOccurred)
                {
                    // Finished is reported only when at least one update ran in this round,
                    // otherwise the text says no update was needed.
                    updateInfos.Enqueue(new Tuple<string, string, string>("span", "important", Resources.Database.UpdateFinished));
                }
                else
                {
                    updateInfos.Enqueue(new Tuple<string, string, string>("span", "important", Resources.Database.UpdateNotNeeded));
                }
            }
            catch (UpdatePreRequisitesException ex)
            {
                // Prerequisite failures get a fixed message without the exception text; the
                // details go only to the tech log.
                updateInfos.Enqueue(new Tuple<string, string, string>("span", "error", Resources.Database.UpdatePreRequisites));
                IoC.TechLogService.LogException(GetType(), ex);

                errorCaught = true;
            }
            catch (Exception ex)
            {
                updateInfos.Enqueue(new Tuple<string, string, string>("span", "important", Resources.Database.UpdateFailed));
                // For other failures, the exception message is also shown to the operator after
                // the generic failure line.
                updateInfos.Enqueue(new Tuple<string, string, string>("span", "error", ex.Message));
                IoC.TechLogService.LogException(GetType(), ex);
                
                errorCaught = true;
            }
            finally
            {
                // Updates are discovered again after every round, because a finished update can
                // make further updates applicable. For example, a TpCoreDb update can raise the
                // core version so that other modules' updates now pass their version check.
                var updates = GetUpdateServices(moduleHelper, connectionString);
                if (updates.Any() && !errorCaught)
                {
                    // The comparison value is the enumerator that was just read, so the stored
                    // entry is replaced with the new round and the method recurses without
                    // printing the heading again.
                    currentUpdates.TryUpdate(customerToken, updates.GetEnumerator(), currentUpdates[customerToken]);

                    await RunUpdates(customerToken, false);
                }
                else
                {
                    IEnumerator<IUpdateService> enumerator;
                    // Once nothing is pending or an error was caught, the token's entry is
                    // removed. Pending updates are not retried after an error.
                    currentUpdates.TryRemove(customerToken, out enumerator);
                }
            }
        }

        /// <summary>
        /// Each get returns a lambda that only writes to the static queue and uses none of the
        /// controller's instance state.
        /// </summary>
        private static ModuleUpdateInformDelegate CurrentOnOnModuleUpdate
        {
            get
            {
                return (module, version, step, updateInfo) =>
                {
                    // Progress is queued as plain text in the form "[module version] info", and
                    // the step argument is not shown. For example, a module "M" at version "5"
                    // with info "done" yields "[M 5] done".
                    updateInfos.Enqueue(new Tuple<string, string, string>("span", "text", "[" + module + " " + version + "] " + updateInfo));
                };
            }
        }
    }
}
