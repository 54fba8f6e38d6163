/*
 * Reads and writes three groups of settings (attendance, automated mails, auto-registration)
 * through SettingsStorage on a connection the caller passes in. Each Load method reads its keys
 * one at a time under the group's GroupKey, gives each read a fallback value, and packs the
 * results into a stub object. If a read fails, the Load method returns a stub built only from
 * fallback values. Save methods write the same keys one at a time with no error handling, so
 * failures reach the caller. A Load and its Save must use the same group key, item keys and value
 * types so that a saved value reads back unchanged.
 */
using System;
using PrilaVia.Data.Exceptions;
using TellaLin.Business.DataAccess;
using TellaLin.Dao.Settings;
using TellaLin.Enums.Mails;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Interfaces.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business
{
    public partial class ConfigurationProvider : BusinessServiceBase, IConfigurationProvider, ITellaLinService
    {
        private const double ZERO = 0.0;


        private const int HIERARCHY_LEVEL = 2;

        /// <summary>
        /// Builds the attendance settings from two boolean reads. The only error path is the catch
        /// below, so callers never see an exception from this method.
        /// </summary>
        public IAttendanceSettings LoadAttendanceSettings(ITellaLinConnection connection)
        {
            try
            {
                // The last argument is the fallback for this key. The catch block reuses the same
                // constant, so a failed read and a fallback read give the same value.
                var showStaffOnlyInCoverage = SettingsStorage.LoadSetting<bool>(
                    connection,
                    AttendanceSettings.GroupKey,
                    AttendanceSettings.ShowStaffOnlyInCoverage,
                    AttendanceSettings.ShowStaffOnlyInCoverageDefault);

                // If this second read throws, the value already read into showStaffOnlyInCoverage
                // is thrown away and both properties fall back to their defaults.
                var finishWorkByManuallyBooking = SettingsStorage.LoadSetting<bool>(
                    connection,
                    AttendanceSettings.GroupKey,
                    AttendanceSettings.FinishWorkByManuallyBooking,
                    AttendanceSettings.FinishWorkByManuallyBookingDefault);
                return new AttendanceSettingsStub() { ShowStaffOnlyInCoverage = showStaffOnlyInCoverage, FinishWorkByManuallyBooking = finishWorkByManuallyBooking };
            }
            catch (Exception exception)
            {
                // The attendance loader logs the exception before returning defaults. The mail
                // loader below swallows its exceptions without logging.
                LogService.LogException(GetType(), exception);
                return new AttendanceSettingsStub() { ShowStaffOnlyInCoverage = AttendanceSettings.ShowStaffOnlyInCoverageDefault, FinishWorkByManuallyBooking = AttendanceSettings.FinishWorkByManuallyBookingDefault };
            }
        }

        /// <summary>
        /// Writes both flags without a try block. If the second write throws, nothing here undoes
        /// the first, so the stored group can end up half updated.
        /// </summary>
        public void SaveAttendanceSettings(ITellaLinConnection connection, IAttendanceSettings attendanceSettings)
        {
            // The generic type is inferred as bool from the property. It must match
            // LoadSetting<bool> in LoadAttendanceSettings for the value to read back.
            SettingsStorage.SaveSetting(
                connection,
                AttendanceSettings.GroupKey,
                AttendanceSettings.ShowStaffOnlyInCoverage,
                attendanceSettings.ShowStaffOnlyInCoverage);

            SettingsStorage.SaveSetting(
                connection,
                AttendanceSettings.GroupKey,
                AttendanceSettings.FinishWorkByManuallyBooking,
                attendanceSettings.FinishWorkByManuallyBooking);
        }

        /// <summary>
        /// Loads seven notification kinds. Each kind is a pair: a MailReceiver choice under one key
        /// and a custom address string under a second key in the same group.
        /// </summary>
        public IAutomatedMails LoadMailSettings(ITellaLinConnection connection)
        {
            try
            {
                // Reads are paired in the same order and with the same key constants that
                // SaveMailSettings writes. A key renamed in only one of the two methods would
                // silently read the fallback.
                var mailCoreTimeMailReceiver = SettingsStorage.LoadSetting<MailReceiver>(
                    connection, AutomatedMailsGroup.GroupKey,
                    AutomatedMailsGroup.MailCoreTimeViolation,
                    AutomatedMailsGroup.MailCoreTimeViolationDefault);
                // Custom addresses fall back to string.Empty rather than null, so consumers get an
                // empty string when no address is available.
                var mailCoreTimeMailAddress = SettingsStorage.LoadSetting<string>(
                    connection, AutomatedMailsGroup.GroupKey,
                    AutomatedMailsGroup.MailCoreTimeMailAddress, string.Empty);


                var mailMonthEndClosingMailReceiver = SettingsStorage.LoadSetting<MailReceiver>(
                    connection, AutomatedMailsGroup.GroupKey,
                    AutomatedMailsGroup.MailMonthEndClosing,
                    AutomatedMailsGroup.MailMonthEndClosingDefault);
                var mailMonthEndClosingMailAddress = SettingsStorage.LoadSetting<string>(
                    connection, AutomatedMailsGroup.GroupKey,
                    AutomatedMailsGroup.MailMonthEndClosingAddress,
                    string.Empty);


                var mailTimeEntryAuditMailReceiver = SettingsStorage.LoadSetting<MailReceiver>(
                    connection, AutomatedMailsGroup.GroupKey,
                    AutomatedMailsGroup.MailTimeEntryAudit,
                    AutomatedMailsGroup.MailTimeEntryAuditDefault);
                var mailTimeEntryAuditMailAddress = SettingsStorage.LoadSetting<string>(
                    connection, AutomatedMailsGroup.GroupKey,
                    AutomatedMailsGroup.MailTimeEntryAuditAddress, string.Empty);


                var mailProjectAuditMailReceiver = SettingsStorage.LoadSetting<MailReceiver>(
                    connection, AutomatedMailsGroup.GroupKey,
                    AutomatedMailsGroup.MailProjectAudit,
                    AutomatedMailsGroup.MailProjectAuditDefault);
                var mailProjectAuditMailAddress = SettingsStorage.LoadSetting<string>(
                    connection, AutomatedMailsGroup.GroupKey,
                    AutomatedMailsGroup.MailProjectAuditAddress, string.Empty);


                var mailFireHireMailReceiver = SettingsStorage.LoadSetting<MailReceiver>(
                    connection, AutomatedMailsGroup.GroupKey,
                    AutomatedMailsGroup.MailFireHire,
                    AutomatedMailsGroup.MailFireHireDefault);
                var mailFireHireMailAddress = SettingsStorage.LoadSetting<string>(
                    connection, AutomatedMailsGroup.GroupKey,
                    AutomatedMailsGroup.MailFireHireMailAddress,
                    string.Empty);


                // Item key names differ from the stub property names (for example, MailFireHire
                // fills MailFireAndHire). The mapping is fixed by the initializer below, not by
                // the names.
                var mailFinishedWorkMailReceiver = SettingsStorage.LoadSetting<MailReceiver>(
                   connection, AutomatedMailsGroup.GroupKey,
                   AutomatedMailsGroup.MailFinishedWork,
                   AutomatedMailsGroup.MailFinishedWorkDefault);
                var mailFinishedWorkAddress = SettingsStorage.LoadSetting<string>(
                    connection, AutomatedMailsGroup.GroupKey,
                    AutomatedMailsGroup.MailFinishedWorkAddress,
                    string.Empty);


                var mailAutomaticallyClosedEntryMailReceiver = SettingsStorage.LoadSetting<MailReceiver>(
                   connection, AutomatedMailsGroup.GroupKey,
                   AutomatedMailsGroup.MailAutomaticallyClosedEntry,
                   AutomatedMailsGroup.MailAutomaticallyClosedEntryDefault);
                var mailAutomaticallyClosedEntryAddress = SettingsStorage.LoadSetting<string>(
                   connection, AutomatedMailsGroup.GroupKey,
                   AutomatedMailsGroup.MailAutomaticallyClosedEntryAddress,
                   string.Empty);



                // Every receiver/address pair is assigned here. A new mail kind needs a read
                // above, an entry here, an entry in the catch stub, and two writes in
                // SaveMailSettings.
                return new AutomatedMailsStub()
                {
                    MailCoreTimeViolation = mailCoreTimeMailReceiver,
                    MailCoreTimeViolationToCustomMailAddress = mailCoreTimeMailAddress,

                    MailMonthEndClosing = mailMonthEndClosingMailReceiver,
                    MailMonthEndClosingCustomMailAddress = mailMonthEndClosingMailAddress,

                    MailTimeEntryAudit = mailTimeEntryAuditMailReceiver,
                    MailTimeEntryAuditToCustomMailAddress = mailTimeEntryAuditMailAddress,

                    MailProjectAudit = mailProjectAuditMailReceiver,
                    MailProjectAuditToCustomMailAddress = mailProjectAuditMailAddress,

                    MailFireAndHire = mailFireHireMailReceiver,
                    MailFireAndHireToCustomMailAddress = mailFireHireMailAddress,

                    MailFinishedWork = mailFinishedWorkMailReceiver,
                    MailFinishedWorkCustomMailAddress = mailFinishedWorkAddress,

                    MailAutomaticallyClosedEntry = mailAutomaticallyClosedEntryMailReceiver,
                    MailAutomaticallyClosedEntryToCustomMailAddress = mailAutomaticallyClosedEntryAddress,
                };
            }
            catch (Exception)
            {
                // Any exception from any of the fourteen reads lands here. For example, if the
                // FireHire receiver read fails, the four pairs already read are discarded and
                // every receiver resets to its default with every address set to string.Empty. The
                // exception is not logged.
                return new AutomatedMailsStub()
                {
                    MailCoreTimeViolation = AutomatedMailsGroup.MailCoreTimeViolationDefault,
                    MailCoreTimeViolationToCustomMailAddress = string.Empty,
                    MailMonthEndClosing = AutomatedMailsGroup.MailMonthEndClosingDefault,
                    MailMonthEndClosingCustomMailAddress = string.Empty,
                    MailTimeEntryAudit = AutomatedMailsGroup.MailTimeEntryAuditDefault,
                    MailTimeEntryAuditToCustomMailAddress = string.Empty,
                    MailProjectAudit = AutomatedMailsGroup.MailProjectAuditDefault,
                    MailProjectAuditToCustomMailAddress = string.Empty,
                    MailFireAndHire = AutomatedMailsGroup.MailFireHireDefault,
                    MailFireAndHireToCustomMailAddress = string.Empty,
                    MailFinishedWork = AutomatedMailsGroup.MailFinishedWorkDefault,
                    MailFinishedWorkCustomMailAddress = string.Empty,
                    MailAutomaticallyClosedEntry = AutomatedMailsGroup.MailAutomaticallyClosedEntryDefault,
                    MailAutomaticallyClosedEntryToCustomMailAddress = string.Empty
                };
            }
        }

        /// <summary>
        /// Writes fourteen settings in seven receiver/address pairs, with no try block. A failure
        /// partway leaves the earlier pairs written and the later ones unchanged by this call.
        /// </summary>
        public void SaveMailSettings(ITellaLinConnection connection, IAutomatedMails automatedMails)
        {
            // The explicit type argument MailReceiver mirrors LoadSetting<MailReceiver>. The
            // stored value must deserialize to the same enum type on load.
            SettingsStorage.SaveSetting<MailReceiver>(
                connection,
                AutomatedMailsGroup.GroupKey,
                AutomatedMailsGroup.MailCoreTimeViolation,
                automatedMails.MailCoreTimeViolation);
            // The address is written as given, including an empty string or null. LoadMailSettings
            // substitutes string.Empty only when the read itself uses its fallback.
            SettingsStorage.SaveSetting<string>(
                connection,
                AutomatedMailsGroup.GroupKey,
                AutomatedMailsGroup.MailCoreTimeMailAddress,
                automatedMails.MailCoreTimeViolationToCustomMailAddress);


            SettingsStorage.SaveSetting<MailReceiver>(
                connection,
                AutomatedMailsGroup.GroupKey,
                AutomatedMailsGroup.MailMonthEndClosing,
                automatedMails.MailMonthEndClosing);
            SettingsStorage.SaveSetting<string>(
                connection,
                AutomatedMailsGroup.GroupKey,
                AutomatedMailsGroup.MailMonthEndClosingAddress,
                automatedMails.MailMonthEndClosingCustomMailAddress);

            SettingsStorage.SaveSetting<MailReceiver>(
                connection,
                AutomatedMailsGroup.GroupKey,
                AutomatedMailsGroup.MailTimeEntryAudit,
                automatedMails.MailTimeEntryAudit);
            SettingsStorage.SaveSetting<string>(
                connection,
                AutomatedMailsGroup.GroupKey,
                AutomatedMailsGroup.MailTimeEntryAuditAddress,
                automatedMails.MailTimeEntryAuditToCustomMailAddress);

            SettingsStorage.SaveSetting<MailReceiver>(
                connection,
                AutomatedMailsGroup.GroupKey,
                AutomatedMailsGroup.MailProjectAudit,
                automatedMails.MailProjectAudit);
            SettingsStorage.SaveSetting<string>(
                connection,
                AutomatedMailsGroup.GroupKey,
                AutomatedMailsGroup.MailProjectAuditAddress,
                automatedMails.MailProjectAuditToCustomMailAddress);

            SettingsStorage.SaveSetting<MailReceiver>(
                connection,
                AutomatedMailsGroup.GroupKey,
                AutomatedMailsGroup.MailFireHire,
                automatedMails.MailFireAndHire);
            SettingsStorage.SaveSetting<string>(
                connection,
                AutomatedMailsGroup.GroupKey,
                AutomatedMailsGroup.MailFireHireMailAddress,
                automatedMails.MailFireAndHireToCustomMailAddress);

            SettingsStorage.SaveSetting<MailReceiver>(
                connection,
                AutomatedMailsGroup.GroupKey,
                AutomatedMailsGroup.MailFinishedWork,
                automatedMails.MailFinishedWork);
            SettingsStorage.SaveSetting<string>(
                connection,
                AutomatedMailsGroup.GroupKey,
                AutomatedMailsGroup.MailFinishedWorkAddress,
                automatedMails.MailFinishedWorkCustomMailAddress);

            SettingsStorage.SaveSetting<MailReceiver>(
                connection,
                AutomatedMailsGroup.GroupKey,
                AutomatedMailsGroup.MailAutomaticallyClosedEntry,
                automatedMails.MailAutomaticallyClosedEntry);
            // This is the last of the fourteen writes. Its key constant must stay identical to the
            // one read by LoadMailSettings for the custom address of automatically closed entries.
            SettingsStorage.SaveSetting<string>(
                connection,
                AutomatedMailsGroup.GroupKey,
                AutomatedMailsGroup.MailAutomaticallyClosedEntryAddress,
                automatedMails.MailAutomaticallyClosedEntryToCustomMailAddress);
        }
        /// <summary>
        /// Reads whether auto-registration is allowed, the rights a new user receives, and whether
        /// licensing is automatic.
        /// </summary>
        public IAutoregistration LoadAutoRegistration(ITellaLinConnection connection)
        {
            try
            {
                // Unlike the other loaders, only SqlCoreException is caught. Any other exception
                // type raised by these reads propagates to the caller.
                var isAutoregistrationAllowed = SettingsStorage.LoadSetting<bool>(
                    connection,
                    AutoRegistration.GroupKey,
                    AutoRegistration.IsAllowed,
                    AutoRegistration.DefaultIsAllowed);

                // The rights value is read as the UserRights enum. SaveAutoRegistration infers the
                // same type from DefaultUserRights, which keeps the stored format consistent.
                var registrationDefaultUserRight = SettingsStorage.LoadSetting<UserRights>(
                    connection,
                    AutoRegistration.GroupKey,
                    AutoRegistration.UserRight,
                    AutoRegistration.DefaultUserRights);

                var isAutomaticLicensing = SettingsStorage.LoadSetting<bool>(
                   connection,
                   AutoRegistration.GroupKey,
                   AutoRegistration.IsAutomaticLicensing,
                   AutoRegistration.DefaultIsAutomaticLicensing);

                // All three values come from storage or from the per-key fallbacks passed to each
                // read.
                return new AutoregistrationStub() { DefaultUserRights = registrationDefaultUserRight, IsAutoregistrationAllowed = isAutoregistrationAllowed, IsAutomaticLicensing = isAutomaticLicensing };
            }
            catch (SqlCoreException)
            {
                // The fallback uses fixed values (ReadOnly, true, true), not the AutoRegistration
                // default constants passed to the reads. Changing those constants does not change
                // what this path returns.
                return new AutoregistrationStub()
                {
                    DefaultUserRights = UserRights.ReadOnly,
                    IsAutoregistrationAllowed = true,
                    IsAutomaticLicensing = true
                };
            }
        }

        /// <summary>
        /// Writes the three values in the order allowed, rights, licensing, with no error handling.
        /// A failure after the first write leaves the remaining keys as they were.
        /// </summary>
        public void SaveAutoRegistration(ITellaLinConnection connection, IAutoregistration autoregistration)
        {
            SettingsStorage.SaveSetting(
                connection,
                AutoRegistration.GroupKey,
                AutoRegistration.IsAllowed,
                autoregistration.IsAutoregistrationAllowed);
            // T is inferred as UserRights from the property. This must match the
            // LoadSetting<UserRights> call in LoadAutoRegistration.
            SettingsStorage.SaveSetting(
                connection,
                AutoRegistration.GroupKey,
                AutoRegistration.UserRight,
                autoregistration.DefaultUserRights);
            SettingsStorage.SaveSetting(
                connection,
                AutoRegistration.GroupKey,
                AutoRegistration.IsAutomaticLicensing,
                autoregistration.IsAutomaticLicensing);
        }

    }
}
