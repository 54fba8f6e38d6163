/*
 * Turns completed audit regions into HTML audit-trail mails about time entries and projects. The
 * service subscribes to the event aggregator when it is constructed, and InitBinding creates the
 * singleton so that subscription is in place. Handle filters each AuditRegionCompleteEvent by
 * title, account type and modification type, then splits the object modifications into a
 * time-entry list and a project list. Each list goes to a Send…AuditMails method that builds HTML
 * tables through the Create…Modification helpers. Mail settings, loaded per connection, decide
 * which of the user, custom-address and manager senders run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using PrilaVia.Utils.Registry;
using MoreLinq.Extensions;
using Ninject;
using TellaLin.Business.Resources;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Mails;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Settings;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.Core;
using TellaLin.Enums.Mails;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Interfaces.MailingService;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.Core.Backend;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.Events;

namespace TellaLin.Business;

public class AuditTrailMailService
    : BusinessServiceBase,
        IDisposable,
        IHandleBackendMessage<AuditRegionCompleteEvent>
{
    /// <summary>
    /// Display values that count as empty for new or deleted objects. A row is dropped when a
    /// created object's new value, or a deleted object's old value, exactly equals one of these:
    /// zero numbers with comma decimals, a zero time, "no"/"nein", the generic Nullable type name,
    /// the DateTime type name, the empty Guid, and DateTime.MinValue formatted in German, English
    /// and the current culture.
    /// </summary>
    private static readonly string[] FIELD_EXCLUSIONS =
    [
        "0",
        "0,0",
        "0,00",
        "0,000",
        "0,0000",
        "00:00",
        "no",
        "nein",
        typeof(Nullable<>).Name,
        nameof(DateTime),
        Guid.Empty.ToString(),
        DateTime.MinValue.ToString(new CultureInfo("de")),
        DateTime.MinValue.ToString(new CultureInfo("en")),
        DateTime.MinValue.ToShortDateString() // "dd.MM.yyyy" == DateTime.MinValue in the JSONObject -> see DisplayNameGenerator and AuditModificationBuilder
    ];

    /// <summary>
    /// Audit titles, in English and German, under which ActiveTimeEntry changes are mailed like
    /// TimeEntry changes. The match is exact string equality on the whole title, not a substring
    /// test.
    /// </summary>
    private static readonly string[] ACTIVE_TIME_ENTRY_LOGGING_EVENTS =
    [
        "Updating the active time entry",
        "Ändern des aktiven Zeiteintrags",
        "Restricted changing the active time entry",
        "Eingeschränktes ändern des aktiven Zeiteintrags"
    ];

    private bool isDisposed;

    /// <summary>
    /// Passes nulls for every dependency. The mailing service and configuration provider then come
    /// from the IoC kernel, while the log service and transaction factory go to the base class as
    /// null.
    /// </summary>
    public AuditTrailMailService()
        : this(null, null, null, null) { }

    public AuditTrailMailService(
        IMailingService mailingService,
        IConfigurationProvider configurationProvider,
        ITechLogService techLogService,
        Func<ITellaLinConnection, ITransaction> transactionFunc
    )
        : base(techLogService, transactionFunc)
    {
        // A null argument is replaced by the kernel binding, so tests can inject substitutes and
        // production code can rely on resolution.
        MailingService = mailingService ?? IoC.Kernel.Get<IMailingService>();
        ConfigurationProvider =
            configurationProvider ?? IoC.Kernel.Get<IConfigurationProvider>();

        // After this call the aggregator routes AuditRegionCompleteEvent messages to Handle. It
        // stays subscribed until Dispose or the finalizer unsubscribes it.
        Aggregator.Subscribe(this);
    }

    ~AuditTrailMailService()
    {
        // The finalizer path also unsubscribes, so an undisposed instance is removed from the
        // aggregator once it is collected.
        Dispose(false);
    }

    public void Dispose(bool disposing)
    {
        // Guards against a second unsubscribe when Dispose runs and the finalizer path is later
        // reached, or when Dispose is called twice.
        if (isDisposed)
        {
            return;
        }

        Aggregator.Unsubscribe(this);

        isDisposed = true;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Binds the service as a singleton and resolves it at once. The constructor only subscribes
    /// when the instance is created, so without the Get call no audit mails would be sent until
    /// some other code requested the service.
    /// </summary>
    public static void InitBinding()
    {
        IoC.Kernel.Bind<AuditTrailMailService>().ToSelf().InSingletonScope();

        IoC.Kernel.Get<AuditTrailMailService>();
    }

    private IMailingService MailingService { get; }

    private IConfigurationProvider ConfigurationProvider { get; }

    public void Handle(AuditRegionCompleteEvent message)
    {
        IAuditData commandEvent = message.AuditData;

        // Substring match on the title. Any region whose title contains either word (e.g.
        // "Splitting time entry") is skipped entirely, for both time entries and projects.
        var filteredOut = new List<string> { "Splitting", "Aufteilen" };

        if (filteredOut.Any(hm => commandEvent.Title.Contains(hm)))
        {
            LogService.LogInformation(
                GetType(),
                $"Won't log {commandEvent.Title} because it's filtered for mailing service"
            );
            return;
        }

        // TimeEntry changes are always included. ActiveTimeEntry changes are included only when
        // the region title is one of ACTIVE_TIME_ENTRY_LOGGING_EVENTS.
        List<IAuditObjectModification> timeEntryModifications = commandEvent
            .ObjectModifications.Where(om =>
                om.ObjectType == typeof(TimeEntry).FullName
                || (
                    om.ObjectType == typeof(ActiveTimeEntry).FullName
                    && ACTIVE_TIME_ENTRY_LOGGING_EVENTS.Contains(commandEvent.Title)
                )
            )
            .ToList();

        // Project, ProjectUserRelation and Task changes all form the project list.
        // CreateProjectModification later tells them apart by ObjectType.
        List<IAuditObjectModification> projectModifications = commandEvent
            .ObjectModifications.Where(om =>
                om.ObjectType == typeof(Project).FullName
                || om.ObjectType == typeof(ProjectUserRelation).FullName
                || om.ObjectType == typeof(Task).FullName
            )
            .ToList();

        // Stops for technical accounts, when both lists are empty, or when every modification in
        // both lists is New. All returns true on an empty list, so one Edit time entry with no
        // project changes gets past this check, while two New time entries plus an empty project
        // list stop here. Creations alone never produce mail.
        if (
            message.IsTechnicalAccount
            || (
                timeEntryModifications.Count == 0 && projectModifications.Count == 0
                || (
                    timeEntryModifications.All(m => m.Modification == Modification.New)
                    && projectModifications.All(m => m.Modification == Modification.New)
                )
            )
        )
        {
            return;
        }

        try
        {
            if (timeEntryModifications.Count > 0)
            {
                // Modifications without field changes would render as empty tables, so only those
                // with at least one field change are passed on.
                List<IAuditObjectModification> timeEntryModificationsWithProperties =
                    timeEntryModifications
                        .Where(tem => tem.FieldModifications.Any())
                        .ToList();

                if (timeEntryModificationsWithProperties.Any())
                {
                    // Time-entry mails are sent before project mails. SendProjectAuditMails later
                    // overwrites commandEvent.IdentityId, and this order means the time-entry
                    // recipients are resolved from the original identity.
                    SendTimeEntryAuditMails(message, timeEntryModificationsWithProperties);
                }
            }

            if (projectModifications.Count > 0)
            {
                List<IAuditObjectModification> projectModificationsWithProperties =
                    projectModifications.Where(pm => pm.FieldModifications.Any()).ToList();

                if (projectModificationsWithProperties.Any())
                {
                    SendProjectAuditMails(message, projectModifications);
                }
            }
        }
        catch (Exception e)
        {
            // Any failure while building or sending, including the ArgumentOutOfRangeException
            // from an unknown Modification value, is logged here and not rethrown. The aggregator
            // never sees an exception from this handler.
            IoC.TechLogService.LogException(typeof(AuditTrailMailService), e);
        }
    }

    /// <summary>
    /// Sends one mail whose single To recipient is the user in commandEvent.IdentityId. The mailing
    /// service resolves that user's address from the id.
    /// </summary>
    private void SendAuditTrailToUser(
        ITellaLinConnection connection,
        IAuditData commandEvent,
        string title,
        string desc
    )
    {
        try
        {
            MailingService.SendMail(
                connection,
                title,
                desc,
                new IUserMailAddress[]
                {
                    new UserMailAddressStub
                    {
                        MailAddressType = MailAddressType.To,
                        UserId = commandEvent.IdentityId
                    }
                }
            );
        }
        catch (InvalidOperationException)
        {
            // ignored if there no mail address configured
        }
        catch (Exception ex)
        {
            // Other send failures are logged and swallowed, so the caller goes on to the remaining
            // recipient groups.
            LogService.LogException(GetType(), ex);
        }
    }

    /// <summary>
    /// Looks up the managers of the identity user and mails all of them in one call. The
    /// directManagers flag is passed through to the lookup unchanged.
    /// </summary>
    private void SendAuditTrailToManagers(
        ITellaLinConnection connection,
        IAuditData commandEvent,
        string title,
        string desc,
        bool directManagers
    )
    {
        // This lookup runs outside the try block, so a failure here propagates to the catch in
        // Handle and skips any later senders for this event.
        List<ILeadingUser> managers = MailingService.GetManagersForMailing(
            connection,
            new List<Guid> { commandEvent.IdentityId },
            directManagers
        );

        try
        {
            MailingService.SendMail(
                connection,
                title,
                desc,
                managers.Select(lu => new UserMailAddressStub
                {
                    MailAddressType = MailAddressType.To,
                    UserId = lu.LeadingUser.Id
                })
            );
        }
        catch (InvalidOperationException)
        {
            // ignored if there no mail address configured
        }
        catch (Exception ex)
        {
            LogService.LogException(GetType(), ex);
        }
    }

    private void SendAuditTrailToCustomMailReceiver(
        ITellaLinConnection connection,
        string customMailReceiver,
        string title,
        string desc
    )
    {
        try
        {
            MailingService.SendMail(
                connection,
                title,
                desc,
                Array.Empty<IUserMailAddress>(),
                customMailReceiver
                    .Split(',')
                    .Select(m => new PlainMailAddressStub
                    {
                        MailAddressType = MailAddressType.To,
                        MailAddress = m
                    })
            );
        }
        catch (InvalidOperationException)
        {
            // ignored if no mail address is configured.
        }
        catch (Exception ex)
        {
            LogService.LogException(GetType(), ex);
        }
    }

    /// <summary>
    /// Groups the project changes by owning object and sends one mail per group to the custom
    /// address and the project managers. It then sends separate mails per affected user for
    /// ProjectUserRelation changes.
    /// </summary>
    protected void SendProjectAuditMails(
        AuditRegionCompleteEvent message,
        List<IAuditObjectModification> projectModifications
    )
    {
        IAuditData commandEvent = message.AuditData;
        // Settings are read once per call and shared by every group and the user loop below.
        IAutomatedMails mailSetting = ConfigurationProvider.LoadMailSettings(
            message.Connection
        );

        // Children such as tasks or user relations carry their project in ParentObjectId. Keying
        // on it, with a fallback to ObjectId when the parent is empty, puts a project and its
        // children into one mail. A task under project P and an edit of P itself therefore produce
        // a single mail keyed by P.
        var distinctedModifications = projectModifications
            .GroupBy(p => p.ParentObjectId == Guid.Empty ? p.ObjectId : p.ParentObjectId)
            .Distinct()
            .ToList();

        // Selects user-relation changes from the full list, not per group. A user therefore gets
        // one mail covering relation changes across all projects in the region.
        IEnumerable<IAuditObjectModification> userModifications = projectModifications.Where(pm =>
            pm.ObjectType == typeof(ProjectUserRelation).FullName
        );

        foreach (IGrouping<Guid, IAuditObjectModification> modificationKvp in distinctedModifications)
        {
            // Title and intro are rebuilt per group, so each mail is self-contained. Only the
            // principal name is HTML-encoded here.
            string title = string.Format(
                AuditTrail.AuditTitle,
                commandEvent.Title,
                commandEvent.PrincipalName
            );
            string messageContent =
                $"{WebUtility.HtmlEncode(commandEvent.PrincipalName)} {commandEvent.Description}<br><br>{AuditTrail.FollowingChanges}";

            foreach (IAuditObjectModification objectModification in modificationKvp)
            {
                if (objectModification.FieldModifications.Count != 0)
                {
                    messageContent += CreateProjectModification(objectModification);
                }
            }

            if (
                mailSetting.MailProjectAudit.HasFlag(MailReceiver.CustomMailAddress)
                && !string.IsNullOrEmpty(mailSetting.MailProjectAuditToCustomMailAddress)
            )
            {
                SendAuditTrailToCustomMailReceiver(
                    message.Connection,
                    mailSetting.MailProjectAuditToCustomMailAddress,
                    title,
                    messageContent
                );
            }
            else
            {
                IoC.TechLogService.LogInformation(
                    GetType(),
                    "Did not send any audit trail to custom mail address, because no custom mail address is set."
                );
            }

            if (
                mailSetting.MailProjectAudit.HasFlag(MailReceiver.Manager)
                || mailSetting.MailProjectAudit.HasFlag(MailReceiver.DirectManager)
            )
            {
                // When both Manager and DirectManager are set, Manager wins, because
                // directManagers is only true without the Manager flag. The group key, which is
                // the project id, selects whose project managers are mailed.
                SendAuditTrailToProjectManagers(
                    message.Connection,
                    title,
                    messageContent,
                    !mailSetting.MailProjectAudit.HasFlag(MailReceiver.Manager),
                    modificationKvp.Key
                );
            }
            else
            {
                IoC.TechLogService.LogInformation(
                    GetType(),
                    "Did not send any audit trail to managers,  because it's not selected in mail settings."
                );
            }
        }

        if (
            userModifications.IsNotNull()
            && mailSetting.MailProjectAudit.HasFlag(MailReceiver.User)
        )
        {
            // One mail per distinct UserId among the relation changes, each containing only the
            // tables for that user's relations.
            foreach (IGrouping<Guid, IAuditObjectModification> userModification in userModifications.GroupBy(um => um.UserId)
            )
            {
                string title = string.Format(
                    AuditTrail.AuditTitle,
                    commandEvent.Title,
                    commandEvent.PrincipalName
                );
                string messageContent =
                    $"{WebUtility.HtmlEncode(commandEvent.PrincipalName)} {commandEvent.Description}<br><br>{AuditTrail.FollowingChanges}";

                foreach (IAuditObjectModification objectModification in userModification)
                {
                    if (objectModification.FieldModifications.Count != 0)
                    {
                        messageContent += CreateProjectModification(objectModification);
                    }
                }

                // Rewrites the shared audit data so SendAuditTrailToUser addresses this user.
                // After the loop, IdentityId holds the last user's id for anything that reads
                // commandEvent later.
                commandEvent.IdentityId = userModification.Key;
                SendAuditTrailToUser(message.Connection, commandEvent, title, messageContent);
            }
        }
    }

    /// <summary>
    /// Resolves manager user ids for a single project and sends them one mail. An empty result
    /// still reaches SendMail with no recipients.
    /// </summary>
    private void SendAuditTrailToProjectManagers(
        ITellaLinConnection connection,
        string title,
        string desc,
        bool directManagers,
        Guid projectIds
    )
    {
        List<Guid> managers = MailingService.GetProjectManagersForMailing(
            connection,
            directManagers,
            projectIds
        );

        try
        {
            MailingService.SendMail(
                connection,
                title,
                desc,
                managers.Select(pm => new UserMailAddressStub
                {
                    MailAddressType = MailAddressType.To,
                    UserId = pm
                })
            );
        }
        catch (InvalidOperationException)
        {
            // ignored if there no mail address configured
        }
        catch (Exception ex)
        {
            LogService.LogException(GetType(), ex);
        }
    }

    /// <summary>
    /// Renders one object change as an HTML table: a heading with type, name and action, then one
    /// row per field. Rows are sorted by field display name.
    /// </summary>
    private string CreateProjectModification(IAuditObjectModification objectModification)
    {
        // Edit and Save share one label. Any other enum value throws, which aborts the whole event
        // through Handle's catch.
        string actionName = objectModification.Modification switch
        {
            Modification.New => AuditTrail.NewObj,
            Modification.Edit or Modification.Save => AuditTrail.EditObj,
            Modification.Delete => AuditTrail.DelObj,
            _ => throw new ArgumentOutOfRangeException()
        };

        // Everything that is neither a user relation nor a project is labelled as a task. This
        // matches the three types the project filter in Handle admits.
        string objectType =
            objectModification.ObjectType == typeof(ProjectUserRelation).FullName
                ? AuditTrail.ProjectUserRelation
                : objectModification.ObjectType == typeof(Project).FullName
                    ? AuditTrail.Project
                    : AuditTrail.Task;

        // A project shows only AdditionalInfo. Tasks and user relations join the non-empty parts
        // of AdditionalInfo and DisplayName, so "Alpha" and "Design" give "Alpha - Design", and
        // "Alpha" with an empty DisplayName gives just "Alpha".
        string objectName =
            objectModification.ObjectType == typeof(Project).FullName
                ? objectModification.AdditionalInfo
                : string.Join(
                    " - ",
                    new[]
                    {
                        objectModification.AdditionalInfo,
                        objectModification.DisplayName
                    }.Where(s => !string.IsNullOrEmpty(s))
                );

        if (!string.IsNullOrEmpty(objectName))
        {
            // The trailing separator is added only when a name exists, so the heading reads "Task
            // - Alpha - Design - Edited" or, with no name, "Task - Edited".
            objectName = $"{WebUtility.HtmlEncode(objectName)} - ";
        }

        string message = @"<table>";
        message += @$"<tr><th colspan='3' style='text-align: left;'> <h3>{objectType} - {objectName}{actionName}</h3></th></tr>";
        message +=
            $@"<tr><th style='text-align: left;'>{AuditTrail.Property}</th><th style='text-align: left;'>{AuditTrail.OldValue}</th><th style='text-align: left;'>{AuditTrail.NewValue}</th></tr>";

        foreach (
            IAuditFieldModification modification in objectModification.FieldModifications.OrderBy(
                m => m.DisplayName
            )
        )
        {
            // Created objects hide fields whose new value is empty or in FIELD_EXCLUSIONS, and
            // deleted objects do the same for the old value. Edits and saves show every field. For
            // example, a new task with an estimate of "0,00" gets no row for it, while an edit
            // from "0,00" to "2,00" does.
            if (
                objectModification.Modification != Modification.New
                || (
                    !string.IsNullOrEmpty(modification.NewDisplayValue)
                    && !FIELD_EXCLUSIONS.Contains(modification.NewDisplayValue)
                )
            )
            {
                if (
                    objectModification.Modification != Modification.Delete
                    || (
                        !string.IsNullOrEmpty(modification.OldDisplayValue)
                        && !FIELD_EXCLUSIONS.Contains(modification.OldDisplayValue)
                    )
                )
                {
                    // Field names and both values are HTML-encoded. The resource labels and the
                    // heading text are inserted as they are.
                    message +=
                        $"<tr><td>{WebUtility.HtmlEncode(modification.DisplayName)}</td><td>{WebUtility.HtmlEncode(modification.OldDisplayValue)}</td><td>{WebUtility.HtmlEncode(modification.NewDisplayValue)}</td></tr>";
                }
            }
        }

        message += "</table><br/>";

        return message;
    }

    /// <summary>
    /// Builds a single mail that lists every time-entry change in the region. It sends that mail to
    /// the affected user, the custom address and the managers, as the time-entry mail settings
    /// allow.
    /// </summary>
    protected void SendTimeEntryAuditMails(
        AuditRegionCompleteEvent message,
        List<IAuditObjectModification> timeEntryModifications
    )
    {
        IAuditData commandEvent = message.AuditData;
        // Counts distinct entries, not modifications, so several field-level modifications of one
        // entry still count as a single entry.
        int modifiedEntriesCount = timeEntryModifications
            .GroupBy(tm => tm.ObjectId)
            .Count();

        // The entry's own description is shown only when exactly one entry changed. It is taken
        // from the first modification, and the caller guarantees the list is not empty.
        string description =
            modifiedEntriesCount > 1
                ? string.Empty
                : timeEntryModifications.FirstOrDefault().TimeEntryDescription.IsNotNullOrEmpty()
                    ? $"<br>{AuditTrail.TimeEntryDescription}<br>&emsp;{WebUtility.HtmlEncode(timeEntryModifications.FirstOrDefault().TimeEntryDescription)}<br>"
                    : string.Empty;
        // HtmlEncode leaves CR/LF untouched, so line breaks survive encoding and become indented
        // HTML breaks. For example, "a\r\nb" becomes "a<br>&emsp;b". Bare "\n" is not converted.
        description = description.Replace("\r\n", "<br>&emsp;");
        string title = string.Format(
            AuditTrail.AuditTitle,
            commandEvent.Title,
            commandEvent.PrincipalName
        );
        string message_content =
            $"{WebUtility.HtmlEncode(commandEvent.PrincipalName)} {commandEvent.Description}<br>{description}<br>{AuditTrail.FollowingChanges}";

        // Unlike the project path, no per-object field-count check is made here, because Handle
        // already removed time-entry modifications without field changes.
        foreach (IAuditObjectModification objectModification in timeEntryModifications)
        {
            message_content += CreateTimeEntryModification(objectModification);
        }

        IAutomatedMails mailSetting = ConfigurationProvider.LoadMailSettings(
            message.Connection
        );

        if (
            mailSetting.MailTimeEntryAudit.HasFlag(MailReceiver.User)
            && commandEvent.PrincipalId != commandEvent.IdentityId
        )
        {
            //let the users that change the entry in the name of the user not get an email
            SendAuditTrailToUser(
                message.Connection,
                commandEvent,
                title,
                message_content
            );
        }
        else
        {
            LogService.LogInformation(
                GetType(),
                "Did not send any audit trail to user, because it's not selected in mail settings."
            );
        }

        if (
            mailSetting.MailTimeEntryAudit.HasFlag(MailReceiver.CustomMailAddress)
            && !string.IsNullOrEmpty(mailSetting.MailTimeEntryAuditToCustomMailAddress)
        )
        {
            // The custom-address setting is independent of the user check above, so the custom
            // receivers are mailed even when the principal edited their own entry.
            SendAuditTrailToCustomMailReceiver(
                message.Connection,
                mailSetting.MailTimeEntryAuditToCustomMailAddress,
                title,
                message_content
            );
        }
        else
        {
            IoC.TechLogService.LogInformation(
                GetType(),
                "Did not send any audit trail to custom mail address, because no custom mail address is set."
            );
        }

        if (
            mailSetting.MailTimeEntryAudit.HasFlag(MailReceiver.Manager)
            || mailSetting.MailTimeEntryAudit.HasFlag(MailReceiver.DirectManager)
        )
        {
            // Managers are looked up from commandEvent.IdentityId, the owner of the entries. As in
            // the project path, the Manager flag takes precedence over DirectManager.
            SendAuditTrailToManagers(
                message.Connection,
                commandEvent,
                title,
                message_content,
                !mailSetting.MailTimeEntryAudit.HasFlag(MailReceiver.Manager)
            );
        }
        else
        {
            IoC.TechLogService.LogInformation(
                GetType(),
                "Did not send any audit trail to managers,  because it's not selected in mail settings."
            );
        }
    }

    /// <summary>
    /// Mirrors CreateProjectModification but with a fixed object type and a name taken only from
    /// AdditionalInfo. The same New/Delete row filtering applies, using FIELD_EXCLUSIONS.
    /// </summary>
    private string CreateTimeEntryModification(IAuditObjectModification objectModification)
    {
        string actionName = objectModification.Modification switch
        {
            Modification.New => AuditTrail.NewObj,
            Modification.Edit or Modification.Save => AuditTrail.EditObj,
            Modification.Delete => AuditTrail.DelObj,
            _ => throw new ArgumentOutOfRangeException()
        };

        string objectType = AuditTrail.TimeEntry;

        string objectName = objectModification.AdditionalInfo;

        if (!string.IsNullOrEmpty(objectName))
        {
            objectName = $"{WebUtility.HtmlEncode(objectName)} - ";
        }

        string message = @"<table>";
        message += @$"<tr><th colspan='3' style='text-align: left;'> <h3>{objectType} - {objectName}{actionName}</h3></th></tr>";
        message +=
            $@"<tr><th style='text-align: left;'>{AuditTrail.Property}</th><th style='text-align: left;'>{AuditTrail.OldValue}</th><th style='text-align: left;'>{AuditTrail.NewValue}</th></tr>";

        // The field modifications are sorted by display name and copied to a list before the rows
        // are written.
        foreach (IAuditFieldModification modification in objectModification
            .FieldModifications.OrderBy(m => m.DisplayName)
            .ToList())
        {
            // For a newly created entry, fields such as a zero duration or an empty Guid are
            // omitted. For a deleted entry, the same kinds of old values are omitted.
            if (
                objectModification.Modification != Modification.New
                || (
                    !string.IsNullOrEmpty(modification.NewDisplayValue)
                    && !FIELD_EXCLUSIONS.Contains(modification.NewDisplayValue)
                )
            )
            {
                if (
                    objectModification.Modification != Modification.Delete
                    || (
                        !string.IsNullOrEmpty(modification.OldDisplayValue)
                        && !FIELD_EXCLUSIONS.Contains(modification.OldDisplayValue)
                    )
                )
                {
                    message +=
                        $"<tr><td>{WebUtility.HtmlEncode(modification.DisplayName)}</td><td>{WebUtility.HtmlEncode(modification.OldDisplayValue)}</td><td>{WebUtility.HtmlEncode(modification.NewDisplayValue)}</td></tr>";
                }
            }
        }

        message += "</table><br/>";

        return message;
    }
}
