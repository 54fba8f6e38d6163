/*
 * Tracks a user's running ("active") time entry through start, break, lock, unlock, commit, end
 * and cancel, and turns it into a saved time entry when it ends. Each public operation loads the
 * user's active entry, derives its logging state through TimeEntryHelper, and branches on that
 * state and on the user's settings, mainly whether breaks are recorded as separate entries.
 * Operations call one another through the container-resolved ITimeEntryLoggingService rather than
 * directly on this instance. Committing goes through CommitActiveTimeEntry, which rounds the
 * times, validates against project rules, saves through ITimeEntryService and then deletes the
 * active row. At most one active entry per user is kept, because saving a new one first deletes
 * any entry matching its id or user.
 */
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Mapping;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using TellaLin.Business.DataAccess;
using TellaLin.Common.DataAccess;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.TimeEntries;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Interfaces.Core;
using TellaLin.Interfaces.CustomFieldService;
using TellaLin.Interfaces.DocumentService;
using TellaLin.Interfaces.ProjectService;
using TellaLin.Interfaces.TimeEntryLoggingService;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Interfaces.UserService;
using TellaLin.Interfaces.WorkModelService;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Security;
using TellaLin.Dao.Settings;
using TellaLin.Dao.Users;

namespace TellaLin.Business
{
  public class TimeEntryLoggingService : BusinessServiceBase, ITimeEntryLoggingService
  {
    /// <summary>
    /// Used both as a span and in hours: 30 seconds is about 0.0083 hours, the lower bound checked
    /// against Duration100 when starting work logging.
    /// </summary>
    public static readonly TimeSpan MinimumTimeEntrySize = TimeSpan.FromSeconds(30);

    protected IUserService UserService { get; }

    protected IProjectService ProjectService { get; }

    protected ITimeEntryService TimeEntryService { get; }

    protected IConfigurationProvider ConfigurationProvider { get; }

    protected IWorkModelService WorkModelService { get; }

    protected ICustomFieldService CustomFieldService { get; }

    protected IDocumentService DocumentService { get; }

    protected ITimeEntryLoggingStorage TimeEntryLoggingStorage { get; }

    /// <summary>
    /// Resolved from the container on every access. Nested calls such as CommitLogging or
    /// SaveActiveTimeEntry therefore run on whatever implementation is bound to
    /// ITimeEntryLoggingService, not necessarily on this instance.
    /// </summary>
    protected ITimeEntryLoggingService CachedTimeEntryLoggingService => IoC.Kernel.Get<ITimeEntryLoggingService>();

    /// <summary>
    /// Passing all nulls makes the main constructor resolve every dependency from the IoC kernel.
    /// </summary>
    public TimeEntryLoggingService()
      : this(null, null, null, null, null, null, null, null)
    {
    }

    /// <summary>
    /// Each argument left null is filled from the IoC kernel, so tests can inject only the services
    /// they need to replace.
    /// </summary>
    public TimeEntryLoggingService(IUserService userService, IProjectService projectService, ITimeEntryService timeEntryService, IConfigurationProvider configurationProvider, IWorkModelService workModelService, ICustomFieldService customFieldService, IDocumentService documentService, ITimeEntryLoggingStorage timeEntryLoggingStorage)
      : base(null, null)
    {
      UserService = userService ?? IoC.Kernel.Get<IUserService>();
      ProjectService = projectService ?? IoC.Kernel.Get<IProjectService>();
      TimeEntryService = timeEntryService ?? IoC.Kernel.Get<ITimeEntryService>();
      ConfigurationProvider = configurationProvider ?? IoC.Kernel.Get<ConfigurationProvider>();
      WorkModelService = workModelService ?? IoC.Kernel.Get<IWorkModelService>();
      CustomFieldService = customFieldService ?? IoC.Kernel.Get<ICustomFieldService>();
      DocumentService = documentService ?? IoC.Kernel.Get<IDocumentService>();
      TimeEntryLoggingStorage = timeEntryLoggingStorage ?? IoC.Kernel.Get<ITimeEntryLoggingStorage>();
    }

    /// <summary>
    /// The storage binding is only made when Mapper.TryRegister succeeds for this type's full name.
    /// A call where the registration fails returns early and leaves the kernel unchanged.
    /// </summary>
    public static void InitBinding()
    {
      if (!Mapper.TryRegister(typeof(TimeEntryLoggingService).FullName))
        return;

      IoC.Kernel.Bind<ITimeEntryLoggingStorage>().To<TimeEntryLoggingStorage>().InSingletonScope();
    }

    #region ITimeEntryLoggingService Members

    /// <summary>
    /// The state is derived only from the user's active entry, or from its absence.
    /// </summary>
    public TimeEntryLoggingState GetUserLoggingState(ITellaLinConnection connection, Guid userId)
    {
      IActiveTimeEntry activeTimeEntry = CachedTimeEntryLoggingService.LoadActiveTimeEntry(connection, userId);

      return TimeEntryHelper.GetTimeEntryLoggingState(activeTimeEntry);
    }

