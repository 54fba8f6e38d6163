/*
 * Turns the events raised inside nested audit regions into stored audit records. Each region start
 * event is pushed onto a stack kept per cache key. Object modification events arriving under that
 * key are attached to one of the open regions. When an end event pops a region, the collected
 * object and field changes are converted into an AuditDataStub with readable display values.
 * Entity tokens in the region's description are resolved to names. The record is then saved
 * through the storage, and an AuditRegionCompleteEvent is published. Regions ending under the same
 * global key within a short window share a group id kept in an in-memory cache.
 */
namespace TellaLin.Business
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Text.RegularExpressions;
    using System.Web;

    using PrilaVia.Utils;
    using PrilaVia.Utils.IoC;
    using PrilaVia.Utils.Logging;
    using PrilaVia.Utils.Mapping;

    using MoreLinq;

    using Newtonsoft.Json;

    using TellaLin.Business.DataAccess;
    using TellaLin.Common.DataAccess;
    using TellaLin.Dao.AuditTrail;
    using TellaLin.Dao.CustomFields;
    using TellaLin.Dao.Customers;
    using TellaLin.Dao.Documents;
    using TellaLin.Dao.Groups;
    using TellaLin.Dao.Projects;
    using TellaLin.Dao.TimeEntries;
    using TellaLin.Dao.Users;
    using TellaLin.Enums.CustomFields;
    using TellaLin.Enums.Core;
    using TellaLin.Interfaces;
    using TellaLin.Interfaces.AuditTrailService;
    using TellaLin.Interfaces.CustomFieldService;
    using TellaLin.Interfaces.CustomerService;
    using TellaLin.Interfaces.DocumentService;
    using TellaLin.Interfaces.TimeEntryFilterService;
    using TellaLin.Interfaces.TimeEntryLoggingService;
    using TellaLin.Interfaces.TimeEntryService;
    using TellaLin.Interfaces.UserGroupService;
    using TellaLin.Interfaces.UserService;
    using TellaLin.Module.Infrastructure.Core.Backend;
    using TellaLin.Module.Infrastructure.DatabaseProvider;
    using TellaLin.Module.Infrastructure.Events;

    /// <summary>
    /// Receives audit region start, end and modification events from the message aggregator,
    /// because the constructor subscribes the instance. All open regions are held in memory on this
    /// instance, so start, modification and end events for a region must reach the same object.
    /// </summary>
    public class AuditTrailService :
        BusinessServiceBase,
        IAuditTrailService,
        IHandleBackendMessage<AuditRegionStartEvent>,
        IHandleBackendMessage<AuditRegionEndEvent>,
        IHandleBackendMessage<AuditObjectModificationEvent>,
        IHandleBackendMessage<List<AuditObjectModificationEvent>>
    {
        /// <summary>
        /// Matches a known two- or three-character prefix at the start of a word, a colon, and up to 36 characters, which is the
        /// length of a hyphenated GUID. Group 1 is the prefix and group 2 is the candidate id.
        /// </summary>
        private static readonly Regex DEFAULT_ENTITY_REPLACEMENT = new Regex(@"\b(usr|ug|prj|tsk|cus|fil|te|ate|fol|doc|cf):([\w|-]{0,36})", RegexOptions.Compiled);

        /// <summary>
        /// Lifetime of a groupCache entry. A region that ends under the same global key while the
        /// entry still exists joins the group of the earlier record.
        /// </summary>
        private static readonly TimeSpan GROUP_EXPIRATION = TimeSpan.FromSeconds(2);

        /// <summary>
        /// Maps a region's cache key to the start events of its regions that are still open, with
        /// the most recently started region on top. A key is removed once its last region has
        /// ended.
        /// </summary>
        private readonly ConcurrentDictionary<string, Stack<AuditRegionStartEvent>> auditCommands =
            new ConcurrentDictionary<string, Stack<AuditRegionStartEvent>>();

        /// <summary>
        /// Maps a message's GlobalKey to the group id that later records ending under that key will
        /// reuse.
        /// </summary>
        private readonly Cache groupCache = new Cache(typeof(AuditTrailService));

        /// <summary>
        /// Set by the first Dispose call, so later calls, including the finalizer, do not
        /// unsubscribe again.
        /// </summary>
        private bool isDisposed;

        /// <summary>
        /// Every dependency left null is resolved from the IoC kernel, so the parameterless
        /// constructor gets all of them from the container. The time entry filter and time entry
        /// logging services are resolved by their concrete types rather than their interfaces.
        /// </summary>
        public AuditTrailService(IUserService userService,
                                 IUserGroupService userGroupService,
                                 IProjectStorage projectService,
                                 ICustomerService customerService,
                                 ITimeEntryFilterService timeEntryFilterService,
                                 IDocumentService documentService,
                                 ITimeEntryService timeEntryService,
                                 TimeEntryLoggingService timeEntryLoggingService,
                                 ICustomFieldService customFieldService,
                                 ITechLogService techLogService,
                                 IAuditTrailStorage auditTrailStorage,
                                 Func<ITellaLinConnection, ITransaction> transactionFunc)
            : base(techLogService, transactionFunc)
        {
            UserService = userService ?? IoC.Kernel.Get<IUserService>();
            UserGroupService = userGroupService ?? IoC.Kernel.Get<IUserGroupService>();
            ProjectStorage = projectService ?? IoC.Kernel.Get<IProjectStorage>();
            CustomerService = customerService ?? IoC.Kernel.Get<ICustomerService>();
            TimeEntryFilterService = timeEntryFilterService ?? IoC.Kernel.Get<TimeEntryFilterService>();
            DocumentService = documentService ?? IoC.Kernel.Get<IDocumentService>();
            TimeEntryService = timeEntryService ?? IoC.Kernel.Get<ITimeEntryService>();
            TimeEntryLoggingService = timeEntryLoggingService ?? IoC.Kernel.Get<TimeEntryLoggingService>();
            AuditTrailStorage = auditTrailStorage ?? IoC.Kernel.Get<IAuditTrailStorage>();
            CustomFieldService = customFieldService ?? IoC.Kernel.Get<ICustomFieldService>();

            // Subscribing here is what routes the region and modification events to the Handle
            // methods. Until Dispose runs, the instance keeps receiving them.
            Aggregator.Subscribe(this);
        }

        private IUserGroupService UserGroupService { get; }

        private IUserService UserService { get; }

        private IProjectStorage ProjectStorage { get; }

        private ICustomerService CustomerService { get; }

        private ITimeEntryService TimeEntryService { get; }

        private ITimeEntryLoggingService TimeEntryLoggingService { get; }

        private IDocumentService DocumentService { get; }

        private ITimeEntryFilterService TimeEntryFilterService { get; }

        private IAuditTrailStorage AuditTrailStorage { get; }

        private ICustomFieldService CustomFieldService { get; }

        /// <summary>
        /// Mapper.TryRegister guards the binding, so only a call for which it returns true binds
        /// the interface, and later calls return at once. The binding is singleton scoped.
        /// </summary>
        public static void InitBinding()
        {
            if(!Mapper.TryRegister(typeof(AuditTrailService).FullName))
                return;

            // Resolving the singleton immediately runs the constructor, which subscribes to the
            // aggregator. Audit events published after this point are then handled even before
            // anything else asks for the service.
            IoC.Kernel.Bind<IAuditTrailService>().To<AuditTrailService>().InSingletonScope();

            // Initialize instance:
            IoC.Kernel.Get<IAuditTrailService>();
        }

        /// <summary>
        /// To be called only by mapper infrastructure
        /// </summary>
        public AuditTrailService()
            : this(null, null, null, null, null, null, null, null, null, null, null, null)
        {
        }

        /// <summary>
        /// The finalizer takes the same path as Dispose(true). It unsubscribes from the aggregator
        /// if that has not already happened.
        /// </summary>
        ~AuditTrailService()
        {
            Dispose(false);
        }

        /// <summary>
        /// The disposing flag is not consulted. Both explicit disposal and finalization unsubscribe
        /// from the aggregator and mark the instance as disposed.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if(isDisposed)
                return;

            Aggregator.Unsubscribe(this);

            isDisposed = true;
        }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A region that starts while another with the same cache key is open is pushed on top, so
        /// nested regions end in reverse order. GetOrAdd creates the stack only for the first
        /// region under a key.
        /// </summary>
        public void Handle(AuditRegionStartEvent message)
        {
            auditCommands.GetOrAdd(
                message.CacheKey,
                new Stack<AuditRegionStartEvent>()).Push(message);
        }

        /// <summary>
        /// Closes the innermost open region for the message's cache key and builds its audit
        /// record. Unknown keys and empty stacks are logged and ignored. A region of Default type
        /// with no collected modifications and no fault is dropped without a record. Everything
        /// after the pop runs inside a try block, so failures while building or saving are logged
        /// and not rethrown to the publisher.
        /// </summary>
        public void Handle(AuditRegionEndEvent message)
        {
            AuditRegionStartEvent auditRegionEvent = null;
            if(auditCommands.TryGetValue(message.CacheKey, out var regionStartEvents))
            {
                try
                {
                    // Pop throws InvalidOperationException on an empty stack. The catch below logs
                    // that case and returns.
                    auditRegionEvent = regionStartEvents.Pop();
                    // Removing the key once its last region has ended means a later start event
                    // under the same key begins with a fresh stack.
                    if(regionStartEvents.Count == 0)
                        auditCommands.TryRemove(message.CacheKey, out _);
                }
                catch(InvalidOperationException)
                {
                    IoC.TechLogService.LogError(
                        typeof(AuditTrailService),
                        "AuditRegionEndEvent: Could not retrieve [" + message.CacheKey + "] from audit stack (POP).");
                    return;
                }
            }

            else
            {
                IoC.TechLogService.LogError(
                    typeof(AuditTrailService),
                    "AuditRegionEndEvent: Could not retrieve [" + message.CacheKey + "] from audit stack.");
                return;
            }

            // Modification events are attached to the stack's bottom entry rather than the popped
            // one, so inner regions usually arrive here empty. An inner region of Default type is
            // skipped unless it carries a fault.
            if(auditRegionEvent != null
               && auditRegionEvent.AuditType == AuditType.Default
               && !auditRegionEvent.Modifications.Any()
               && message.Fault == null)
            {
                return;
            }

            try
            {
                // A new connection is built from the connection string that the start event
                // captured, not from a connection held by the service.
                var connection = new TellaLinConnection(auditRegionEvent.ConnectionString);

                var principal = UserService.LoadUser(connection, auditRegionEvent.PrincipalId);

                // The identity user is loaded separately only when its id differs from the
                // principal's. Otherwise both fields of the record come from the same loaded user.
                var identity = auditRegionEvent.PrincipalId != auditRegionEvent.IdentityId
                    ? UserService.LoadUser(connection, auditRegionEvent.IdentityId)
                    : principal;

                // A group id is present only if another region ended under the same GlobalKey
                // while the cache entry still existed. The first record in a group gets null here.
                var groupId = groupCache.Contains(message.GlobalKey)
                    ? (Guid?)groupCache.Get(message.GlobalKey)
                    : null;

                string description;
                // Reading Description can throw FormatException, for example when the Title's
                // placeholders do not match the Replacements. The title and all replacement values
                // are then logged, and a fixed placeholder text is stored as the description.
                try
                {
                    description = auditRegionEvent.Description;
                }
                catch(FormatException)
                {
                    var logArgs = new List<object>()
                                      {
                                          $"Failed to format Audit for {auditRegionEvent.Title} with {auditRegionEvent.Replacements?.Length ?? 0} parameters: "
                                      };
                    if(auditRegionEvent.Replacements?.Any() == true)
                        logArgs.AddRange(auditRegionEvent.Replacements);
                    LogService.LogError(typeof(AuditTrailService), logArgs.ToArray());
                    description = "!!! Audit Description missing !!!";
                }

                // The description is passed through ReplaceEntityIds, so tokens such as a prefix
                // followed by a colon and a GUID are stored as names instead of ids.
                var stub = new AuditDataStub()
                               {
                                   IdentityId = identity.Id,
                                   IdentityName = identity.SaveAsName,
                                   PrincipalId = principal.Id,
                                   PrincipalName = principal.SaveAsName,
                                   UserAccountType = principal.UserAccountType,
                                   Description = ReplaceEntityIds(connection, description),
                                   Title = auditRegionEvent.Title,
                                   Time = auditRegionEvent.Time,
                                   StartDate = auditRegionEvent.StartDate,
                                   EndDate = auditRegionEvent.EndDate,
                                   GroupId = groupId,
                                   Origin   = auditRegionEvent.Origin,
                                   Fault = message.Fault,
                                   ObjectModifications =
                                       auditRegionEvent.Modifications
                                           .Select(
                                               om =>
                                                   {
                                                       // This call must run before the field stubs below
                                                       // are built. It writes display values onto the
                                                       // custom field's TechnicalValue modification, and
                                                       // those values then take precedence over the generic
                                                       // GetDisplayValue lookup.
                                                       if(om.Object.Object is ICustomFieldContent fieldContent)
                                                           AdjustCustomFieldDisplayValue(connection, fieldContent, om.Object);

                                                       // For a project user relation, the stub's UserId is
                                                       // the user in the relation rather than the identity
                                                       // that raised the event.
                                                       var projectUserRelation =
                                                           om.Object.Object as ProjectUserRelation;

                                                       // Each object stub lists only the field changes
                                                       // whose property is not marked IgnoreForAudit. A
                                                       // property name that does not resolve on the
                                                       // object's type is kept. Raw old and new values are
                                                       // stored as invariant-culture strings. Display
                                                       // values come from the event when it supplies them,
                                                       // else from GetDisplayValue. The DisplayName falls
                                                       // back to treating the object as a foreign key of
                                                       // its own type. For time entries, AdditionalInfo
                                                       // holds the logon time in the current UI culture.
                                                       return new AuditObjectModificationStub()
                                                                  {
                                                                      Id = Guid.NewGuid(),
                                                                      UserId = om.Object.Object?.GetType().FullName == typeof(ProjectUserRelation).FullName && projectUserRelation.IsNotNull() ? projectUserRelation.UserId : om.IdentityId,
                                                                      IsNew = true,
                                                                      Modification =
                                                                          om.Object
                                                                              .Modification,
                                                                      TimeEntryDescription = om.Object.Object.GetType().FullName == typeof(TimeEntry).FullName ? (om.Object.Object as TimeEntry)?.Description : string.Empty,
                                                                      ObjectId = om.Object.Object?.Id ??
                                                                            Guid.Empty,
                                                                      ParentObjectId = GetParentObjectId(om.Object.Object),
                                                                      ObjectType = om.Object.Object?.GetType().FullName,
                                                                      DisplayName = (om.Object.Object as IAuditDisplay)?.ToAuditString() ?? GetDisplayValue(connection, null, om.Object.Object?.Id, om.Object.Object?.GetType(), true),
                                                                      FieldModifications = om.Object.Modifications
                                                                          .Where(fm => !(om.Object?.Object?.GetType().GetProperty(fm.Property)?.GetCustomAttribute<IgnoreForAuditAttribute>() is IgnoreForAuditAttribute))
                                                                          .Select(
                                                                              fm =>
                                                                                  new AuditFieldModificationStub()
                                                                                      {
                                                                                          Id = Guid.NewGuid(),
                                                                                          IsNew = true,
                                                                                          TypeName =
                                                                                              fm.Type
                                                                                                  .FullName,
                                                                                          DisplayName =
                                                                                              fm.Property,
                                                                                          PropertyName =
                                                                                              fm.Property,
                                                                                          Modification =
                                                                                              fm
                                                                                                  .Modification,
                                                                                          OldValue =
                                                                                              Convert
                                                                                                  .ToString(
                                                                                                      fm
                                                                                                          .OldValue,
                                                                                                      CultureInfo
                                                                                                          .InvariantCulture),
                                                                                          NewValue =
                                                                                              Convert
                                                                                                  .ToString(
                                                                                                      fm
                                                                                                          .NewValue,
                                                                                                      CultureInfo
                                                                                                          .InvariantCulture),
                                                                                          OldDisplayValue =
                                                                                              fm.OldDisplayValue ??
                                                                                              GetDisplayValue(
                                                                                                  connection,
                                                                                                  fm.Type,
                                                                                                  fm.OldValue,
                                                                                                  fm.ForeignType,
                                                                                                  fm.IsForeignKey),
                                                                                          NewDisplayValue =
                                                                                              fm.NewDisplayValue ??
                                                                                              GetDisplayValue(
                                                                                                  connection,
                                                                                                  fm.Type,
                                                                                                  fm.NewValue,
                                                                                                  fm.ForeignType,
                                                                                                  fm.IsForeignKey),
                                                                                          ForeignType =
                                                                                              fm.ForeignType
                                                                                                  ?.FullName,
                                                                                          IsForeignKey =
                                                                                              fm.IsForeignKey
                                                                                      }).ToList<IAuditFieldModification>(),
                                                                      AdditionalInfo = (om.Object.Object as ITimeEntryBase)?.LogonTime.ToString(CultureInfo.CurrentUICulture) ?? string.Empty
                                                                  };
                                                   }).ToList<IAuditObjectModification>()
                               };

                // The connection travels with the published event, so subscribers can use the same
                // database as the record.
                var auditRegionCompleteEvent = new AuditRegionCompleteEvent()
                                                   {
                                                       AuditData = stub,
                                                       Connection = connection,
                                                       IsTechnicalAccount = auditRegionEvent.IsTechnicalAccount
                                                   };

                // The first record in a group stores its own Id as the group id. Later records
                // re-insert the existing group id, which renews the entry so regions that end
                // close together keep one group.
                groupCache.Insert(
                    message.GlobalKey,
                    groupId ?? stub.Id,
                    Cache.NoAbsoluteExpiration,
                    GROUP_EXPIRATION);

                // Saving happens before publishing. If saving throws, the catch below logs the
                // exception and no completion event is published.
                AuditTrailStorage.SaveAuditData(connection, auditRegionCompleteEvent.AuditData);

                Aggregator.PublishMessage(auditRegionCompleteEvent);
            }
            catch(Exception ex)
            {
                IoC.TechLogService.LogException(typeof(AuditTrailService), ex);
            }
            finally
            {
                // Clearing the collected modifications runs on success, on failure and after
                // logging. This releases the modification events held by the popped region.
                auditRegionEvent.Modifications.Clear();
            }
        }

        /// <summary>
        /// Rewrites the old and new display values of a custom field's TechnicalValue change
        /// according to the field definition's type. Nothing changes when the object has no
        /// TechnicalValue change or when no definition is found. Values that are not strings map to
        /// null, so the caller later falls back to GetDisplayValue for them.
        /// </summary>
        private void AdjustCustomFieldDisplayValue(TellaLinConnection connection,
                                                   ICustomFieldContent fieldContent,
                                                   IObjectModification argObject)
        {
            var valueProperty =
                argObject.Modifications.FirstOrDefault(m => m.Property == nameof(ICustomFieldContent.TechnicalValue));

            if(valueProperty == null)
                return;

            var field = CustomFieldService.LoadCustomFieldDefinitions(
                    connection,
                    new[] { fieldContent.CustomFieldId })
                .FirstOrDefault();

            // Returns the raw value whenever parsing fails, the type has no special handling, or
            // an exception is thrown. Null, empty and whitespace values are returned unchanged.
            string MapDisplayValue(string displayValue)
            {
                if(string.IsNullOrWhiteSpace(displayValue))
                    return displayValue;

                try
                {
                    switch(field.FieldType)
                    {
                        // The input is parsed invariantly with NumberStyles.Any, but the result is
                        // formatted in the current culture.
                        case CustomFieldType.IntegerNumber:
                            if(int.TryParse(
                                displayValue,
                                NumberStyles.Any,
                                CultureInfo.InvariantCulture,
                                out var intValue))
                                return $"{intValue}";
                            break;
                        // The result is shown with two decimals and group separators. For example,
                        // "1234.5" becomes "1,234.50" under an English culture.
                        case CustomFieldType.DecimalNumber:
                            if(double.TryParse(
                                displayValue,
                                NumberStyles.Any,
                                CultureInfo.InvariantCulture,
                                out var decimalValue))
                                return $"{decimalValue:N2}";
                            break;
                        // ListValues is a JSON object that maps stored keys to labels. An unknown
                        // key makes the indexer throw KeyNotFoundException, which is caught below,
                        // so the raw key is shown instead.
                        case CustomFieldType.DropDownList:
                            var listValues =
                                JsonConvert.DeserializeObject<Dictionary<string, string>>(field.ListValues);
                            return listValues[displayValue];
                        // The stored value is a comma-separated key list. The Join walks the
                        // dictionary as its outer sequence, so labels appear in the dictionary's
                        // order and unknown keys are silently dropped. With ListValues
                        // {"1":"Red","2":"Blue"}, the value "2, 1" yields "Red, Blue".
                        case CustomFieldType.MultiSelectionList:
                            var values = displayValue.Split(',').Select(v => v.Trim());
                            var displayValues = JsonConvert.DeserializeObject<Dictionary<string, string>>(field.ListValues);

                            return string.Join(
                                ", ",
                                displayValues.Join(values, l => l.Key, dk => dk, (l, dk) => l.Value));
                        // Dates, times and date-times are parsed invariantly and shown in the
                        // current culture's short formats.
                        case CustomFieldType.Date:
                            if(DateTime.TryParse(displayValue, CultureInfo.InvariantCulture, DateTimeStyles.None, out var dateValue))
                                return dateValue.ToShortDateString();
                            break;
                        case CustomFieldType.Time:
                            if(DateTime.TryParse(
                                displayValue,
                                CultureInfo.InvariantCulture,
                                DateTimeStyles.None,
                                out var timeValue))
                                return timeValue.ToShortTimeString();
                            break;
                        case CustomFieldType.DateTime:
                            if(DateTime.TryParse(
                                displayValue,
                                CultureInfo.InvariantCulture,
                                DateTimeStyles.None,
                                out var dateTimeValue))
                                return $"{dateTimeValue:d} {dateTimeValue:t}";
                            break;
                        // The stored value is a number of hours. The hours part comes from
                        // TotalHoursRounded, and the minutes from the TimeSpan's Minutes
                        // component, both made positive. A single sign is prefixed afterwards, so
                        // -1.25 produces a minutes part of "15" and a leading "-".
                        case CustomFieldType.Duration:
                            if(double.TryParse(displayValue, NumberStyles.Any, CultureInfo.InvariantCulture, out var hours))
                            {
                                var timespan = TimeSpan.FromHours(hours);
                                var hoursMinutesDuration = ((int)Math
                                            .Abs(timespan.TotalHoursRounded()))
                                    .ToString("0")
                                    + ":" + Math.Abs(timespan.Minutes).ToString("00");
                                if(timespan.TotalHours < 0)
                                    hoursMinutesDuration = "-" + hoursMinutesDuration;
                                return hoursMinutesDuration;
                            }
                            break;
                        // Accepts "true" or "false" in any letter case and shows the localized Yes
                        // or No text.
                        case CustomFieldType.YesNo:
                            if(bool.TryParse(displayValue, out var boolValue))
                                return boolValue ? Resources.AuditTrail.Yes : Resources.AuditTrail.No;
                            break;
                        // Hyperlink and text values need no conversion and fall through to the raw
                        // value.
                        case CustomFieldType.Hyperlink:
                        case CustomFieldType.Text:
                        default:
                            break;
                    }
                }
                catch(Exception ex)
                {
                    // Only the message is logged. The raw value is then returned, so a faulty list
                    // definition does not stop the audit record from being built.
                    LogService.LogError(typeof(AuditTrailService), ex.Message);
                }

                return displayValue;
            }

            // The local function above is only called after this null check, so it never
            // dereferences a missing definition.
            if(field == null)
                return;

            valueProperty.NewDisplayValue = MapDisplayValue(valueProperty.NewValue as string);
            valueProperty.OldDisplayValue = MapDisplayValue(valueProperty.OldValue as string);
        }

        /// <summary>
        /// Picks the owning object's id for the entity kinds that have one: task to project,
        /// relation to project, group membership to group, document or custom field content to its
        /// parent. Cases are tested in order, so an entity matching several interfaces gets the
        /// first. Every other entity, including null, yields Guid.Empty.
        /// </summary>
        private Guid GetParentObjectId(IAuditEntity auditEntity)
        {
            switch(auditEntity)
            {
                case ITask task:
                    return task.ProjectId;
                case IProjectUserRelation projectUserRelation:
                    return projectUserRelation.ProjectId;
                case IUserGroupMember userGroupUser:
                    return userGroupUser.UserGroupId;
                case IDocument document:
                    return document.ParentId;
                case ICustomFieldContent customFieldContent:
                    return customFieldContent.ParentId;
                default:
                    return Guid.Empty;
            }
        }

        /// <summary>
        /// For a foreign key whose target type implements IAuditDisplay, loads the referenced
        /// object through the audit storage and uses its audit string. If loading returns null, or
        /// the target type does not implement IAuditDisplay, the raw value's text is returned.
        /// Values that are not foreign keys go to the static overload.
        /// </summary>
        private string GetDisplayValue(ITellaLinConnection connection, Type type, object value, Type foreignType, bool isForeignKey)
        {
            if(foreignType == null || isForeignKey == false)
                return GetDisplayValue(type, value);

            if(foreignType.ImplementsInterface(typeof(IAuditDisplay)))
            {
                var auditObject = AuditTrailStorage.LoadAuditObject(connection, foreignType, value);
                if(auditObject != null)
                    return auditObject.ToAuditString();
            }

            return value?.ToString();
        }

        /// <summary>
        /// Returns null for a null value. Otherwise it gives the UIDescriptionAttribute's display
        /// text when one applies, localized Yes or No for bool and bool?, and ToString for anything
        /// else.
        /// </summary>
        public static string GetDisplayValue(Type type, object value)
        {
            if(value == null)
                return null;

            if(UIDescriptionAttribute.GetDisplayValue(type, value, out var displayValue))
                return displayValue;

            if(type == typeof(bool) || type == typeof(bool?))
            {
                if(!(bool)value)
                    return Resources.AuditTrail.No;

                return Resources.AuditTrail.Yes;
            }

            return value.ToString();
        }

        /// <summary>
        /// Attaches one object modification to an open region under the message's cache key. A
        /// missing key is logged with the current stack trace, and an empty stack is also logged. A
        /// Save modification with no field changes is dropped, since it adds nothing to the record.
        /// </summary>
        public void Handle(AuditObjectModificationEvent message)
        {
            if(!auditCommands.TryGetValue(message.CacheKey, out var auditRegionStartEvents))
            {
                IoC.TechLogService.LogError(
                    typeof(AuditTrailService),
                    "AuditObjectModificationEvent: Could not retrieve [" + message.CacheKey + "] from audit stack.\n" + Environment.StackTrace);
                return;
            }

            // Enumerating a Stack yields its top first, so LastOrDefault returns the bottom entry,
            // which is the region started first under this key.
            var auditRegionEvent = auditRegionStartEvents.LastOrDefault();
            if(auditRegionEvent == null)
            {
                IoC.TechLogService.LogError(
                    typeof(AuditTrailService),
                    "AuditObjectModificationEvent: [" + message.CacheKey + "] is empty.");
                return;
            }

            if(message.Object.Modification == Modification.Save
               && !message.Object.Modifications.Any())
            {
                return;
            }

            auditRegionEvent.Modifications.Add(message);
        }

        /// <summary>
        /// Each message goes through the single-message handler in list order, so the same checks
        /// and drops apply to every element.
        /// </summary>
        public void Handle(List<AuditObjectModificationEvent> messageList)
        {
            foreach(var message in messageList)
            {
                Handle(message);
            }
        }

        /// <summary>
        /// Replaces each prefix-and-GUID token in the description with the entity's name, loaded
        /// through the matching service. Entities that cannot be found become "NN", and names are
        /// HTML attribute-encoded. Time entry tokens, active or stored, are formatted through the
        /// ForEntry resource. The "/" and customer text are included only when a task or customer
        /// id is set. Matches are taken from the original text, while replacements are applied to
        /// the running result.
        /// </summary>
        private string ReplaceEntityIds(ITellaLinConnection connection, string source)
        {
            string result = source;
            foreach(Match match in DEFAULT_ENTITY_REPLACEMENT.Matches(source))
            {
                string type = match.Groups[1].Value;

                // A token whose id is not a GUID, or is the empty GUID, is removed from the text
                // together with its prefix and colon. Only the known prefixes are matched.
                if((!Guid.TryParse(match.Groups[2].Value, out Guid hex)) || hex == Guid.Empty)
                {
                    // For example, "Removed usr:abc from list" becomes "Removed  from list". The
                    // double space left behind is collapsed after the loop.
                    result = result.Replace(type + ":" + match.Groups[2].Value, string.Empty);
                    continue;
                }

                // The replacement target is rebuilt from the parsed Guid's default text, and
                // string.Replace swaps every occurrence of it. A token repeated in the text is
                // therefore replaced on its first match and loaded again on later matches.
                switch (type)
                {
                    case "usr":
                        var user = UserService.LoadUser(connection, hex);
                        result = result.Replace(
                            $"{type}:{hex}",
                            HttpUtility.HtmlAttributeEncode(user?.SaveAsName ?? "NN"));
                        break;

                    case "ug":
                        var userGroup = UserGroupService.LoadUserGroup(connection, hex);
                        result = result.Replace(
                            $"{type}:{hex}",
                            HttpUtility.HtmlAttributeEncode(userGroup?.GroupName ?? "NN"));
                        break;

                    case "prj":
                        var project = ProjectStorage.LoadProjectsById(connection, new[] { hex }).FirstOrDefault();
                        result = result.Replace(
                            $"{type}:{hex}",
                            HttpUtility.HtmlAttributeEncode(project?.ProjectName ?? "NN"));
                        break;

                    case "tsk":
                        var task = ProjectStorage.LoadTasksById(connection, new[] { hex }).FirstOrDefault();
                        result = result.Replace(
                            $"{type}:{hex}",
                            HttpUtility.HtmlAttributeEncode(task?.Description ?? "NN"));
                        break;

                    case "cus":
                        var customer = CustomerService.LoadCustomers(connection, (IEnumerable<Guid>)new[] { hex }).FirstOrDefault();
                        result = result.Replace(
                            $"{type}:{hex}",
                            HttpUtility.HtmlAttributeEncode(customer?.CustomerName ?? "NN"));
                        break;

                    case "fil":
                        var timeEntryFilter = TimeEntryFilterService.LoadTimeEntryFilter(connection, hex);
                        result = result.Replace(
                            $"{type}:{hex}",
                            HttpUtility.HtmlAttributeEncode(timeEntryFilter?.ReportTitle ?? "NN"));
                        break;

                    case "te":
                        var timeEntry = TimeEntryService.LoadTimeEntry(connection, hex);
                        result = result.Replace(
                            $"{type}:{hex}",
                            string.Format(
                                Resources.AuditTrail.ForEntry,
                                timeEntry?.LogonTime,
                                timeEntry?.ProjectId,
                                timeEntry?.TaskId != null && timeEntry?.TaskId != Guid.Empty ? "/" : string.Empty,
                                timeEntry?.TaskId,
                                timeEntry?.CustomerId != null && timeEntry?.CustomerId != Guid.Empty ? Resources.AuditTrail.ForCustomer : string.Empty,
                                timeEntry?.CustomerId));
                        break;

                    case "ate":
                        var activeTimeEntry = TimeEntryLoggingService.LoadActiveTimeEntry(connection, hex);
                        result = result.Replace(
                            $"{type}:{hex}",
                            string.Format(
                                Resources.AuditTrail.ForEntry,
                                activeTimeEntry?.LogonTime,
                                activeTimeEntry?.ProjectId,
                                activeTimeEntry?.TaskId != null && activeTimeEntry?.TaskId != Guid.Empty ? "/" : string.Empty,
                                activeTimeEntry?.TaskId,
                                activeTimeEntry?.CustomerId != null && activeTimeEntry?.CustomerId != Guid.Empty ? Resources.AuditTrail.ForCustomer : string.Empty,
                                activeTimeEntry?.CustomerId));
                        break;

                    case "fol":
                        var folder = DocumentService.LoadFolder(connection, hex);
                        result = result.Replace(
                            $"{type}:{hex}",
                            HttpUtility.HtmlAttributeEncode(folder?.Path ?? "NN"));
                        break;

                    case "doc":
                        var document = DocumentService.LoadDocuments(connection, SourceData.Database, new List<Guid> { hex }).FirstOrDefault();
                        result = result.Replace(
                            $"{type}:{hex}",
                            HttpUtility.HtmlAttributeEncode(document?.Name ?? "NN"));
                        break;

                    case "cf":
                        var field = CustomFieldService.LoadCustomFieldDefinitions(connection, new[] { hex }).FirstOrDefault();
                        result = result.Replace(
                            $"{type}:{hex}",
                            HttpUtility.HtmlAttributeEncode(field?.Name ?? "NN"));
                        break;
                }
            }

            // Collapses repeated spaces left by removed tokens, for example "a  b" becomes "a b".
            // The loop runs until no double space remains after the first character.
            while(result.IndexOf("  ", StringComparison.Ordinal) > 0)
                result = result.Replace("  ", " ");

            // A result containing "</b>" is returned as is. Any other result containing a
            // character outside lowercase letters and digits, including a space, is HTML
            // attribute-encoded as a whole.
            var r = new Regex("[^a-z0-9]");
            if(r.IsMatch(result) && !result.Contains("</b>"))
                result = HttpUtility.HtmlAttributeEncode(result);

            return result;
        }

        /// <summary>
        /// Searching is delegated unchanged to the audit storage.
        /// </summary>
        public List<IAuditData> SearchAuditData(
            ITellaLinConnection connection,
            IAuditDataSearch auditDataSearch)
        {
            return AuditTrailStorage.SearchAuditData(connection, auditDataSearch);
        }

        public void DeleteAuditDataFromUser(
            ITellaLinConnection connection,
            IUserDelete userDelete)
        {
            // The logon name and the DeleteUntil cut-off are logged before the storage performs
            // the deletion.
            LogService.LogMethodInvocation(GetType(), nameof(DeleteAuditDataFromUser), userDelete?.LogonName, userDelete?.DeleteUntil);
            AuditTrailStorage.DeleteAuditDataFromUser(connection, userDelete);
        }

        /// <summary>
        /// Deletes the stored audit data of each entity, matched by its type's full name and its
        /// id. A null or empty sequence returns before any logging or transaction. The sequence is
        /// enumerated several times, for Any, Count and the loop.
        /// </summary>
        public void DeleteAuditDataForObjects(ITellaLinConnection connection,
                                 IEnumerable<IEntity> entities)
        {
            if(entities == null || !entities.Any())
                return;

            LogService.LogMethodInvocation(GetType(), "DeleteAuditDataForObject", entities.Count());

            // All per-object deletes run inside one transaction on the given connection.
            using(var transaction =
                new Transaction(new DataAccessBase(), connection))
            {
                foreach(var entity in entities)
                {
                    AuditTrailStorage.DeleteAuditDataForObject(connection, entity.GetType().FullName, entity.Id);
                }

                // Commit is reached only after every delete has returned. An exception leaves the
                // using block without committing.
                transaction.Commit();
            }
        }
    }
}
