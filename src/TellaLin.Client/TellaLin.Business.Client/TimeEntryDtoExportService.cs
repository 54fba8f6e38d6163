/*
 * Converts time entry DTOs to and from rows of strings for a tabular export or import, driven by
 * an ordered sequence of TimeSheetColumn values. ExportToLine walks the columns in order and
 * appends one formatted cell per column. ImportFromLine pairs header columns with cell values by
 * position and fills a new DTO. GetHeaderValue supplies the localized caption for each column, and
 * ConvertToDouble reads the hour values that import needs. InitBinding registers the service as a
 * singleton in the IoC kernel before it can be resolved through ITimeEntryDtoExportService.
 */
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Mapping;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Documents;
using TellaLin.Business.Client.Resources;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.UIDataModel.Grids;
using TellaLin.ClientInterfaces.Core;
using TellaLin.Dao.Core;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.Settings;
using TellaLin.Enums.TimeEntries;
using TellaLin.ClientInterfaces.ExportService;
using TellaLin.Core.Services.TimeEntryService;

namespace TellaLin.Business.Client
{
  public class TimeEntryDtoExportService : BaseExportImportService<TimeSheetColumn, TimeEntryDto>, ITimeEntryDtoExportService, ITellaLinService
  {
    public static void InitBinding()
    {
      // The kernel binding is made only when TryRegister returns true for this type's full name;
      // on false the method returns without binding anything.
      if (!Mapper.TryRegister(typeof(TimeEntryDtoExportService).FullName))
      {
        return;
      }
      // Singleton scope means every resolution of the interface from this kernel gets the same
      // instance.
      IoC.Kernel.Bind<ITimeEntryDtoExportService>().To(typeof(TimeEntryDtoExportService)).InSingletonScope();
    }