    /// <summary>
    /// A Guid.Empty projectId is replaced by the connection's default project before it is compared
    /// with the running entry. Any existing entry is first ended, committed or cancelled, depending
    /// on its state and duration. The method then creates and saves a fresh active entry, unless it
    /// returned early.
    /// </summary>
    public void StartWorkTimeLogging(ITellaLinConnection connection, Guid userId, Guid projectId, Guid taskId, Guid customerId, string description)
    {
      IActiveTimeEntry activeTimeEntry = CachedTimeEntryLoggingService.LoadActiveTimeEntry(connection, userId);
      TimeEntryLoggingState currentState = TimeEntryHelper.GetTimeEntryLoggingState(activeTimeEntry);
      // Settings are loaded for this single user; FirstOrDefault yields null when the provider
      // returns none.
      INorneRexSettings settings = ConfigurationProvider.LoadNorneRexSettings(connection, new List<Guid> { userId }).FirstOrDefault();

      if (projectId == Guid.Empty)
        projectId = ProjectService.GetDefaultProjectId(connection);

      switch (currentState)
      {
        // On a break, asking to work on exactly the same project, task, customer and description
        // just ends the break through CommitLogging, and no new entry is created here. In
        // separate-break mode, CommitLogging itself restarts work logging.
        case TimeEntryLoggingState.ActiveBreakTimeLogging:
          if ((activeTimeEntry.ProjectId == projectId) && (activeTimeEntry.TaskId == taskId) && (activeTimeEntry.CustomerId == customerId) && (activeTimeEntry.Description == description))
          {
            CachedTimeEntryLoggingService.CommitLogging(connection, userId);
            return;
          }
          else if ((activeTimeEntry.Duration100 > TellaLin.Business.TimeEntryService.SingleDayTimeSpan.TotalHours) ||
                    (activeTimeEntry.Duration100 < MinimumTimeEntrySize.TotalHours))
          {
            CachedTimeEntryLoggingService.CancelLogging(connection, userId);
          }
          else
          {
            TimeSpan? committedWorkTime;

            CachedTimeEntryLoggingService.EndLogging(connection, userId, out committedWorkTime);
          }
          break;
        case TimeEntryLoggingState.ActiveWorkTimeLogging:
        case TimeEntryLoggingState.InactiveWithUnsavedTimeEntry:
          if ((activeTimeEntry.Duration100 > TellaLin.Business.TimeEntryService.SingleDayTimeSpan.TotalHours) ||
              (activeTimeEntry.Duration100 < MinimumTimeEntrySize.TotalHours))
          {
            // Zeiterfassung existiert, aber ist im Ungültigen Zustand, ignorieren und neue starten
            CachedTimeEntryLoggingService.CancelLogging(connection, userId);
          }
          else
          {
            // An entry that still runs, with no LogoffTime set, and matches every requested field
            // is left untouched. This makes repeated start requests for the same work a no-op.
            if ((activeTimeEntry.ProjectId == projectId) && (activeTimeEntry.TaskId == taskId) && (activeTimeEntry.CustomerId == customerId) && (activeTimeEntry.Description == description) && (activeTimeEntry.LogoffTime == DateTime.MinValue))
            {
              // Zeiterfassung existiert bereits für das ausgewählte Projekt und die Task
              return;
            }

            // Any other valid running entry is committed before the new one replaces it.
            CachedTimeEntryLoggingService.CommitLogging(connection, userId);
          }
          break;
      }

      activeTimeEntry = CreateActiveTimeEntry(connection, userId, projectId, taskId, customerId, description, settings);
      CachedTimeEntryLoggingService.SaveActiveTimeEntry(connection, activeTimeEntry);
    }

    /// <summary>
    /// Fails with MethodNotAvailableException when a break is already running or nothing is being
    /// logged. Otherwise the break is recorded on the active entry, or on a freshly opened entry in
    /// separate-break mode.
    /// </summary>
    public void StartBreakTimeLogging(ITellaLinConnection connection, Guid userId)
    {
      IActiveTimeEntry activeTimeEntry = CachedTimeEntryLoggingService.LoadActiveTimeEntry(connection, userId);
      TimeEntryLoggingState currentState = TimeEntryHelper.GetTimeEntryLoggingState(activeTimeEntry);

      if ((currentState == TimeEntryLoggingState.ActiveBreakTimeLogging) || (currentState == TimeEntryLoggingState.InactiveWithoutUnsavedTimeEntry))
        throw new MethodNotAvailableException("StartBreakTimeLogging", "LoggingState", currentState);

      // A null active entry means there is nothing to attach the break to.
      if (activeTimeEntry == null)
        return;

      INorneRexSettings settings = ConfigurationProvider.LoadNorneRexSettings(connection, new List<Guid> { userId }).FirstOrDefault();
      DateTime breakTimeStartTime = UserService.GetCurrentUserTime(connection, userId);

      // In separate-break mode, the running work entry is committed and a new active entry for the
      // same project, task, customer and description is opened. The break starts at that entry's
      // rounded LogonTime, so the break entry begins exactly where the work entry ended.
      if (settings.RecordBreakTimeAsSeparateEntries == true)
      {
        // These values are copied before CommitLogging, because the commit deletes the active
        // entry they come from.
        Guid projektId = activeTimeEntry.ProjectId;
        Guid taskId = activeTimeEntry.TaskId;
        Guid customerId = activeTimeEntry.CustomerId;
        string description = activeTimeEntry.Description;

        CachedTimeEntryLoggingService.CommitLogging(connection, userId);
        activeTimeEntry = CreateActiveTimeEntry(connection, userId, projektId, taskId, customerId, description, settings);
        breakTimeStartTime = activeTimeEntry.LogonTime;
      }

      activeTimeEntry.BreakStartTime = breakTimeStartTime;
      // MinValue marks the break as still open; TimeEntryHelper relies on these fields to report
      // ActiveBreakTimeLogging.
      activeTimeEntry.BreakEndTime = DateTime.MinValue;

      CachedTimeEntryLoggingService.SaveActiveTimeEntry(connection, activeTimeEntry);
    }

