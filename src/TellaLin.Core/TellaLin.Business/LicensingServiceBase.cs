/*
 * Decides whether the running product is licensed and manages the licenses behind that decision:
 * application licenses, which hold a key pool bought for a product line, and user licenses, which
 * tie a user to one of those pools. The subclass supplies VerifyApplicationLicense, which decodes
 * a license code into its app key, key counts, expiry date and version range. The base class calls
 * it wherever it needs those values, because storage only keeps the licensee name and code. Remote
 * service clients register new license codes and request upgrade offers. The application keys, the
 * test-license settings and the storage are fixed at construction and shared by every method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Business.DataAccess;
using TellaLin.Business.LicensingService;
using TellaLin.Dao.Licensing;
using TellaLin.Dao.Users;
using TellaLin.Enums.Core;
using TellaLin.Enums.Licenses;
using TellaLin.Interfaces.LicensingService;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.LicensingService;
using ILicensingService = TellaLin.Interfaces.LicensingService.ILicensingService;

namespace TellaLin.Business
{
    /// <summary>
    /// Each query is restricted to ApplicationKeys, so one subclass instance only sees and hands
    /// out licenses for its own product lines.
    /// </summary>
    public abstract class LicensingServiceBase : BusinessServiceBase, ILicensingService
    {
        #region Private

        /// <summary>
        /// Length in days of the trial period, counted from the first entry created in the
        /// database; null disables this trial check.
        /// </summary>
        private readonly int? testLicenseDuration;
        /// <summary>
        /// Fixed date on which a trial ends, independent of database age; null disables this trial
        /// check.
        /// </summary>
        private readonly DateTime? testLicenseExpiration;
        /// <summary>
        /// Grace period in days after validUntil during which IsLicenseValid still accepts the
        /// license.
        /// </summary>
        private const int DEFERRED_PERIOD = 10;

        #endregion

        #region Protected

        /// <summary>
        /// Persistence for application and user licenses; every read and write in this class goes
        /// through it with the caller's connection.
        /// </summary>
        protected ILicenseStorage LicenseStorage { get; private set; }

        /// <summary>
        /// Product-line keys this service is responsible for; used both to filter storage queries
        /// and to reject license codes for other product lines.
        /// </summary>
        protected string[] ApplicationKeys { get; private set; }

        #endregion

        #region Abstract

        /// <summary>
        /// Decodes a license code for the given licensee; callers catch
        /// ApplicationLicenseException, so an invalid code is expected to surface that way.
        /// </summary>
        protected abstract void VerifyApplicationLicense(ITellaLinConnection connection, string licensedFor, string licenseKey, out string applicationKey, out int licenseCount, out int licenseUsed, out DateTime validUntil, out string validForVersion);

        #endregion

        #region CTor

        /// <summary>
        /// The base receives null for its first argument and only the transaction factory.
        /// </summary>
        protected LicensingServiceBase(string[] applicationKeyParameter, int? testLicenseDurationParameter, DateTime? testLicenseExpirationParameter,
                                       ILicenseStorage licenseStorage, Func<ITellaLinConnection, Common.DataAccess.ITransaction> transactionFunc) :
            base(null, transactionFunc)
        {
            this.ApplicationKeys = applicationKeyParameter;
            this.testLicenseDuration = testLicenseDurationParameter;
            this.testLicenseExpiration = testLicenseExpirationParameter;

            // Without an explicit storage the instance resolves one from the IoC kernel, so the
            // container must be configured before such a service is built.
            this.LicenseStorage = licenseStorage ?? IoC.Kernel.Get<ILicenseStorage>();
        }

        #endregion

        #region ILicensingService Members

        /// <summary>
        /// Returns the licensing state of the product.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <param name="userId">The ID of the user requesting the licensing state.</param>
        /// <param name="daysLeft">In case of a test license returns how many days are left until the license becomes invalid.</param>
        /// <param name="applicationKey">The application key of the license.</param>
        public virtual LicensingState GetLicensingState(ITellaLinConnection connection, Guid userId, out int daysLeft, out string applicationKey)
        {
            // Picks one state out of all the user's licenses with a fixed priority: valid, then
            // test license found, then test license expired, then user license needed. With no
            // user license it falls back to whether any application license exists, and then to
            // the trial period.
            if (connection == null)
                throw new ArgumentNullException("connection");

            LogService.LogMethodInvocation(GetType(), "GetLicensingState", userId);

            // -1 stays in place only when nothing later assigns a day count, for example when the
            // user holds only Professional licenses.
            daysLeft = -1;

            // Loads the user's licenses for all configured application keys; each is checked on
            // its own and collected with its app key.
            var userLicenses = this.LicenseStorage.GetUserLicenseForApplications(connection, userId, this.ApplicationKeys);

            var userLicensingState = new List<Tuple<LicensingState, string>>();

            foreach (var userLicense in userLicenses)
            {
                DateTime validUntil;
                string userAppKey;
                string validVersion;
                // The user license stores only the link to its application license, so expiry and
                // version must be decoded from that application license's code.
                this.VerifyUserLicense(connection, userLicense, out userAppKey, out validUntil, out validVersion);

                // TellaLin ONE can only run with an Microsoft Access Database
                if (userAppKey == ProductLineHelper.ToApplicationKey(ProductLine.Professional))
                {
                    // A Professional-line user license is recorded as UserLicenseNeeded and skips
                    // the validity checks; it therefore ranks below any valid or trial result from
                    // another license.
                    LogService.LogError(GetType(), "The User License belongs to TellaLin ONE and therefore can only be used with a Microsoft Access Database");
                    userLicensingState.Add(new Tuple<LicensingState, string>(LicensingState.UserLicenseNeeded, userAppKey));
                    continue;
                }

                int customerDaysLeft;
                // The trial check runs only when the license itself is invalid, and it overwrites
                // daysLeft with the trial days. For example, a first expired license with 7 trial
                // days left sets daysLeft to 7. A second valid license with 200 days then raises
                // it to 200 in the Max below.
                var state = IsLicenseValid(connection, validUntil, validVersion, out customerDaysLeft) ? LicensingState.LicenseValid :
                                 IsTestLicenseFound(connection, out daysLeft) ? LicensingState.TestLicenseFound :
                                 LicensingState.TestLicenseExpired;

                if (state == LicensingState.LicenseValid)
                {
                    // An unlimited license reports int.MaxValue from IsLicenseValid, so daysLeft
                    // becomes int.MaxValue in that case.
                    daysLeft = Math.Max(daysLeft, customerDaysLeft);
                }
                userLicensingState.Add(new Tuple<LicensingState, string>(state, userAppKey));
            }

            // The first match in storage order wins within each state, so the returned
            // applicationKey depends on the order of userLicenses.
            var validLicense = userLicensingState.FirstOrDefault(t => t.Item1 == LicensingState.LicenseValid);
            if (validLicense != null)
            {
                applicationKey = validLicense.Item2;
                return validLicense.Item1;
            }

            var testLicense = userLicensingState.FirstOrDefault(t => t.Item1 == LicensingState.TestLicenseFound);
            if (testLicense != null)
            {
                applicationKey = testLicense.Item2;
                return testLicense.Item1;
            }

            var testLicenseExpired = userLicensingState.FirstOrDefault(t => t.Item1 == LicensingState.TestLicenseExpired);
            if (testLicenseExpired != null)
            {
                applicationKey = testLicenseExpired.Item2;
                return testLicenseExpired.Item1;
            }

            var userLicenseInvalid = userLicensingState.FirstOrDefault(t => t.Item1 == LicensingState.UserLicenseNeeded);
            if (userLicenseInvalid != null)
            {
                applicationKey = userLicenseInvalid.Item2;
                return userLicenseInvalid.Item1;
            }

            // From here on the user has no user license for these app keys, so the answer depends
            // on application licenses and the trial alone.
            applicationKey = string.Empty;
            var applicationKeys = this.ApplicationKeys.ToList();
            // The key list is passed by ref, so the storage may change it; the contains check
            // below inspects the list as the storage left it.
            if (this.LicenseStorage.IsApplicationLicensed(connection, ref applicationKeys))
            {
                // A multi-user application license gets its own state instead of asking for a user
                // license.
                if(applicationKeys.Contains(ProductLineHelper.ToApplicationKey(ProductLine.ProfessionalMultiUser)))
                    return LicensingState.MultiUserNetwork;

                return LicensingState.UserLicenseNeeded;
            }

            // With no application license at all, the trial period is the last chance; daysLeft
            // then carries the remaining trial days, or 0 when none are left.
            if (!IsTestLicenseFound(connection, out daysLeft))
                return LicensingState.NoValidApplicationLicenseFound;

            return LicensingState.TestLicenseFound;
        }

        public virtual IApplicationLicense AddApplicationLicense(ITellaLinConnection connection, string licensedFor, string licenseCode)
        {
            // Checks follow a fixed order: decode locally, reject foreign product lines and
            // duplicates, register with the remote licensing service, and only then persist. A
            // code that fails any check is never stored.
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (string.IsNullOrEmpty(licensedFor))
                throw new ArgumentNullException("licensedFor");
            if (string.IsNullOrEmpty(licenseCode))
                throw new ArgumentNullException("licenseCode");

            LogService.LogMethodInvocation(GetType(), "AddApplicationLicense", licensedFor, licenseCode);

            int licenseCount, licenseUsed;
            DateTime validUntil;
            string validForVersion, applicationKey;
            // Throws for an undecodable code before any network call; the decoded app key decides
            // which product line the code belongs to.
            this.VerifyApplicationLicense(connection, licensedFor, licenseCode, out applicationKey, out licenseCount, out licenseUsed, out validUntil, out validForVersion);

            // Codes for product lines outside ApplicationKeys are refused even when they decode
            // correctly.
            if (!this.ApplicationKeys.Contains(applicationKey))
                throw new WrongProductLineLicenseException();

            // Duplicates are detected by the pair of app key and license code.
            var existingLicense = this.LicenseStorage.GetApplicationLicense(connection, applicationKey, licenseCode);
            if (existingLicense != null)
                throw new ApplicationLicenseExistsException(licensedFor, licenseCode);

            // The client is built from the named endpoint configuration and disposed after the
            // registration call.
            using (var licensingService = new LicensingServiceClient("BasicHttpsBinding_ILicensingService"))
            {
                var reg = new RegistrationDto
                {
                    LicensedFor = licensedFor,
                    LicenseCode = licenseCode
                };

                // The full culture name of the current thread, such as "de-DE", is sent so the
                // service can localize its reply.
                string lang = Thread.CurrentThread.CurrentCulture.Name;

                var result = licensingService.RegisterLicense(reg, lang);

                // if the registration isn't successful return error code
                if (result.Result != RegistrationResult.Ok)
                {
                    throw new LicenseRegistrationException(result.Error);
                }
            }

            // Only the code, licensee and app key are persisted; counts, expiry and version are
            // decoded again on every read.
            var appLicense = new ApplicationLicense
                {
                    LicenseCode = licenseCode,
                    LicensedFor = licensedFor,
                    AppKey = applicationKey,
                };

            var newAppLicense = this.LicenseStorage.SaveApplicationLicense(connection, appLicense);
            // Reloads through GetApplicationLicense so the returned object carries the decoded
            // counts, expiry and version; null from storage yields null.
            return newAppLicense != null ? this.GetApplicationLicense(connection, newAppLicense.Id) : null;
        }

        public virtual void RemoveApplicationLicense(ITellaLinConnection connection, Guid applicationLicenseId)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            // An empty GUID is rejected because it cannot identify a stored license.
            if (applicationLicenseId == Guid.Empty)
                throw new ArgumentException("applicationLicenseId");

            LogService.LogMethodInvocation(GetType(), "RemoveApplicationLicense", applicationLicenseId);

            // Only the application license is deleted here; the shown code does not remove user
            // licenses that point to it.
            this.LicenseStorage.DeleteApplicationLicense(connection, applicationLicenseId);
        }

        /// <summary>
        /// Registrate a user at this application by filling all possible method and adding the
        /// user to the userLicense table.
        /// </summary>
        /// <param name="connection">content connection - all operations within SAME content</param>
        /// <param name="userIds">List of IDs of the user to registered.</param>
        public virtual void RegisterUsers(ITellaLinConnection connection, List<Guid> userIds, Guid? applicationLicenseId = null)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            // A null or empty list is a no-op and is not logged.
            userIds = userIds ?? new List<Guid>();
            if (!userIds.Any())
                return;

            LogService.LogMethodInvocation(GetType(), "RegisterUsers", userIds.Count, userIds);

            // Key counts come from decoding each license code; when an ID is given, only that
            // application license is considered.
            var applicationLicenses = this.GetApplicationLicenses(connection);
            if (applicationLicenseId.HasValue)
            {
                applicationLicenses = applicationLicenses.Where(ap => ap.Id == applicationLicenseId.Value).ToList();
            }

            foreach (var userId in userIds)
            {
                // hacky solution to always licence the admin user, otherwise the login won't be possible
                if(userId == new Guid("277B45D9-5DF0-4C21-A57C-A29FA5FC7BB2"))
                    continue;

                // if no applicationlicense is found, have a look if the user 
                // already obtains a userlicense for the same appkey

                var applicationLicenseFound = false;
                // Tracks per user which app keys already got a user license in this call, so a
                // user takes at most one key per product line even when several application
                // licenses share it.
                var satisfiedAppKeys = new HashSet<string>();

                foreach (var applicationLicense in applicationLicenses)
                {
                    // Licenses without free keys are skipped, as are null entries and those whose
                    // decoded app key is foreign.
                    if (applicationLicense == null || !(applicationLicense.FreeKeys > 0))
                        continue;
                    if (!this.ApplicationKeys.Contains(applicationLicense.AppKey))
                        continue;
                    // User should only have on userlicense per appkey. Only create a new userlicense
                    // if the appkey isn't satisfied
                    if (satisfiedAppKeys.Contains(applicationLicense.AppKey))
                        continue;

                    // An existing user license for the app key is reused and re-pointed to this
                    // application license, so a user never holds two rows for one key.
                    var userLicense = this.LicenseStorage.GetUserLicense(connection, applicationLicense.AppKey, userId) ?? new UserLicense();
                    userLicense.UserId = userId;
                    userLicense.AppKey = applicationLicense.AppKey;

                    // Moving the user license to this application license is what consumes one of
                    // its keys.
                    userLicense.ApplicationLicenseId = applicationLicense.Id;
                    this.LicenseStorage.SaveUserLicense(connection, userLicense);

                    // The in-memory used count rises with each assignment, so later users in the
                    // same call see the key as taken without reloading.
                    applicationLicense.UsedKeys++;

                    applicationLicenseFound = true;
                    satisfiedAppKeys.Add(applicationLicense.AppKey);
                }

                if (applicationLicenseFound)
                    continue;

                // The first user who gets no key at all stops the loop; users handled earlier keep
                // the licenses already saved on the connection.
                throw new NoUserLicenseLeftException(Factory.UserService.LoadUser(connection, userId).SaveAsName, string.Join("/",
                                                                                      ApplicationKeys.Select(ApplicationLicenseStub.ApplicationKeyToString)));
            }
        }

        /// <summary>
        /// Unregisters a user. This method will redistribute the usable licenses.
        /// </summary>
        /// <param name="connection">content connection - all operations within SAME content</param>
        /// <param name="userIds">List of IDs of the user to unregistered.</param>
        public virtual void UnregisterUsers(ITellaLinConnection connection, List<Guid> userIds, Guid? applicationLicenseId = null)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            userIds = userIds ?? new List<Guid>();
            if (!userIds.Any())
                return;

            LogService.LogMethodInvocation(GetType(), "UnregisterUsers", userIds.Count, userIds);
            // A single storage call removes the users' licenses for all configured app keys,
            // optionally limited to one application license, which frees their keys.
            this.LicenseStorage.DeleteUserLicenses(connection, this.ApplicationKeys, userIds, applicationLicenseId);
        }

        /// <summary>
        /// Returns all existing application licenses
        /// </summary>
        public virtual List<IApplicationLicense> GetApplicationLicenses(ITellaLinConnection connection)
        {
            IsNotNull(connection, "Connection");

            using (new ProfileRegion("GetApplicationLicenses"))
            {
                // Storage returns licensee and code only; each entry is enriched by decoding its
                // code in place.
                var applicationLicenses = this.LicenseStorage.GetApplicationLicenses(connection, this.ApplicationKeys).ToList();

                foreach (var appLicense in applicationLicenses)
                {
                    try
                    {
                        int countKeys, usedKeys;
                        DateTime validUntil;
                        string validForVersion, appKey;

                        // Decoding runs against the stored code each time, so counts and expiry
                        // always reflect the code rather than any cached value.
                        this.VerifyApplicationLicense(connection,
                                                      appLicense.LicensedFor,
                                                      appLicense.LicenseCode,
                                                      out appKey,
                                                      out countKeys,
                                                      out usedKeys,
                                                      out validUntil,
                                                      out validForVersion);

                        appLicense.AppKey = appKey;
                        appLicense.CountKeys = countKeys;
                        appLicense.UsedKeys = usedKeys;
                        appLicense.ValidUntil = validUntil;
                        appLicense.ValidForVersion = validForVersion;
                    }
                    catch (ApplicationLicenseException applicationLicenseEx)
                    {
                        IoC.TechLogService.LogException(GetType(), applicationLicenseEx);
                        // An undecodable license is kept in the list with no keys. Its ValidUntil
                        // is set to DateTime.MaxValue, which IsLicenseValid treats as no expiry
                        // date.
                        appLicense.CountKeys = appLicense.UsedKeys = 0;
                        appLicense.ValidUntil = DateTime.MaxValue;
                    }
                }

                LogService.LogMethodResult(GetType(), "GetApplicationLicenses", applicationLicenses.Count, applicationLicenses);

                return applicationLicenses;
            }
        }

        public virtual IApplicationLicense GetApplicationLicense(ITellaLinConnection connection, Guid applicationLicenseId)
        {
            IsNotNull(connection, "Connection");

            // Loads the stored entry by ID and fills in the decoded values just as
            // GetApplicationLicenses does for each entry.
            var appLicense = this.LicenseStorage.LoadApplicationLicense(connection, applicationLicenseId);

            try
            {
                int countKeys, usedKeys;
                DateTime validUntil;
                string validForVersion, appKey;

                this.VerifyApplicationLicense(connection,
                                              appLicense.LicensedFor,
                                              appLicense.LicenseCode,
                                              out appKey,
                                              out countKeys,
                                              out usedKeys,
                                              out validUntil,
                                              out validForVersion);

                appLicense.AppKey = appKey;
                appLicense.CountKeys = countKeys;
                appLicense.UsedKeys = usedKeys;
                appLicense.ValidUntil = validUntil;
                appLicense.ValidForVersion = validForVersion;
            }
            catch (ApplicationLicenseException applicationLicenseEx)
            {
                IoC.TechLogService.LogException(GetType(), applicationLicenseEx);
                // The failure is logged and the license comes back with zero keys instead of
                // throwing to the caller.
                appLicense.CountKeys = appLicense.UsedKeys = 0;
                appLicense.ValidUntil = DateTime.MaxValue;
            }

            return appLicense;
        }

        public virtual List<IUserLicense> SearchUserLicenses(ITellaLinConnection connection, IUserSearch search)
        {
            IsNotNull(connection, "Connection");
            IsNotNull(search, "Search");

            LogService.LogMethodInvocation(GetType(), "SearchUserLicenses", search);

            return this.LicenseStorage.SearchUserLicenses(connection, this.ApplicationKeys, search).ToList();
        }

        public List<IUserLicense> GetUserLicenseForApplication(ITellaLinConnection connection, Guid applicationLicenseId)
        {
            // Lists the user licenses that point to one application license, without filtering by
            // ApplicationKeys.
            return this.LicenseStorage.GetUserLicenseForApplications(connection, applicationLicenseId).ToList();
        }

        public virtual bool IsLicenseValid(ITellaLinConnection connection, DateTime validUntil, string validForVersion, out int daysLeft)
        {
            IsNotNull(connection, "Connection");
            LogService.LogMethodInvocation(GetType(), "IsLicenseValid", validUntil, validForVersion);
            
            // int.MaxValue is the day count reported for licenses without an expiry date.
            daysLeft = int.MaxValue;

            // DateTime.MaxValue together with no version range means unlimited in both respects.
            if (validUntil == DateTime.MaxValue && string.IsNullOrEmpty(validForVersion))
                return true;

            if (validUntil != DateTime.MaxValue)
            {
                // Days left may be negative during the grace period. For example, validUntil three
                // days ago gives -3 but still passes, because validUntil plus 10 days lies in the
                // future; eleven days ago fails.
                daysLeft = (int)(validUntil - TimeHelper.Today).TotalDays;

                // check for license expiration
                if (validUntil.AddDays(DEFERRED_PERIOD) < TimeHelper.Today)
                    return false;
            }

            // check for version number licensing
            if (!string.IsNullOrEmpty(validForVersion))
            {
                // Version ranges are slash-separated entries such as "3.x/4.x", and any one
                // matching entry is enough.
                var listOfVersions = validForVersion.Split('/');
                var validLicense = false;

                try
                {
                    foreach (var elem in listOfVersions)
                    {
                        // Trailing 'x' characters are wildcards and are stripped, leaving a
                        // prefix. For "4.x" the prefix is "4.", which matches assembly version
                        // 4.2, written as "4.2".
                        var version = elem.TrimEnd('x');
                        var assBase = GetType().Assembly.GetName().Version;
                        // The prefix is compared against "Major.Minor" of the subclass's assembly.
                        // A prefix longer than that string makes Substring throw.
                        if ((assBase.Major.ToString() + "." + assBase.Minor.ToString()).Substring(0, version.Length) == version)
                            validLicense = true;
                    }
                }
                catch (Exception exc)
                {
                    // Any exception during the comparison, including the Substring case above,
                    // makes the license invalid rather than propagating.
                    LogService.LogException(GetType(), exc);
                    return false;
                }
                return validLicense;
            }

            return true;
        }

        public bool IsLicenseUpgradeNeeded(ITellaLinConnection connection, string validForVersion)
        {
            IsNotNull(connection, "Connection");
            LogService.LogMethodInvocation(GetType(), "IsLicenseForUpgrade", validForVersion);

            // Only application licenses restricted to versions take part; unrestricted ones never
            // trigger an upgrade.
            var applicationLicenseStubs = this.GetApplicationLicenses(connection)
                .Where(l => !string.IsNullOrEmpty(l.ValidForVersion));

            foreach (var applicationLicenseStub in applicationLicenseStubs)
            {
                // A license needs an upgrade when none of its prefixes starts the given version.
                // For example, "3.x" against "4.1" gives true, while "4.x" gives false.
                var upgradeLicense = applicationLicenseStub.ValidForVersion.Split('/')
                    .Select(version => version.TrimEnd('x')) // remove the substitute character
                    .All(check => !validForVersion.StartsWith(check));

                if (upgradeLicense)
                    return true;
            }

            return false;
        }

        public RequestOfferResult RequestUpgradeOffer(ITellaLinConnection connection, IRequestUpgradeOffer request)
        {
            IsNotNull(connection, "Connection");
            LogService.LogMethodInvocation(GetType(), "RequestUpgradeOffer", request.FullName, request.Company, request.Email);

            // Sends the state of every application license to the upgrade service; ValidUntil of
            // DateTime.MaxValue goes out as null, meaning no expiry.
            var applicationLicenses = this.GetApplicationLicenses(connection).Select(
                al => new Business.UpgradeService.ApplicationLicenseDto
                {
                    ApplicationKey = al.AppKey,
                    CountKeys = al.CountKeys,
                    LicenseCode = al.LicenseCode,
                    LicensedFor = al.LicensedFor,
                    UsedKeys = al.UsedKeys,
                    ValidUntil = al.ValidUntil == DateTime.MaxValue ? default(DateTime?) : al.ValidUntil,
                    ValidForVersion = al.ValidForVersion
                }).ToList();

            using(var client = new UpgradeService.UpgradeServiceClient("BasicHttpsBinding_IUpgradeService"))
            {
                var sender = new UpgradeService.UpgradeOfferSenderDto
                {
                    Company = request.Company,
                    Email = request.Email,
                    FullName = request.FullName,
                    Phone = request.Phone
                };

                // The two-letter UI language, such as "de", is sent, unlike the full culture name
                // used for registration.
                var lang = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
                // Error stays the result only when the service returns no offer; an Error result
                // from the service throws with its message instead.
                var result = RequestOfferResult.Error;

                // The returned OfferResult is mapped one-to-one onto RequestOfferResult, and
                // unknown values throw ArgumentOutOfRangeException.
                var offer = client.GetUpgradeOffer(sender, lang, applicationLicenses);
                if (offer != null)
                {
                    switch (offer.Result)
                    {
                        case UpgradeService.OfferResult.Error:
                            throw new Exception(offer.Error);
                        case UpgradeService.OfferResult.NoUpgradeNecessary:
                            result = RequestOfferResult.UpToDate;
                            break;
                        case UpgradeService.OfferResult.AutomaticOffer:
                            result = RequestOfferResult.AutomaticUpgrade;
                            break;
                        case UpgradeService.OfferResult.ManualOffer:
                            result = RequestOfferResult.ManualUpgrade;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
                return result;
            }
        }

        #endregion

        #region Private Methods

        private bool IsTestLicenseFound(ITellaLinConnection connection, out int daysLeft)
        {
            var testLicenseFound = false;

            // The creation date of the first database entry marks the start of the trial period.
            var creationDate = this.LicenseStorage.GetFirstEntryCreatedDate(connection);

            // check for time license
            var testLicenseTimeLeft = 0;

            // Example: a 30-day trial whose first entry was created 10 days ago leaves 20 days. A
            // creation date in the future would leave more than 30 days, which is treated as 0.
            if (this.testLicenseDuration.HasValue)
            {
                // Check for term of test license
                testLicenseTimeLeft = Math.Max((int)((creationDate.Date.AddDays(this.testLicenseDuration.Value) - TimeHelper.Today).TotalDays), 0);

                // check for extendible test license, $extend
                if (testLicenseTimeLeft > this.testLicenseDuration.Value)
                    testLicenseTimeLeft = 0;
            }

            // check for time limited test license
            var testLicenseTimeExpirationLeft = 0;
            // Days until the fixed expiration date, clamped at 0 once that date has passed.
            if (this.testLicenseExpiration.HasValue)
                testLicenseTimeExpirationLeft = Math.Max((int)(this.testLicenseExpiration.Value - TimeHelper.Today).TotalDays, 0);

            // The longer of the two trials counts; with neither configured, daysLeft is 0 and no
            // test license is found.
            daysLeft = Math.Max(testLicenseTimeLeft, testLicenseTimeExpirationLeft);

            if (daysLeft > 0)
                testLicenseFound = true;

            return testLicenseFound;
        }

        private void VerifyUserLicense(ITellaLinConnection connection, IUserLicense license, out string appKey, out DateTime validUntil, out string validForVersion)
        {
            if (connection == null)
                throw new ArgumentNullException("license");

            // find the associated application license of the user license
            var applicationLicense = this.LicenseStorage.LoadApplicationLicense(connection, license.ApplicationLicenseId);

            // now we know where this license is from
            int countKeys, usedKeys;
            // Only app key, expiry and version are passed on; the key counts are decoded but
            // discarded.
            this.VerifyApplicationLicense(
                connection,
                applicationLicense.LicensedFor,
                applicationLicense.LicenseCode,
                out appKey,
                out countKeys,
                out usedKeys,
                out validUntil,
                out validForVersion);
        }

        #endregion
    }
}