    /// <summary>
    /// Produces one cell per column in the order given, so the output lines up with a header built
    /// from the same sequence. A column value with no case adds nothing, and the row is then
    /// shorter than the column list.
    /// </summary>
    public override List<string> ExportToLine(IEnumerable<TimeSheetColumn> timeEntryColumns, TimeEntryDto timeEntry, ViewingSystem viewingSystem)
    {
      if (timeEntryColumns == null)
      {
        throw new ArgumentNullException(nameof(timeEntryColumns));
      }
      if (timeEntry == null)
      {
        throw new ArgumentNullException(nameof(timeEntry));
      }

      var values = new List<string>();

      foreach (var columnEnum in timeEntryColumns)
      {
        switch (columnEnum)
        {
          case TimeSheetColumn.Date:
            // Date and day name are formatted with the current culture, so the same entry can
            // export differently on machines with different regional settings.
            values.Add(timeEntry.LogonTime.Date.ToShortDateString());
            break;

          case TimeSheetColumn.Day:
            values.Add(timeEntry.LogonTime.Date.ToString("ddd"));
            break;

          case TimeSheetColumn.Paid:
            values.Add(timeEntry.HasBeenPaid ? CoreResource.Yes : CoreResource.NoLined);
            break;

          case TimeSheetColumn.IsNotInvoiced:
            values.Add(timeEntry.IsNotInvoiced ? CoreResource.Yes : CoreResource.NoLined);
            break;

          case TimeSheetColumn.Task:
            values.Add(timeEntry.TaskName);
            break;

          case TimeSheetColumn.TaskId:
            values.Add(timeEntry.TaskNameId);
            break;

          case TimeSheetColumn.TaskDescription:
            values.Add(timeEntry.TaskDescription);
            break;

          case TimeSheetColumn.Description:
            values.Add(timeEntry.Description);
            break;

          case TimeSheetColumn.Project:
            values.Add(timeEntry.ProjectName);
            break;

          case TimeSheetColumn.ProjectDescription:
            values.Add(timeEntry.ProjectDescription);
            break;

          // Joins name and description with a comma, e.g. "Alpha" and "Migration" give "Alpha,
          // Migration"; an empty or null description gives just "Alpha".
          case TimeSheetColumn.ProjectDisplayName:
            values.Add(string.IsNullOrEmpty(timeEntry.ProjectDescription) ? timeEntry.ProjectName : timeEntry.ProjectName + ", " + timeEntry.ProjectDescription);
            break;

          case TimeSheetColumn.Start:
            // Start and End show clock times only for usages at or below SoloTime or at or above
            // BreakTime; a usage strictly between the two gets a single space.
            if (timeEntry.Usage <= TimeEntryType.SoloTime || timeEntry.Usage >= TimeEntryType.BreakTime)
            {
              // TimeOfDay is never negative, so this is the midnight case: an entry that is not a
              // time-frame entry and starts exactly at 00:00 is shown as "---".
              if (!TimeEntryDtoHelper.IsTimeFrameEntry(timeEntry) && timeEntry.LogonTime.TimeOfDay <= TimeSpan.Zero)
              {
                values.Add("---");
                break;
              }
              values.Add(timeEntry.LogonTime.ToShortTimeString());
            }
            else
            {
              values.Add(" ");
            }
            break;

          case TimeSheetColumn.End:
            if (timeEntry.Usage <= TimeEntryType.SoloTime || timeEntry.Usage >= TimeEntryType.BreakTime)
            {
              // The emptiness test is delegated to TypeHelper.IsEmpty; when it reports the logoff
              // time as empty, "---" is written instead of a time.
              if (TypeHelper.IsEmpty(timeEntry.LogoffTime))
              {
                values.Add("---");
              }
              else
              {
                values.Add(timeEntry.LogoffTime.ToShortTimeString());
              }
            }
            else
            {
              values.Add(" ");
            }
            break;

          case TimeSheetColumn.Worktime:
            // An entry that also implements IActiveTimeEntry exports its CurrentWorktime100 value
            // rather than the stored WorkTime.
            if (timeEntry is IActiveTimeEntry aActiveTimeEntry)
            {
              values.Add(TimeEntryHelper.ToString(aActiveTimeEntry.CurrentWorktime100, viewingSystem));
            }
            else
            {
              values.Add(TimeEntryHelper.ToString(timeEntry.WorkTime, viewingSystem));
            }
            break;

          case TimeSheetColumn.Break:
            values.Add(TimeEntryHelper.ToString(timeEntry.BreakTime, viewingSystem));
            break;

          case TimeSheetColumn.Leave:
            values.Add(TimeEntryHelper.ToString(timeEntry.Leave, viewingSystem));
            break;

          case TimeSheetColumn.Overtime:
            values.Add(TimeEntryHelper.ToString(timeEntry.TakenOvertime, viewingSystem));
            break;

          case TimeSheetColumn.Sick:
            values.Add(TimeEntryHelper.ToString(timeEntry.Sick, viewingSystem));
            break;

          case TimeSheetColumn.CutTime:
            values.Add(TimeEntryHelper.ToString(timeEntry.CutTime, viewingSystem));
            break;

          case TimeSheetColumn.Journey:
            values.Add(TimeEntryHelper.ToString(timeEntry.DrivingTime, viewingSystem));
            break;

          case TimeSheetColumn.OnCallService:
            values.Add(TimeEntryHelper.ToString(timeEntry.OnCallServiceTime, viewingSystem));
            break;

          case TimeSheetColumn.CustomerName:
            values.Add(timeEntry.CustomerName);
            break;

          case TimeSheetColumn.CustomerRefNr:
            values.Add(timeEntry.CustomerRefNr);
            break;

          case TimeSheetColumn.IsImportant:
            values.Add(timeEntry.IsImportant ? CoreResource.Yes : CoreResource.NoLined);
            break;

          case TimeSheetColumn.IsOnSite:
            values.Add(timeEntry.IsOnSite ? CoreResource.Yes : CoreResource.NoLined);
            break;

          case TimeSheetColumn.Created:
            // DateTime.MinValue counts as "not set" and exports as an empty string; otherwise date
            // and time are formatted with the current UI culture.
            values.Add(timeEntry.Created != DateTime.MinValue ? timeEntry.Created.ToString(Thread.CurrentThread.CurrentUICulture) : string.Empty);
            break;

          case TimeSheetColumn.CreatedBy:
            var createdBy = timeEntry.CreatedBy;
            // Prefers UserName and falls back to LogonName when it is null or empty; a missing
            // user gives an empty cell.
            values.Add(createdBy != null ? (!string.IsNullOrEmpty(createdBy.UserName) ? createdBy.UserName : createdBy.LogonName) : string.Empty);
            break;

          case TimeSheetColumn.LastUpdate:
            // Left blank when the last update is unset or TimeHelper.EqualsCreated treats it as
            // equal to the creation time.
            values.Add(TimeHelper.EqualsCreated(timeEntry.LastUpdate, timeEntry.Created) || timeEntry.LastUpdate == DateTime.MinValue ? string.Empty : timeEntry.LastUpdate.ToString(Thread.CurrentThread.CurrentUICulture));
            break;

          case TimeSheetColumn.LastUpdateBy:
            var lastUpdateBy = timeEntry.LastUpdatedBy;
            // Uses the same test as LastUpdate, so the updater name is blank exactly when the
            // update date is blank, even if LastUpdatedBy is set.
            values.Add(lastUpdateBy != null && !TimeHelper.EqualsCreated(timeEntry.LastUpdate, timeEntry.Created) && timeEntry.LastUpdate != DateTime.MinValue ? (!string.IsNullOrEmpty(lastUpdateBy.UserName) ? lastUpdateBy.UserName : lastUpdateBy.LogonName) : string.Empty);
            break;

          case TimeSheetColumn.LogonOrigin:
            values.Add(timeEntry.LogonOrigin);
            break;

          case TimeSheetColumn.LogonGeoAddress:
            // A missing location adds null rather than an empty string.
            values.Add(timeEntry.LogonLocation?.GeoAddress);
            break;

          case TimeSheetColumn.LogoffOrigin:
            values.Add(timeEntry.LogoffOrigin);
            break;

          case TimeSheetColumn.LogoffGeoAddress:
            values.Add(timeEntry.LogoffLocation?.GeoAddress);
            break;

          default:
            break;
        }
      }

      return values;
    }