    /// <summary>
    /// Finishes the current segment without necessarily ending the user's logging. An open break is
    /// closed, and in separate-break mode work logging restarts afterwards. Running work is
    /// committed as a time entry. Returns silently when nothing is logged.
    /// </summary>
    public void CommitLogging(ITellaLinConnection connection, Guid userId)
    {
      IActiveTimeEntry activeTimeEntry = CachedTimeEntryLoggingService.LoadActiveTimeEntry(connection, userId);
      TimeEntryLoggingState currentState = TimeEntryHelper.GetTimeEntryLoggingState(activeTimeEntry);

      if (currentState == TimeEntryLoggingState.InactiveWithoutUnsavedTimeEntry)
        return;

      INorneRexSettings settings = ConfigurationProvider.LoadNorneRexSettings(connection, new List<Guid> { userId }).FirstOrDefault();
      TimeSpan? committedWorkTime;

      switch (currentState)
      {
        case TimeEntryLoggingState.ActiveBreakTimeLogging:
          // The break end comes from EvalLogoffTime: the explicit logoff time if set, else the
          // lock time, else the user's current time, always rounded.
          DateTime targetTime = EvalLogoffTime(connection, activeTimeEntry, settings);

          if (settings.RecordBreakTimeAsSeparateEntries == true)
          {
            activeTimeEntry.BreakEndTime = targetTime;
            // The break length is added in decimal hours; for example a 12:00 to 12:30 break adds
            // 0.5 to BreakTime100.
            activeTimeEntry.BreakTime100 += TimeHelper.TotalHoursRounded(activeTimeEntry.BreakEndTime - activeTimeEntry.BreakStartTime);

            CommitActiveTimeEntry(connection, activeTimeEntry, settings, out committedWorkTime);

            // The committed break entry is followed by new work logging on the same project, task,
            // customer and description.
            CachedTimeEntryLoggingService.StartWorkTimeLogging(connection, userId, activeTimeEntry.ProjectId, activeTimeEntry.TaskId, activeTimeEntry.CustomerId, activeTimeEntry.Description);
          }
          else
          {
            // Without separate entries the break only accumulates into BreakTime100, and the same
            // active entry keeps running.
            activeTimeEntry.BreakEndTime = targetTime;
            activeTimeEntry.BreakTime100 += TimeHelper.TotalHoursRounded(activeTimeEntry.BreakEndTime - activeTimeEntry.BreakStartTime);

            CachedTimeEntryLoggingService.SaveActiveTimeEntry(connection, activeTimeEntry);
          }
          break;
        case TimeEntryLoggingState.ActiveWorkTimeLogging:
        case TimeEntryLoggingState.InactiveWithUnsavedTimeEntry:
          if (settings.RecordBreakTimeAsSeparateEntries == false)
          {
            // The accumulated break hours are rounded to the user's precision before committing.
            // In separate-break mode this step is skipped here, though CommitActiveTimeEntry
            // rounds break time again anyway.
            activeTimeEntry.BreakTime100 = TimeHelper.TotalHoursRounded(RoundTime(TimeHelper.ToTimeSpan(activeTimeEntry.BreakTime100), settings));
          }

          CommitActiveTimeEntry(connection, activeTimeEntry, settings, out committedWorkTime);

          break;
        default:
          throw new MethodNotAvailableException("CommitLogging", "LoggingState", currentState);
      }
    }