    /// <summary>
    /// Builds a DTO from one row. Headers and values are matched by index, and only the first
    /// min(headers, values) pairs are read, so extra headers or extra values are ignored. The Date
    /// column is the only one that throws on bad input; other unparsable cells leave fields at
    /// their defaults.
    /// </summary>
    public override TimeEntryDto ImportFromLine(IEnumerable<TimeSheetColumn> headerColumns, IEnumerable<string> valueColumns)
    {
      if (headerColumns == null)
      {
        throw new ArgumentNullException(nameof(headerColumns));
      }
      if (valueColumns == null)
      {
        throw new ArgumentNullException(nameof(valueColumns));
      }

      var headerArray = headerColumns.ToArray();
      var valuesArray = valueColumns.ToArray();

      var columnsCount = Math.Min(headerArray.Length, valuesArray.Length);

      var timeEntry = new TimeEntryDto { IsVirtual = true };

      var isLogon = false;
      var isLogoff = false;
      var isDate = false;

      for (var columnIndex = 0; columnIndex < columnsCount; columnIndex++)
      {
        var columnEnum = headerArray[columnIndex];

        // Blank or whitespace cells are skipped, so the matching property keeps its default value.
        if (string.IsNullOrWhiteSpace(valuesArray[columnIndex]))
        {
          continue;
        }

        var value = valuesArray[columnIndex];

        DateTime date;
        switch (columnEnum)
        {
          #region Date and Time

          case TimeSheetColumn.Date:
            // The current culture is tried first and the invariant culture second, so a row
            // written on another machine can still be read. A date that neither accepts aborts the
            // whole row with a FormatException.
            if (DateTime.TryParse(value, out date))
            {
              // Here the parsed date is the receiver and the existing LogonTime or LogoffTime the
              // argument; Start and End call MergeDateTime the other way round, with the existing
              // value as receiver.
              timeEntry.LogonTime = date.MergeDateTime(timeEntry.LogonTime);
              timeEntry.LogoffTime = date.MergeDateTime(timeEntry.LogoffTime);
              isDate = true;
            }
            else if (DateTime.TryParse(value, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out date))
            {
              timeEntry.LogonTime = date.MergeDateTime(timeEntry.LogonTime);
              timeEntry.LogoffTime = date.MergeDateTime(timeEntry.LogoffTime);
              isDate = true;
            }
            else
            {
              throw new FormatException("Format Exception: " + value);
            }
            break;
          case TimeSheetColumn.Paid:
            // The cell is upper-cased with invariant rules and looked up in TrueStrings; any text
            // not found there yields false.
            timeEntry.HasBeenPaid = TrueStrings.Contains(value.ToUpperInvariant());
            break;
          case TimeSheetColumn.Description:
            timeEntry.Description = value;
            break;
          case TimeSheetColumn.Project:
            timeEntry.ProjectName = value;
            break;
          case TimeSheetColumn.ProjectDescription:
            timeEntry.ProjectDescription = value;
            break;
          case TimeSheetColumn.Task:
            timeEntry.TaskDescription = value;
            break;
          case TimeSheetColumn.TaskId:
            timeEntry.TaskNameId = value;
            break;
          case TimeSheetColumn.TaskDescription:
            timeEntry.TaskDescription = value;
            break;
          case TimeSheetColumn.Start:
            if (DateTime.TryParse(value, out date))
            {
              timeEntry.LogonTime = timeEntry.LogonTime.MergeDateTime(date);
            }
            else if (DateTime.TryParse(value, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out date))
            {
              timeEntry.LogonTime = timeEntry.LogonTime.MergeDateTime(date);
            }
            else
            {
              // An unreadable start leaves isLogon false, so the row counts as having no start
              // when IsVirtual is decided.
              timeEntry.LogonTime = timeEntry.LogonTime.MergeDateTime(DateTime.MinValue);
              break;
            }
            isLogon = true;
            break;
          case TimeSheetColumn.End:
            if (DateTime.TryParse(value, out date))
            {
              timeEntry.LogoffTime = timeEntry.LogoffTime.MergeDateTime(date);
            }
            else if (DateTime.TryParse(value, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out date))
            {
              timeEntry.LogoffTime = timeEntry.LogoffTime.MergeDateTime(date);
            }
            else
            {
              // An unreadable end replaces LogoffTime outright with MinValue instead of merging,
              // and isLogoff stays false.
              timeEntry.LogoffTime = DateTime.MinValue;
              break;
            }
            // An end time of 00:00 moves LogoffTime one day forward, e.g. a merged logoff at
            // midnight of a date becomes midnight at the start of the following day.
            if (timeEntry.LogoffTime.TimeOfDay == TimeSpan.Zero)
            {
              timeEntry.LogoffTime = timeEntry.LogoffTime.AddDays(1);
            }
            isLogoff = true;
            break;
          #endregion

          case TimeSheetColumn.Break:
            // An unparsable hour value skips the cell and leaves BreakTime unchanged.
            if (!ConvertToDouble(value, out double breakTime))
            {
              continue;
            }

            timeEntry.BreakTime = breakTime;
            break;

          case TimeSheetColumn.Leave:
            if (!ConvertToDouble(value, out double leaveTime))
            {
              continue;
            }

            // Leave, Overtime, Sick, Journey and OnCallService all write the same Duration and
            // Usage, so when a row has several of them the last one in column order wins.
            timeEntry.Duration = leaveTime;
            timeEntry.Usage = TimeEntryType.Leave;
            break;

          case TimeSheetColumn.Overtime:
            if (!ConvertToDouble(value, out double takenOvertime))
            {
              continue;
            }

            timeEntry.Duration = takenOvertime;
            timeEntry.Usage = TimeEntryType.TakenOvertime;
            break;

          case TimeSheetColumn.Sick:
            if (!ConvertToDouble(value, out double sick))
            {
              continue;
            }

            timeEntry.Duration = sick;
            timeEntry.Usage = TimeEntryType.SickTime;
            break;

          case TimeSheetColumn.CutTime:
            if (!ConvertToDouble(value, out double cutTime))
            {
              continue;
            }

            timeEntry.CutTime = cutTime;
            break;

          case TimeSheetColumn.Journey:
            if (!ConvertToDouble(value, out double journeyTime))
            {
              continue;
            }

            timeEntry.Duration = journeyTime;
            timeEntry.Usage = TimeEntryType.DrivingTime;
            break;

          case TimeSheetColumn.OnCallService:
            if (!ConvertToDouble(value, out double onCallServiceTime))
            {
              continue;
            }

            timeEntry.Duration = onCallServiceTime;
            timeEntry.Usage = TimeEntryType.OnCallServiceTime;
            break;

          case TimeSheetColumn.CustomerName:
            timeEntry.CustomerName = value;
            break;

          case TimeSheetColumn.CustomerRefNr:
            timeEntry.CustomerRefNr = value;
            break;

          case TimeSheetColumn.IsImportant:
            timeEntry.IsImportant = TrueStrings.Contains(value.ToUpperInvariant());
            break;

          case TimeSheetColumn.IsOnSite:
            timeEntry.IsOnSite = TrueStrings.Contains(value.ToUpperInvariant());
            break;

          case TimeSheetColumn.IsNotInvoiced:
            timeEntry.IsNotInvoiced = TrueStrings.Contains(value.ToUpperInvariant());
            break;

          case TimeSheetColumn.LogonOrigin:
            timeEntry.LogonOrigin = value;
            break;

          case TimeSheetColumn.LogonGeoAddress:
            timeEntry.LogonLocation = new GeoLocationDto { GeoAddress = value };
            break;

          case TimeSheetColumn.LogoffOrigin:
            timeEntry.LogoffOrigin = value;
            break;

          case TimeSheetColumn.LogoffGeoAddress:
            timeEntry.LogoffLocation = new GeoLocationDto { GeoAddress = value };
            break;
        }
      }

      // A duration-only entry has neither a parsed start nor a parsed end but a positive Duration,
      // e.g. a row with a date and Leave "8".
      var isWorkTime = !isLogon && !isLogoff && timeEntry.Duration > 0;
      // IsVirtual ends up false for a duration-only entry or when date, start and end all parsed;
      // a row with only Date and Start stays virtual. This overwrites the initial value set at
      // creation.
      timeEntry.IsVirtual = !isWorkTime && (!isDate || !isLogon || !isLogoff);

      return timeEntry;
    }