    /// <summary>
    /// Like CommitLogging, but an open break is closed and committed rather than restarted, so
    /// logging stops completely. committedWorkTime stays null unless a time entry is saved with a
    /// Success result.
    /// </summary>
    public void EndLogging(ITellaLinConnection connection, Guid userId, out TimeSpan? committedWorkTime)
    {
      IoC.TechLogService.LogMethodInvocation(GetType(), "EndLogging", userId);

      committedWorkTime = null;

      IActiveTimeEntry activeTimeEntry = CachedTimeEntryLoggingService.LoadActiveTimeEntry(connection, userId);
      TimeEntryLoggingState currentState = TimeEntryHelper.GetTimeEntryLoggingState(activeTimeEntry);

      if (currentState == TimeEntryLoggingState.InactiveWithoutUnsavedTimeEntry)
        return;

      INorneRexSettings settings = ConfigurationProvider.LoadNorneRexSettings(connection, new List<Guid> { userId }).FirstOrDefault();

      switch (currentState)
      {
        case TimeEntryLoggingState.ActiveBreakTimeLogging:
          DateTime targetTime = EvalLogoffTime(connection, activeTimeEntry, settings);

          if (settings != null && settings.RecordBreakTimeAsSeparateEntries == true)
          {
            activeTimeEntry.BreakEndTime = targetTime;
            activeTimeEntry.BreakTime100 += TimeHelper.TotalHoursRounded(activeTimeEntry.BreakEndTime - activeTimeEntry.BreakStartTime);
          }
          else
          {
            activeTimeEntry.BreakEndTime = targetTime;
            activeTimeEntry.BreakTime100 += TimeHelper.TotalHoursRounded(activeTimeEntry.BreakEndTime - activeTimeEntry.BreakStartTime);
            // Without separate break entries, the total break, including the part just added, is
            // rounded again before the commit.
            activeTimeEntry.BreakTime100 = TimeHelper.TotalHoursRounded(RoundTime(TimeHelper.ToTimeSpan(activeTimeEntry.BreakTime100), settings));
          }

          CommitActiveTimeEntry(connection, activeTimeEntry, settings, out committedWorkTime);

          break;
        case TimeEntryLoggingState.ActiveWorkTimeLogging:
        case TimeEntryLoggingState.InactiveWithUnsavedTimeEntry:
          if (settings != null && settings.RecordBreakTimeAsSeparateEntries == false)
          {
            activeTimeEntry.BreakTime100 = TimeHelper.TotalHoursRounded(RoundTime(TimeHelper.ToTimeSpan(activeTimeEntry.BreakTime100), settings));
          }

          CommitActiveTimeEntry(connection, activeTimeEntry, settings, out committedWorkTime);
          break;
        default:
          throw new MethodNotAvailableException("EndLogging", "LoggingState", currentState);
      }
    }

    /// <summary>
    /// Discards the active entry, with its documents and custom fields, without creating a time
    /// entry.
    /// </summary>
    public void CancelLogging(ITellaLinConnection connection, Guid userId)
    {
      IActiveTimeEntry activeTimeEntry = CachedTimeEntryLoggingService.LoadActiveTimeEntry(connection, userId);
      if (activeTimeEntry == null)
        return;

      CachedTimeEntryLoggingService.DeleteActiveTimeEntry(connection, activeTimeEntry);
    }

    /// <summary>
    /// Loads by user id, so the result is that user's active entry or null. TimeZone is not stored
    /// with the entry and is copied from the user record on every load.
    /// </summary>
    public IActiveTimeEntry LoadActiveTimeEntry(ITellaLinConnection connection, Guid userId)
    {
      using (ObjectMapper mapper = CreateMapper(connection))
      {
        ICondition condition = new AndCondition(typeof(ActiveTimeEntry), "UserId", userId);
        ActiveTimeEntry activeTimeEntry = mapper.FlatLoad(typeof(ActiveTimeEntry), condition) as ActiveTimeEntry;

        if (activeTimeEntry != null)
        {
          IUser user = UserService.LoadUser(connection, userId);
          activeTimeEntry.TimeZone = user.TimeZone;
        }

        return activeTimeEntry;
      }
    }

    /// <summary>
    /// Loads the entries by id and fills in each entry's TimeZone from a single filtered user
    /// search, instead of loading users one at a time.
    /// </summary>
    public List<IActiveTimeEntry> LoadActiveTimeEntries(ITellaLinConnection connection, List<Guid> timeEntryIds)
    {
      using (ObjectMapper mapper = CreateMapper(connection))
      {
        ICondition condition = new InCondition(typeof(ActiveTimeEntry), "Id", timeEntryIds);
        List<IActiveTimeEntry> activeEntries = mapper.FlatSelect(typeof(ActiveTimeEntry), condition).OfType<IActiveTimeEntry>().ToList();

        if (activeEntries.Any())
        {
          IEnumerable<Guid> userIds = activeEntries.Select(a => a.UserId).Distinct();
          List<IUser> users = UserService.SearchUsers(connection, new UserSearchStub { UserFiltering = Enums.Users.UserFiltering.Filtered, FilteredUserIds = userIds.ToArray() });
          Dictionary<Guid, IUser> usersById = users.ToDictionary(u => u.Id, u => u);

          foreach (IActiveTimeEntry entry in activeEntries)
            entry.TimeZone = usersById[entry.UserId]?.TimeZone;
        }
        return activeEntries;
      }
    }

    /// <summary>
    /// A new entry first triggers deletion of any stored entry with the same id or the same user.
    /// The flush applies that delete before the insert, which keeps one active entry per user. The
    /// saved object is a clone of the argument, and the clone is what the method returns.
    /// </summary>
    public IActiveTimeEntry SaveActiveTimeEntry(ITellaLinConnection connection, IActiveTimeEntry timeEntry)
    {
      using (ObjectMapper mapper = CreateMapper(connection))
      using (Transaction transaction = new Transaction(mapper))
      {
        if (timeEntry.IsNew == true)
        {
          CachedTimeEntryLoggingService.DeleteActiveTimeEntry(connection, timeEntry);
          transaction.Flush();
        }
        ActiveTimeEntry activeTimeEntry = timeEntry.Clone<ActiveTimeEntry, IActiveTimeEntry>();

        activeTimeEntry.LastUpdate = DateTime.MinValue;      // This ensures that the Entitiy::SnapshotChanged value is reset and a call to UnitOfWork::Save saves this instance
        mapper.FlatSave(activeTimeEntry);
        // A nested transaction does not write on its own commit, so the flush pushes the save to
        // the database now.
        if (transaction.IsNestedTransaction == true)
        {
          transaction.Flush();
        }

        transaction.Commit();
        return activeTimeEntry;
      }
    }

    /// <summary>
    /// Records when the user's session was locked, so unlock can later decide how to treat the gap.
    /// A lock time already set is kept: only the first lock counts. Without an explicit lockTime,
    /// the user's current time is used, rounded with precision 1.
    /// </summary>
    public void LockSesssion(ITellaLinConnection connection, Guid userId, DateTime? lockTime)
    {
      IoC.TechLogService.LogMethodInvocation(GetType(), "LockSession", userId);

      IActiveTimeEntry activeTimeEntry = CachedTimeEntryLoggingService.LoadActiveTimeEntry(connection, userId);
      if (activeTimeEntry == null)
      {
        IoC.TechLogService.LogInformation(GetType(), "No current worktime logging.");
        return;
      }

      if (activeTimeEntry.LockTime != DateTime.MinValue)
      {
        IoC.TechLogService.LogInformation(GetType(), "The current session is already locked.", activeTimeEntry.LockTime.ToString(CultureInfo.InvariantCulture));
        return;
      }

      activeTimeEntry.LockTime = lockTime == null ? UserService.GetCurrentUserTime(connection, userId).Round(1) : lockTime.Value.Round(1);
      CachedTimeEntryLoggingService.SaveActiveTimeEntry(connection, activeTimeEntry);
    }