    /// <summary>
    /// Each column that ExportToLine formats has a caption here; any other value throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    protected override string GetHeaderValue(TimeSheetColumn columnEnum)
    {
      switch (columnEnum)
      {
        case TimeSheetColumn.Date:
          return TimeSheetResource.Date;
        case TimeSheetColumn.Day:
          return TimeSheetResource.Day;
        case TimeSheetColumn.Paid:
          return TimeSheetResource.Paid;
        case TimeSheetColumn.Description:
          return TimeSheetResource.Description;
        case TimeSheetColumn.ProjectDisplayName:
          return TimeSheetResource.ProjectDisplayName;
        case TimeSheetColumn.Project:
          return TimeSheetResource.Project;
        case TimeSheetColumn.ProjectDescription:
          return TimeSheetResource.ProjectDescription;
        case TimeSheetColumn.Task:
          return TimeSheetResource.Task;
        case TimeSheetColumn.TaskId:
          return TimeSheetResource.TaskId;
        case TimeSheetColumn.TaskDescription:
          return TimeSheetResource.TaskDescription;
        case TimeSheetColumn.Start:
          return TimeSheetResource.Start;
        case TimeSheetColumn.LogonOrigin:
          return TimeSheetResource.LogonOrigin;
        case TimeSheetColumn.LogonGeoAddress:
          return TimeSheetResource.LogonGeoAddress;
        case TimeSheetColumn.End:
          return TimeSheetResource.End;
        case TimeSheetColumn.LogoffOrigin:
          return TimeSheetResource.LogoffOrigin;
        case TimeSheetColumn.LogoffGeoAddress:
          return TimeSheetResource.LogoffGeoAddress;
        case TimeSheetColumn.Worktime:
          return TimeSheetResource.Worktime;
        case TimeSheetColumn.CutTime:
          return TimeSheetResource.CutTime;
        case TimeSheetColumn.Break:
          return TimeSheetResource.Break;
        case TimeSheetColumn.Leave:
          return TimeSheetResource.Leave;
        case TimeSheetColumn.Overtime:
          return TimeSheetResource.Overtime;
        case TimeSheetColumn.Sick:
          return TimeSheetResource.Sick;
        case TimeSheetColumn.Journey:
          return TimeSheetResource.Journey;
        case TimeSheetColumn.OnCallService:
          return TimeSheetResource.OnCallService;
        case TimeSheetColumn.CustomerName:
          return TimeSheetResource.CustomerName;
        case TimeSheetColumn.CustomerRefNr:
          return TimeSheetResource.CustomerRefNr;
        case TimeSheetColumn.IsImportant:
          return TimeSheetResource.IsImportant;
        case TimeSheetColumn.IsOnSite:
          return TimeSheetResource.IsOnSite;
        case TimeSheetColumn.IsNotInvoiced:
          return TimeSheetResource.IsNotInvoiced;
        case TimeSheetColumn.Created:
          return TimeSheetResource.Created;
        case TimeSheetColumn.CreatedBy:
          return TimeSheetResource.CreatedBy;
        case TimeSheetColumn.LastUpdate:
          return TimeSheetResource.LastUpdate;
        case TimeSheetColumn.LastUpdateBy:
          return TimeSheetResource.LastUpdateBy;
        default:
          throw new ArgumentOutOfRangeException(nameof(columnEnum), columnEnum, null);
      }
    }
    internal enum TimeSheetResources
    {
      Paid,
      NotPaid,
      Yes,
      No
    }

    /// <summary>
    /// Reads an hour count, tolerating leading or trailing 'h' characters, e.g. "7.5h" as 7.5 under
    /// a culture whose decimal separator is a point. The plain number is tried before TimeSpan
    /// because TimeSpan.TryParse reads "8" as eight days, whereas here it means eight hours. The
    /// cell must not be null; ImportFromLine only passes non-blank values.
    /// </summary>
    public bool ConvertToDouble(string cell, out double result)
    {
      if (double.TryParse(cell.Trim('h'), out double hours))
      {
        result = hours;
        return true;
      }

      if (TimeSpan.TryParse(cell.Trim('h'), out TimeSpan timeSpan))
      {
        // A value such as "7:30" parses as 7 hours 30 minutes and goes through the Round(1)
        // extension before its TotalHours are taken.
        result = timeSpan.Round(1).TotalHours;
        return true;
      }

      // On failure result is 0 and false is returned, so callers must check the return value
      // rather than the number.
      result = 0;
      return false;
    }
  }
}