    /// <summary>
    /// Clears the lock and decides how the locked gap counts. A gap within AcceptedTimeOfInactivity
    /// simply counts as work. A longer gap becomes break time, or ends the entry at the lock time
    /// and usually starts a new one. Returns the entry that is active afterwards, or null when none
    /// is.
    /// </summary>
    public IActiveTimeEntry UnlockSession(ITellaLinConnection connection, Guid userId, DateTime? unlockTime = null)
    {
      IoC.TechLogService.LogMethodInvocation(GetType(), "UnlockSession", userId);

      DateTime currentUserTime = UserService.GetCurrentUserTime(connection, userId);
      // currentUserTime is kept separately, because the single-day check below uses the real
      // current time even when an explicit unlockTime is given.
      unlockTime = unlockTime ?? currentUserTime;

      IActiveTimeEntry activeTimeEntry = CachedTimeEntryLoggingService.LoadActiveTimeEntry(connection, userId);
      if (activeTimeEntry == null)
      {
        IoC.TechLogService.LogInformation(GetType(), "Unlock, No current worktime logging.");
        return null;
      }

      INorneRexSettings settings = this.ConfigurationProvider.LoadNorneRexSettings(connection, new List<Guid> { userId }).FirstOrDefault();

      if (activeTimeEntry.LockTime == DateTime.MinValue)
      {
        IoC.TechLogService.LogWarning(GetType(), "Unlock, The time entry has not been locked, so we can't unlock it.");
        return activeTimeEntry;
      }

      IActiveTimeEntry resultEntry = null;

      // Example: with AcceptedTimeOfInactivity of 0.5 and a lock at 12:00, an unlock at 12:45
      // passes 12:30 and takes this branch. So does any unlock once the entry has run longer than
      // the single-day span.
      if ((unlockTime > activeTimeEntry.LockTime.AddHours(settings.AcceptedTimeOfInactivity)) ||
          (currentUserTime - activeTimeEntry.LogonTime > TellaLin.Business.TimeEntryService.SingleDayTimeSpan))
      {
        IoC.TechLogService.LogInformation(GetType(), "Unlock, The lock off timespan exceeds the accepted time of inactivity");

        // An "overnight" gap is more than 10 hours after the lock, or an entry older than the
        // single-day span; the literal 10 matches the constant declared below it. In the example
        // above, 12:45 is before 22:00, so it is not overnight.
        bool overnight = ((unlockTime > activeTimeEntry.LockTime.AddHours(10)) ||
                          (currentUserTime - activeTimeEntry.LogonTime > TellaLin.Business.TimeEntryService.SingleDayTimeSpan));
        const int maxOvernightTolleranceInHours = 10;

        // Without separate break entries and without an overnight gap, the gap is counted as break
        // time on the same entry. In the 12:45 example, 0.75 hours are added to BreakTime100 while
        // work is being logged.
        if ((settings.RecordBreakTimeAsSeparateEntries == false) && (overnight == false))
        {
          IoC.TechLogService.LogInformation(GetType(), "Unlock, We don't track break times in separate entries.");

          TimeEntryLoggingState currentState = TimeEntryHelper.GetTimeEntryLoggingState(activeTimeEntry);
          if (currentState == TimeEntryLoggingState.ActiveWorkTimeLogging ||
              currentState == TimeEntryLoggingState.InactiveWithUnsavedTimeEntry)
          {
            IoC.TechLogService.LogInformation(GetType(), "Unlock, Because a worktime logging is in place, calculate the lock off time as a break time.");
            TimeSpan lockOffTimeSpan = unlockTime.Value - activeTimeEntry.LockTime;
            activeTimeEntry.BreakTime100 += TimeHelper.TotalHoursRounded(lockOffTimeSpan);
          }

          activeTimeEntry.LockTime = DateTime.MinValue;
          CachedTimeEntryLoggingService.SaveActiveTimeEntry(connection, activeTimeEntry);

          resultEntry = activeTimeEntry;
        }
        else
        {
          if (overnight == true)
          {
            IoC.TechLogService.LogInformation(GetType(), $"Unlock, The lock off time exceeds the magic {maxOvernightTolleranceInHours} hours. So the time entry must be closed.");
          }

          // An open break is closed at the lock time and its fields reset to MinValue, so the
          // entry no longer reports a break state before it is ended.
          if (TimeEntryHelper.GetTimeEntryLoggingState(activeTimeEntry) == TimeEntryLoggingState.ActiveBreakTimeLogging)
          {
            IoC.TechLogService.LogInformation(GetType(), "Unlock, We have a break time logging in place, so the break time must prior be calculated");

            activeTimeEntry.BreakEndTime = activeTimeEntry.LockTime;
            activeTimeEntry.BreakTime100 += TimeHelper.TotalHoursRounded(activeTimeEntry.BreakEndTime - activeTimeEntry.BreakStartTime);
            activeTimeEntry.BreakEndTime = activeTimeEntry.BreakStartTime = DateTime.MinValue;
          }

          // When lock and unlock times round to the same value at the user's precision, ending and
          // restarting would produce back-to-back entries at the same instant, so only the lock is
          // cleared.
          if ((overnight == false) &&
              (activeTimeEntry.LockTime.Round(settings.RoundPrecisionInMinutes) == unlockTime.Value.Round(settings.RoundPrecisionInMinutes)))
          {
            IoC.TechLogService.LogInformation(GetType(), "Unlock, The logoff time of the old entry and the beginning of the new entry would be the same. So no need to end logging now.");
            activeTimeEntry.LockTime = DateTime.MinValue;
            activeTimeEntry = CachedTimeEntryLoggingService.SaveActiveTimeEntry(connection, activeTimeEntry);

            resultEntry = activeTimeEntry;
          }
          else
          {
            // Setting LogoffTime to the lock time makes EvalLogoffTime, and so EndLogging, close
            // the entry when the lock began rather than at unlock. The save is needed because
            // EndLogging reloads the entry from storage.
            activeTimeEntry.LogoffTime = activeTimeEntry.LockTime;

            CachedTimeEntryLoggingService.SaveActiveTimeEntry(connection, activeTimeEntry);

            try
            {
              TimeSpan? committedWorkTime;

              CachedTimeEntryLoggingService.EndLogging(connection, userId, out committedWorkTime);
            }
            catch (RecordingTooLongException ex)
            {
              IoC.TechLogService.LogException(GetType(), ex);
              CachedTimeEntryLoggingService.CancelLogging(connection, userId);
            }

            // A new recording starts unless the gap was overnight and AutomaticStartEndLogging is
            // off. It keeps the old project, task and customer but starts with no description.
            if ((overnight == true) &&
                (settings.AutomaticStartEndLogging == false))
            {
              IoC.TechLogService.LogInformation(GetType(), "Unlock, It's a forced overnight sign off and no instant logging is in place. So don't start a new time recording.");
            }
            else
            {
              IoC.TechLogService.LogInformation(GetType(), "Unlock, After all, start a new time recording.");

              CachedTimeEntryLoggingService.StartWorkTimeLogging(connection, userId, activeTimeEntry.ProjectId, activeTimeEntry.TaskId, activeTimeEntry.CustomerId, null);
              resultEntry = CachedTimeEntryLoggingService.LoadActiveTimeEntry(connection, userId);
            }
          }
        }
      }
      else
      {
        // Within tolerance, the gap stays part of the working time, because only the lock marker
        // is removed.
        IoC.TechLogService.LogInformation(GetType(), "Unlock, The lock off time span is within the accepted tollerance.");
        activeTimeEntry.LockTime = DateTime.MinValue;
        activeTimeEntry = CachedTimeEntryLoggingService.SaveActiveTimeEntry(connection, activeTimeEntry);

        resultEntry = activeTimeEntry;
      }

      IoC.TechLogService.LogMethodResult(GetType(), "UnlockSession", resultEntry);
      return resultEntry;
    }

    /// <summary>
    /// Delegates filtering entirely to the storage bound in InitBinding.
    /// </summary>
    public List<IActiveTimeEntry> SearchActiveTimeEntries(ITellaLinConnection connection, IActiveTimeEntryFilter filter)
    {
      LogService.LogMethodInvocation(GetType(), "SearchTimeEntries", filter);

      return TimeEntryLoggingStorage.SearchActiveTimeEntries(connection, filter);
    }
    #endregion

    /// <summary>
    /// Turns an active entry into a permanent time entry with the same Id. Any existing time entry
    /// with that Id is deleted first, so a repeated commit replaces rather than duplicates.
    /// committedWorkTime is only set when the save reports Success.
    /// </summary>
    private void CommitActiveTimeEntry(ITellaLinConnection connection, IActiveTimeEntry timeEntry, INorneRexSettings settings, out TimeSpan? committedWorkTime)
    {
      committedWorkTime = null;
      TimeEntryService.DeleteTimeEntry(connection, timeEntry.Id);

      TimeEntry newTimeEntry = new TimeEntry(timeEntry) { Id = timeEntry.Id };
      newTimeEntry.LogonTime = RoundTime(newTimeEntry.LogonTime, settings);
      // The logoff time follows EvalLogoffTime's precedence: explicit logoff, then lock time, then
      // current time, all rounded with the user's precision.
      newTimeEntry.LogoffTime = EvalLogoffTime(connection, timeEntry, settings);

      newTimeEntry.BreakTime100 = TimeHelper.TotalHoursRounded(RoundTime(TimeHelper.ToTimeSpan(newTimeEntry.BreakTime100), settings));
      TimeEntryHelper.RecalcDuration(newTimeEntry);

      // Break time is capped at the duration. For example 1.5 break hours on a 1.0-hour entry
      // become 1.0, giving zero work time. A negative duration is left alone.
      if ((newTimeEntry.BreakTime100 > newTimeEntry.Duration100) && (newTimeEntry.Duration100 >= 0d))
        newTimeEntry.BreakTime100 = newTimeEntry.Duration100;

      TellaLinPrincipal principal = Thread.CurrentPrincipal as TellaLinPrincipal;
      if (principal != null)
        newTimeEntry.LogoffOrigin = principal.Origin;

      // Entries under 30 seconds after rounding are dropped: the active entry is deleted and no
      // time entry is saved.
      if (newTimeEntry.DurationTimeSpan < MinimumTimeEntrySize)
      {
        LogService.LogWarning(GetType(), "Entry to small", newTimeEntry.DurationTimeSpan);
        CachedTimeEntryLoggingService.DeleteActiveTimeEntry(connection, timeEntry);
        return;
      }

      if (newTimeEntry.LogonTime == newTimeEntry.LogoffTime)
      {
        LogService.LogWarning(GetType(), "Logon Time and Logoff Time are the same", newTimeEntry.LogonTime);
        CachedTimeEntryLoggingService.DeleteActiveTimeEntry(connection, timeEntry);
        return;
      }

      try
      {
        // Any exception from these project checks or from validation leaves the active entry in
        // place, except the two caught below.
        ProjectService.CheckProjectRange(connection, newTimeEntry.ProjectId, newTimeEntry.LogonDate, newTimeEntry.LogoffDate);

        ProjectService.CheckProjectDescription(connection, newTimeEntry.ProjectId, newTimeEntry.Description);

        ProjectService.CheckProjectMandatoryTask(connection, newTimeEntry.ProjectId, newTimeEntry.TaskId);

        ProjectService.CheckProjectMaxWorkingTime(connection, newTimeEntry.ProjectId, newTimeEntry.UserId, new List<Guid>(1) { newTimeEntry.Id }, TimeEntryHelper.RecalcExactWorktimes(newTimeEntry));
        TimeEntryService.ValidateTimeEntry(connection, newTimeEntry, false, false);

        TimeEntrySaveResult saveResult;
        List<ITimeEntry> savedOrSplitTimeEntries;
        savedOrSplitTimeEntries = TimeEntryService.SaveTimeEntry(connection, newTimeEntry, out saveResult);
        if (saveResult == TimeEntrySaveResult.Success)
        {
          this.CustomFieldService.CopyCustomFields(connection, SourceData.TimeEntryLogging, timeEntry.Id, SourceData.TimeEntry, newTimeEntry.Id);
          this.DocumentService.CopyDocuments(connection, SourceData.TimeEntryLogging, timeEntry.Id, SourceData.TimeEntry, newTimeEntry.Id);
          // A save may split the entry, for example across days, so the committed work time is
          // summed over all returned entries.
          committedWorkTime = savedOrSplitTimeEntries.Aggregate(TimeSpan.Zero, (ts, te) => ts.Add(te.WorkTime));
        }

        // With an EnteredBackDate result, the active entry is kept rather than deleted.
        if (saveResult != TimeEntrySaveResult.EnteredBackDate)
        {
          CachedTimeEntryLoggingService.DeleteActiveTimeEntry(connection, timeEntry);
        }
      }
      catch (SingleTimeEntryTooLongException)
      {
        CachedTimeEntryLoggingService.DeleteActiveTimeEntry(connection, timeEntry);
        throw new RecordingTooLongException();
      }
      catch (PrilaVia.Data.Exceptions.SqlCoreException)
      {
        CachedTimeEntryLoggingService.DeleteActiveTimeEntry(connection, timeEntry);
        throw;
      }
    }

    /// <summary>
    /// The stored row is reloaded by matching either the given Id or the given user, so it can
    /// remove the user's entry even when the passed object has a different Id. Documents and custom
    /// fields are deleted and flushed before the entry row itself.
    /// </summary>
    public void DeleteActiveTimeEntry(ITellaLinConnection connection, IActiveTimeEntry timeEntry)
    {
      if (timeEntry == null)
        return;

      using (ObjectMapper mapper = CreateMapper(connection))
      {
        ICondition condition = new ConditionList(new OrCondition(typeof(ActiveTimeEntry), "Id", timeEntry.Id),
                                                 new OrCondition(typeof(ActiveTimeEntry), "UserId", timeEntry.UserId));

        timeEntry = mapper.FlatLoad(typeof(ActiveTimeEntry), condition) as IActiveTimeEntry;
        if (timeEntry == null)
          return;

        Guid deletedId = timeEntry.Id;

        using (Transaction transaction = new Transaction(mapper))
        {
          this.DocumentService.DeleteDocuments(connection, SourceData.TimeEntryLogging, new[] { deletedId });
          this.CustomFieldService.DeleteCustomFields(connection, SourceData.TimeEntryLogging, new[] { deletedId });
          transaction.Flush();

          mapper.Delete(typeof(ActiveTimeEntry), deletedId);
          transaction.Commit();
        }
      }
    }

    /// <summary>
    /// Returns a delegate giving a user's estimated work time for a date from the work-day model,
    /// or 0 when no model is found. It is virtual, so subclasses can replace the source.
    /// </summary>
    protected virtual Func<Guid, DateTime, double> GetTargetTimeForUser(ITellaLinConnection connection)
    {
      return (user, date) =>
      {
        IEstimatedWorkTimeInfo workTimeInfo = WorkModelService.GetWorkDayModel(connection, user, date);
        double targetTime = workTimeInfo?.EstimatedWorkTime ?? 0d;

        return targetTime;
      };
    }

    /// <summary>
    /// Example: an entry with no LogoffTime but locked at 17:03 ends at 17:03 rounded; one with
    /// neither ends at the user's current time, rounded.
    /// </summary>
    private DateTime EvalLogoffTime(ITellaLinConnection connection, IActiveTimeEntry timeEntry, INorneRexSettings settings)
    {
      if (timeEntry.LogoffTime == DateTime.MinValue)
      {
        if (timeEntry.LockTime == DateTime.MinValue)
        {
          DateTime currentUserTime = UserService.GetCurrentUserTime(connection, timeEntry.UserId);
          return RoundTime(currentUserTime, settings);
        }

        return RoundTime(timeEntry.LockTime, settings);
      }

      return RoundTime(timeEntry.LogoffTime, settings);
    }

    /// <summary>
    /// Builds an unsaved active entry starting at the user's rounded current time; callers must
    /// save it themselves. The type is ProjectTimeSlow unless a task id is given and that task
    /// loads, in which case the task's Usage is used.
    /// </summary>
    private ActiveTimeEntry CreateActiveTimeEntry(ITellaLinConnection connection, Guid userId, Guid projectId, Guid taskId, Guid customerId, string description, INorneRexSettings settings)
    {
      TimeEntryType timeEntryType = TimeEntryType.ProjectTimeSlow;
      if (taskId != Guid.Empty)
      {
        ITask task = ProjectService.LoadTask(connection, taskId);
        if (task != null)
          timeEntryType = task.Usage;
      }

      ActiveTimeEntry result = new ActiveTimeEntry
      {
        UserId = userId,
        Usage = timeEntryType,
        ProjectId = projectId,
        LogonTime = RoundTime(UserService.GetCurrentUserTime(connection, userId), settings),
        TaskId = taskId,
        CustomerId = customerId,
        Description = description
      };

      TellaLinPrincipal principal = Thread.CurrentPrincipal as TellaLinPrincipal;
      if (principal != null)
        result.LogonOrigin = principal.Origin;

      return result;
    }

    /// <summary>
    /// Rounds a point in time to the user's RoundPrecisionInMinutes through TimeHelper.Round.
    /// </summary>
    private DateTime RoundTime(DateTime time, INorneRexSettings settings)
    {
      int precision = settings.RoundPrecisionInMinutes;

      return TimeHelper.Round(time, precision);
    }

    /// <summary>
    /// The span overload is used for break totals, converted between decimal hours and TimeSpan
    /// around it.
    /// </summary>
    private TimeSpan RoundTime(TimeSpan time, INorneRexSettings settings)
    {
      int precision = settings.RoundPrecisionInMinutes;

      return TimeHelper.Round(time, precision);
    }
  }
}
