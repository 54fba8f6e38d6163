/*
 * Converts time entries to and from rows of string cells, with one cell per TimeSheetColumn, for
 * the shared export and import base class. ExportToLine walks the requested columns in order and
 * formats each value from the entry, choosing placeholders for active entries and for some Usage
 * values. ImportFromLine pairs header columns with cell texts, fills a TimeEntryStub, and marks
 * the stub virtual when it lacks the date and times or a positive duration. ImportData then drops
 * those virtual stubs. GetHeaderValue supplies the localized header text for each column, and
 * ConvertToDouble turns duration cells into hours for the import side.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;

using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Business.Client.Registry;
using TellaLin.Business.Client.Timesheet;
using TellaLin.ClientInterfaces.ExportService;
using TellaLin.Dao.Core;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.Settings;
using TellaLin.Enums.TimeEntries;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.UIDataModel.Grids;
using TellaLin.UIDataModel.Settings;

namespace TellaLin.Business.Client
{
    #region class TimeEntriesExportService

    /// <summary>
    /// Export cells use the current culture, while import also accepts invariant-culture dates and
    /// drops rows that remain incomplete.
    /// </summary>
    public class TimeEntryExportService
        : BaseExportImportService<TimeSheetColumn, ITimeEntry>, ITimeEntryExportService
    {
        /// <summary>
        /// Define for standard timesheet export columns.
        /// </summary>
        #region enum TimeSheetResources

        internal enum TimeSheetResources
        {
            Paid,
            NotPaid,
            Yes,
            No,
        }

        #endregion // enum TimeSheetResources

        #region InitBinding()

        /// <summary>
        /// Each call that gets past TryRegister binds the interface to this class in singleton
        /// scope, so every resolution of ITimeEntryExportService shares one instance; the methods
        /// shown keep their working data in local variables rather than in fields.
        /// </summary>
        public static void InitBinding()
        {
            // TryRegister makes repeated calls return early, so the singleton binding is created
            // only once.
            if (false == PrilaVia.Utils.Mapping.Mapper.TryRegister(typeof(TimeEntryExportService).FullName)) { return; }
            IoC.Kernel.Bind<ITimeEntryExportService>()
                .To(typeof(TimeEntryExportService))
                .InSingletonScope();
        }

        #endregion // InitBinding()

        #region ExportToLine()

        ///<inheritdoc />
        public override List<string> ExportToLine(IEnumerable<TimeSheetColumn> timeEntryColumns, ITimeEntry timeEntry,
            ViewingSystem viewingSystem)
        {
            // Both arguments are checked before any cell is built, so a null argument never yields
            // a partial line.
            if (timeEntryColumns == null) { throw new ArgumentNullException(nameof(timeEntryColumns)); }
            if (timeEntry == null) { throw new ArgumentNullException(nameof(timeEntry)); }

            // The list is returned as built, so an empty column sequence gives an empty list
            // rather than null.
            List<string> exportLine = new List<string>();
            // The decorator's own flag takes precedence, and only a non-decorated entry is
            // classified by its type.
            bool isActiveTimeEntry = (timeEntry as TimeEntryDecorator)?.IsActiveTimeEntry
                                     ?? timeEntry is IActiveTimeEntry;

            // One cell is added per listed column in the given order. A column without a case adds
            // nothing, which shifts every later cell left.
            foreach (TimeSheetColumn column in timeEntryColumns)
            {
                // Cells that come straight from string properties are added unchanged, so a null
                // property value becomes a null cell in the line.
                switch (column)
                {
                    case TimeSheetColumn.Date:
                        // Only the date part of LogonTime goes into this cell; the time of day is
                        // carried by the Start column.
                        exportLine.Add(timeEntry.LogonTime.Date.ToShortDateString());
                        break;

                    // Day has a case here but none in ImportFromLine, so the weekday name is for
                    // export only and is ignored on import.
                    case TimeSheetColumn.Day:
                        // "ddd" gives the current culture's abbreviated weekday name.
                        exportLine.Add(timeEntry.LogonTime.Date.ToString("ddd"));
                        break;

                    // Whether an exported Yes reads back as true on import depends on TrueStrings
                    // holding its upper-cased form, because ImportFromLine tests only that set.
                    case TimeSheetColumn.Paid:
                        exportLine.Add(timeEntry.IsPaid
                            ? Resources.CoreResource.Yes
                            : Resources.CoreResource.NoLined);
                        break;

                    // Uses the same Yes and NoLined texts as Paid, and ImportFromLine reads it
                    // back through the same TrueStrings lookup.
                    case TimeSheetColumn.IsNotInvoiced:
                        exportLine.Add(timeEntry.IsNotInvoiced
                            ? Resources.CoreResource.Yes
                            : Resources.CoreResource.NoLined);
                        break;

                    case TimeSheetColumn.Task:
                        exportLine.Add(timeEntry.TaskName);
                        break;

                    // TaskNameId is written here, and the TaskId case in ImportFromLine sets
                    // TaskNameId again, so this value round-trips.
                    case TimeSheetColumn.TaskId:
                        exportLine.Add(timeEntry.TaskNameId);
                        break;

                    case TimeSheetColumn.TaskDescription:
                        exportLine.Add(timeEntry.TaskDescription);
                        break;

                    case TimeSheetColumn.Description:
                        exportLine.Add(timeEntry.Description);
                        break;

                    case TimeSheetColumn.Project:
                        exportLine.Add(timeEntry.ProjectName);
                        break;

                    case TimeSheetColumn.ProjectDescription:
                        exportLine.Add(timeEntry.ProjectDescription);
                        break;

                    // ProjectDisplayName has no import case, so this cell is ignored when the file
                    // is read back.
                    case TimeSheetColumn.ProjectDisplayName:
                        exportLine.Add(timeEntry.ProjectDisplayName);
                        break;

                    #region Start

                    case TimeSheetColumn.Start:
                        // Usage values 6 through 9 export a single space instead of a time.
                        if ((int)timeEntry.Usage <= 5 || (int)timeEntry.Usage >= 10)
                        {
                            // A start time is written only for time-frame or active entries; other
                            // entries show "---".
                            if (TimeEntryHelper.IsTimeFrameEntry(timeEntry) || isActiveTimeEntry)
                            {
                                // ToShortTimeString uses the current culture, which matches the
                                // first parse that ImportFromLine's Start case tries.
                                exportLine.Add(timeEntry.LogonTime.ToShortTimeString());
                            }
                            else exportLine.Add("---");
                        }
                        else exportLine.Add(" ");
                        break;

                    #endregion // Start

                    #region End

                    // Unlike Start, End ignores the time-frame and active checks, so only the
                    // Usage range and an empty LogoffTime decide between a time and "---".
                    case TimeSheetColumn.End:
                        if ((int)timeEntry.Usage <= 5 || (int)timeEntry.Usage >= 10)
                        {
                            // An empty logoff time, as TypeHelper judges it, exports as "---".
                            exportLine.Add(!TypeHelper.IsEmpty(timeEntry.LogoffTime)
                                ? timeEntry.LogoffTime.ToShortTimeString()
                                : "---");
                        }
                        else exportLine.Add(" ");
                        break;

                    #endregion // End

                    #region Worktime

                    case TimeSheetColumn.Worktime:
                        // Active entries export their running worktime instead of the stored
                        // WorkTime100.
                        if (timeEntry is IActiveTimeEntry active)
                        {
                            // This case tests the entry's type directly and ignores
                            // isActiveTimeEntry, so a TimeEntryDecorator takes this branch only if
                            // its own type implements IActiveTimeEntry.
                            exportLine.Add(TimeEntryHelper.ToString(active.CurrentWorktime100, viewingSystem));
                        }
                        else
                        {
                            // The text format depends on viewingSystem. On import, Worktime is
                            // read back by ConvertToDouble as either a plain number or a time
                            // span.
                            exportLine.Add(TimeEntryHelper.ToString(timeEntry.WorkTime100, viewingSystem));
                        }
                        break;

                    #endregion // Worktime

                    #region Break

                    case TimeSheetColumn.Break:
                        // Every duration column goes through TimeEntryHelper.ToString with the
                        // same viewingSystem, so one setting controls the format of all of them in
                        // a line. On import, Break fills BreakTime100 and leaves Usage alone.
                        exportLine.Add(TimeEntryHelper.ToString(timeEntry.BreakTime100, viewingSystem));
                        break;

                    #endregion // Break

                    #region Leave

                    case TimeSheetColumn.Leave:
                        // Leave100 is exported here, but on import a Leave cell fills Duration100
                        // and sets Usage to Holiday.
                        exportLine.Add(TimeEntryHelper.ToString(timeEntry.Leave100, viewingSystem));
                        break;

                    #endregion // Leave

                    #region Overtime

                    case TimeSheetColumn.Overtime:
                        // TakenOvertime100 is exported here, while an imported Overtime cell fills
                        // Duration100 and sets Usage to Overtime.
                        exportLine.Add(TimeEntryHelper.ToString(timeEntry.TakenOvertime100, viewingSystem));
                        break;

                    #endregion // Overtime

                    #region Sick

                    case TimeSheetColumn.Sick:
                        // An imported Sick cell fills Duration100 and sets Usage to Sick, not a
                        // separate sick field.
                        exportLine.Add(
                            TimeEntryHelper.ToString(timeEntry.Sick100, viewingSystem));
                        break;

                    #endregion // Sick

                    #region CutTime

                    case TimeSheetColumn.CutTime:
                        // CutTime is one of the two duration columns, with Break, that import into
                        // their own field and leave Usage unchanged.
                        exportLine.Add(
                            TimeEntryHelper.ToString(timeEntry.CutTime100, viewingSystem));
                        break;

                    #endregion // CutTime

                    #region DrivingTime

                    case TimeSheetColumn.Journey:
                        // The Journey column carries DrivingTime100. On import it fills
                        // Duration100 and sets Usage to Travel.
                        exportLine.Add(
                            TimeEntryHelper.ToString(timeEntry.DrivingTime100, viewingSystem));
                        break;

                    #endregion // DrivingTime

                    #region OnCallService

                    case TimeSheetColumn.OnCallService:
                        // An imported OnCallService cell fills Duration100 and sets Usage to
                        // OnCallService.
                        exportLine.Add(
                            TimeEntryHelper.ToString(timeEntry.OnCallService100, viewingSystem));
                        break;

                    #endregion // OnCallService

                    case TimeSheetColumn.CustomerName:
                        // Customer name and reference are plain strings that ImportFromLine copies
                        // back unchanged.
                        exportLine.Add(timeEntry.CustomerName);
                        break;

                    case TimeSheetColumn.CustomerRefNr:
                        exportLine.Add(timeEntry.CustomerRefNr);
                        break;

                    case TimeSheetColumn.IsImportant:
                        // Same Yes and NoLined texts as Paid, read back on import through
                        // TrueStrings.
                        exportLine.Add(timeEntry.IsImportant
                            ? Resources.CoreResource.Yes
                            : Resources.CoreResource.NoLined);
                        break;

                    case TimeSheetColumn.IsOnSite:
                        exportLine.Add(timeEntry.IsOnSite
                            ? Resources.CoreResource.Yes
                            : Resources.CoreResource.NoLined);
                        break;

                    #region Create

                    case TimeSheetColumn.Created:
                        // Audit columns on an active entry are a single space, and a MinValue
                        // timestamp on other entries is an empty string.
                        if (false == isActiveTimeEntry)
                        {
                            // ToString with CurrentUICulture follows the UI culture, while Date
                            // and Start use the current culture through ToShortDateString and
                            // ToShortTimeString, so the two can differ when those cultures differ.
                            // None of the four audit columns has an import case.
                            exportLine.Add(timeEntry.Created > DateTime.MinValue
                                ? timeEntry.Created.ToString(Thread.CurrentThread.CurrentUICulture)
                                : string.Empty
                            );
                        }
                        else
                        {
                            exportLine.Add(" ");
                        }
                        break;

                    #endregion // Created

                    #region CreatedBy

                    case TimeSheetColumn.CreatedBy:
                        if (false == isActiveTimeEntry)
                        {
                            // CreatedBy does not check Created, unlike LastUpdateBy, so a creating
                            // user is written even when the Created cell is empty.
                            ICoreUser user = timeEntry.CreatedByUser;
                            // UserName is used when it is non-empty, otherwise LogonName, and a
                            // missing user gives an empty string.
                            exportLine.Add(user != null
                                ? !string.IsNullOrEmpty(user.UserName) ? user.UserName : user.LogonName
                                : string.Empty
                            );
                        }
                        else
                        {
                            // The single space matches the placeholder used by the other audit
                            // columns for active entries.
                            exportLine.Add(" ");
                        }
                        break;

                    #endregion // CreatedBy

                    #region LastUpdate

                    case TimeSheetColumn.LastUpdate:
                        if (false == isActiveTimeEntry)
                        {
                            // A MinValue LastUpdate becomes an empty string, and LastUpdateBy
                            // follows the same test so both cells stay empty together.
                            exportLine.Add(timeEntry.LastUpdate > DateTime.MinValue
                                ? timeEntry.LastUpdate.ToString(Thread.CurrentThread.CurrentUICulture)
                                : string.Empty
                            );
                        }
                        else
                        {
                            exportLine.Add(" ");
                        }
                        break;

                    #endregion // LastUpdate

                    #region LastUpdateBy

                    case TimeSheetColumn.LastUpdateBy:
                        if (false == isActiveTimeEntry)
                        {
                            ICoreUser user = timeEntry.LastUpdateByUser;
                            // The updating user is written only when LastUpdate is set, matching
                            // the LastUpdate column, which stays empty at MinValue.
                            exportLine.Add(user != null && timeEntry.LastUpdate > DateTime.MinValue
                                ? !string.IsNullOrEmpty(user.UserName) ? user.UserName : user.LogonName
                                : string.Empty
                            );
                        }
                        else
                        {
                            exportLine.Add(" ");
                        }
                        break;

                    #endregion // LastUpdateBy

                    case TimeSheetColumn.LogonOrigin:
                        // Origin and geo-address cells are copied as strings, and ImportFromLine
                        // sets the same four properties back from them.
                        exportLine.Add(timeEntry.LogonOrigin);
                        break;

                    case TimeSheetColumn.LogonGeoAddress:
                        exportLine.Add(timeEntry.LogonGeoAddress);
                        break;

                    case TimeSheetColumn.LogoffOrigin:
                        exportLine.Add(timeEntry.LogoffOrigin);
                        break;

                    case TimeSheetColumn.LogoffGeoAddress:
                        exportLine.Add(timeEntry.LogoffGeoAddress);
                        break;
                }
            }

            // The number of cells equals the number of listed columns that have a case, and their
            // order follows the input.
            return exportLine;
        }

        #endregion // ExportToLine()

        #region ImportFromLine()

        ///<inheritdoc />
        public override ITimeEntry ImportFromLine(IEnumerable<TimeSheetColumn> headerColumns, IEnumerable<string> valueColumns)
        {
            // Both sequences are checked before being materialized, and each is enumerated exactly
            // once by ToArray.
            if (headerColumns == null) { throw new ArgumentNullException(nameof(headerColumns)); }
            if (valueColumns == null) { throw new ArgumentNullException(nameof(valueColumns)); }
            // Only the first Math.Min(headers, values) positions are read, so surplus header or
            // value cells are ignored; e.g. 5 headers and 3 values import just the first 3
            // columns.
            TimeSheetColumn[] headers = headerColumns.ToArray();
            string[] values = valueColumns.ToArray();
            int minCount = Math.Min(headers.Length, values.Length);
            // The stub starts virtual with both times at MinValue, and the flag is recomputed
            // after all cells are read.
            TimeEntryStub importedTimeEntry = new TimeEntryStub
            {
                IsVirtual = true,
                LogonTime = DateTime.MinValue,
                LogoffTime = DateTime.MinValue,
            };
            // These three flags record only parse successes, not the mere presence of a column,
            // and they alone feed the virtual decision at the end.
            bool hasLogonSpecificColumns = false;
            bool hasLogoffSpecificColumns = false;
            bool hasDateColumn = false;

            // Cells are handled in header order, so the later merges of Start and End onto
            // LogonTime see whatever earlier cells have already set.
            for (int index = 0; index < minCount; index++)
            {
                // Blank or whitespace cells leave the stub's defaults untouched, including the
                // MinValue logon and logoff times.
                if (string.IsNullOrWhiteSpace(values[index])) { continue; }
                string cell = values[index];
                // Headers that have no case here, such as Day, ProjectDisplayName and the Created
                // and LastUpdate audit columns, are skipped without error.
                switch (headers[index])
                {
                    #region Date

                    case TimeSheetColumn.Date:
                        // Current-culture parsing runs first, so dates written by the
                        // ToShortDateString export round-trip in the same culture. Invariant
                        // parsing is the fallback.
                        if (DateTime.TryParse(cell, out var importedLogonDate))
                        {
                            // Only a successful parse sets hasDateColumn. A failed parse leaves
                            // the loop by the FormatException below, so no flag is changed.
                            importedTimeEntry.SetLogonDate(importedLogonDate);
                            hasDateColumn = true;
                        }
                        else if (DateTime.TryParse(cell,
                            CultureInfo.InvariantCulture.DateTimeFormat,
                            DateTimeStyles.None,
                            out importedLogonDate))
                        {
                            importedTimeEntry.SetLogonDate(importedLogonDate);
                            hasDateColumn = true;
                        }
                        else
                        {
                            // Unlike Start and End, an unparsable date throws, so the whole line
                            // fails instead of being skipped.
                            throw new FormatException($"Format Exception: {cell}");
                        }
                        break;

                    #endregion // Date

                    #region Paid

                    // Any cell text outside TrueStrings, including a localized No, imports as
                    // false, and there is no failure case for these flag columns.
                    case TimeSheetColumn.Paid:
                        // The cell is upper-cased invariantly before the TrueStrings lookup. Any
                        // value not found there imports as false.
                        importedTimeEntry.IsPaid = TrueStrings.Contains(cell.ToUpperInvariant());
                        break;

                    #endregion // Paid

                    #region Description

                    case TimeSheetColumn.Description:
                        // Text columns take the cell verbatim, since blank cells were already
                        // skipped above.
                        importedTimeEntry.Description = cell;
                        break;

                    #endregion // Description

                    #region Project

                    case TimeSheetColumn.Project:
                        importedTimeEntry.ProjectName = cell;
                        break;

                    #endregion // Project

                    #region ProjectDescription

                    case TimeSheetColumn.ProjectDescription:
                        importedTimeEntry.ProjectDescription = cell;
                        break;

                    #endregion // ProjectDescription

                    #region Task

                    case TimeSheetColumn.Task:
                        importedTimeEntry.TaskDescription = cell;
                        break;

                    #endregion // Task

                    #region TaskId

                    case TimeSheetColumn.TaskId:
                        // TaskId sets TaskNameId and overwrites any earlier value if the header
                        // repeats the column.
                        importedTimeEntry.TaskNameId = cell;
                        break;

                    #endregion // TaskId

                    #region TaskDescription

                    case TimeSheetColumn.TaskDescription:
                        importedTimeEntry.TaskDescription = cell;
                        break;

                    #endregion // TaskDescription

                    #region Start

                    case TimeSheetColumn.Start:
                        // Start merges the parsed value with the current LogonTime, so the result
                        // depends on whether a Date cell came earlier in header order. If none
                        // did, LogonTime is still MinValue when the merge runs.
                        if (DateTime.TryParse(cell, out var importedLogonTime))
                        {
                            importedTimeEntry.LogonTime =
                                TimeHelper.MergeDateTime(importedTimeEntry.LogonTime,
                                    importedLogonTime);
                        }
                        else if (DateTime.TryParse(cell,
                            CultureInfo.InvariantCulture.DateTimeFormat,
                            DateTimeStyles.None,
                            out importedLogonTime))
                        {
                            importedTimeEntry.LogonTime =
                                TimeHelper.MergeDateTime(importedTimeEntry.LogonTime,
                                    importedLogonTime);
                        }
                        else
                        {
                            // An unparsable start is skipped without failing the row, but
                            // hasLogonSpecificColumns stays false.
                            continue;
                        }
                        // The flag is set only after one of the two parses succeeds, because a
                        // failed parse leaves through continue before reaching this line.
                        hasLogonSpecificColumns = true;
                        break;

                    #endregion // Start

                    #region End

                    case TimeSheetColumn.End:
                        // Both parses mirror Start: the current culture first, then the invariant
                        // culture.
                        if (DateTime.TryParse(cell, out var importedLogoffTime))
                        {
                            // End is merged onto the current LogonTime, not LogoffTime, so the
                            // logoff date comes from whatever Date or Start cells were processed
                            // before this column.
                            importedTimeEntry.LogoffTime =
                                TimeHelper.MergeDateTime(importedTimeEntry.LogonTime,
                                    importedLogoffTime);
                        }
                        else if (DateTime.TryParse(cell,
                            CultureInfo.InvariantCulture.DateTimeFormat,
                            DateTimeStyles.None,
                            out importedLogoffTime))
                        {
                            importedTimeEntry.LogoffTime =
                                TimeHelper.MergeDateTime(importedTimeEntry.LogonTime,
                                    importedLogoffTime);
                        }
                        else
                        {
                            // An unparsable end resets LogoffTime and leaves
                            // hasLogoffSpecificColumns false, which keeps the row virtual unless
                            // it qualifies by duration alone.
                            importedTimeEntry.LogoffTime = DateTime.MinValue;
                            // Unlike the Start failure, this path also clears any LogoffTime set
                            // by an earlier End cell in the same line.
                            continue;
                        }
                        // An end of exactly 00:00 is read as midnight after the shift, so start
                        // 22:00 and end 00:00 on the 5th gives a logoff on the 6th at 00:00.
                        if (importedTimeEntry.LogoffTime.TimeOfDay == TimeSpan.Zero)
                        {
                            // Only the date is advanced, so a logoff written as 00:00 keeps its
                            // midnight time on the following day.
                            importedTimeEntry.LogoffDate = importedTimeEntry.LogoffDate.AddDays(1);
                        }
                        hasLogoffSpecificColumns = true;
                        break;

                    #endregion // End

                    #region Worktime

                    case TimeSheetColumn.Worktime:
                        // A cell that ConvertToDouble rejects is skipped without error and leaves
                        // Duration100 and Usage unchanged.
                        if (ConvertToDouble(cell, out var importedAmount))
                        {
                            // Each duration column overwrites Duration100 and Usage, so when
                            // several of them hold values the last one in header order wins. Break
                            // and CutTime set their own fields and never change Usage.
                            importedTimeEntry.Duration100 = importedAmount;
                            importedTimeEntry.Usage = TimeEntryType.Customer;
                        }
                        break;

                    #endregion // Worktime

                    #region Break

                    case TimeSheetColumn.Break:
                        // Break reuses the importedAmount declared in the Worktime case, which C#
                        // allows because out variables in the switch share its scope.
                        if (ConvertToDouble(cell, out importedAmount))
                        {
                            importedTimeEntry.BreakTime100 = importedAmount;
                        }
                        break;

                    #endregion // Break

                    #region Leave

                    case TimeSheetColumn.Leave:
                        // Leave, Overtime, Sick, Journey and OnCallService all follow this pattern
                        // and differ only in the Usage they set.
                        if (ConvertToDouble(cell, out importedAmount))
                        {
                            importedTimeEntry.Duration100 = importedAmount;
                            importedTimeEntry.Usage = TimeEntryType.Holiday;
                        }
                        break;

                    #endregion // Leave

                    #region Overtime

                    case TimeSheetColumn.Overtime:
                        if (ConvertToDouble(cell, out importedAmount))
                        {
                            importedTimeEntry.Duration100 = importedAmount;
                            importedTimeEntry.Usage = TimeEntryType.Overtime;
                        }
                        break;

                    #endregion // Overtime

                    #region Sick

                    case TimeSheetColumn.Sick:
                        if (ConvertToDouble(cell, out importedAmount))
                        {
                            importedTimeEntry.Duration100 = importedAmount;
                            importedTimeEntry.Usage = TimeEntryType.Sick;
                        }
                        break;

                    #endregion // Sick

                    #region CutTime

                    case TimeSheetColumn.CutTime:
                        // CutTime writes only CutTime100, so it alone never makes a row count as
                        // having a positive duration.
                        if (ConvertToDouble(cell, out importedAmount))
                        {
                            importedTimeEntry.CutTime100 = importedAmount;
                        }
                        break;

                    #endregion // CutTime

                    #region DrivingTime

                    case TimeSheetColumn.Journey:
                        if (ConvertToDouble(cell, out importedAmount))
                        {
                            importedTimeEntry.Duration100 = importedAmount;
                            importedTimeEntry.Usage = TimeEntryType.Travel;
                        }
                        break;

                    #endregion // DrivingTime

                    #region OnCallService

                    case TimeSheetColumn.OnCallService:
                        if (ConvertToDouble(cell, out importedAmount))
                        {
                            importedTimeEntry.Duration100 = importedAmount;
                            importedTimeEntry.Usage = TimeEntryType.OnCallService;
                        }
                        break;

                    #endregion // OnCallService

                    case TimeSheetColumn.CustomerName:
                        importedTimeEntry.CustomerName = cell;
                        break;

                    case TimeSheetColumn.CustomerRefNr:
                        importedTimeEntry.CustomerRefNr = cell;
                        break;

                    case TimeSheetColumn.IsImportant:
                        // The three flag columns follow the Paid rule, with the cell upper-cased
                        // invariantly and then looked up in TrueStrings.
                        importedTimeEntry.IsImportant = TrueStrings.Contains(cell.ToUpperInvariant());
                        break;

                    case TimeSheetColumn.IsOnSite:
                        importedTimeEntry.IsOnSite = TrueStrings.Contains(cell.ToUpperInvariant());
                        break;

                    case TimeSheetColumn.IsNotInvoiced:
                        importedTimeEntry.IsNotInvoiced = TrueStrings.Contains(cell.ToUpperInvariant());
                        break;

                    case TimeSheetColumn.LogonOrigin:
                        // The origin and geo-address cells mirror the export cells and are stored
                        // as given.
                        importedTimeEntry.LogonOrigin = cell;
                        break;

                    case TimeSheetColumn.LogonGeoAddress:
                        importedTimeEntry.LogonGeoAddress = cell;
                        break;

                    case TimeSheetColumn.LogoffOrigin:
                        importedTimeEntry.LogoffOrigin = cell;
                        break;

                    case TimeSheetColumn.LogoffGeoAddress:
                        importedTimeEntry.LogoffGeoAddress = cell;
                        break;
                }
            }

            // A row is kept when it has date, start and end, or when it has neither start nor end
            // but a positive duration. E.g. Date plus Worktime 8 is kept; Date plus Start only
            // stays virtual and is later dropped.
            bool hasOnlyPunchColumns = false == hasLogonSpecificColumns && false == hasLogoffSpecificColumns && importedTimeEntry.Duration100 > 0;
            // Date is not needed for the duration path, so a lone Worktime 8 cell gives a
            // non-virtual entry whose LogonTime is still MinValue. A duration of zero or less with
            // no times stays virtual, and so does Date, Start 08:00 and Worktime 8 without an End.
            importedTimeEntry.IsVirtual = hasOnlyPunchColumns == false && (hasDateColumn == false || hasLogonSpecificColumns == false || hasLogoffSpecificColumns == false);

            // The stub is returned even when it is virtual; ImportData does the filtering.
            return importedTimeEntry;
        }

        #endregion // ImportFromLine()

        #region GetHeaderValue()

        /// <summary>
        /// Returns the localized header text for a column. A column without a case throws, so every
        /// exportable column needs an entry here.
        /// </summary>
        protected override string GetHeaderValue(TimeSheetColumn columnEnum)
        {
            switch (columnEnum)
            {
                // Every column that ExportToLine handles also has a case here, so each exported
                // cell has a header text.
                case TimeSheetColumn.Date: return Resources.TimeSheetResource.Date;
                case TimeSheetColumn.Day: return Resources.TimeSheetResource.Day;
                case TimeSheetColumn.Paid: return Resources.TimeSheetResource.Paid;
                case TimeSheetColumn.Description: return Resources.TimeSheetResource.Description;
                case TimeSheetColumn.ProjectDisplayName: return Resources.TimeSheetResource.ProjectDisplayName;
                case TimeSheetColumn.Project: return Resources.TimeSheetResource.Project;
                case TimeSheetColumn.ProjectDescription: return Resources.TimeSheetResource.ProjectDescription;
                case TimeSheetColumn.Task: return Resources.TimeSheetResource.Task;
                case TimeSheetColumn.TaskId: return Resources.TimeSheetResource.TaskId;
                case TimeSheetColumn.TaskDescription: return Resources.TimeSheetResource.TaskDescription;
                case TimeSheetColumn.Start: return Resources.TimeSheetResource.Start;
                case TimeSheetColumn.LogonOrigin: return Resources.TimeSheetResource.LogonOrigin;
                case TimeSheetColumn.LogonGeoAddress: return Resources.TimeSheetResource.LogonGeoAddress;
                case TimeSheetColumn.End: return Resources.TimeSheetResource.End;
                case TimeSheetColumn.LogoffOrigin: return Resources.TimeSheetResource.LogoffOrigin;
                case TimeSheetColumn.LogoffGeoAddress: return Resources.TimeSheetResource.LogoffGeoAddress;
                case TimeSheetColumn.Worktime: return Resources.TimeSheetResource.Worktime;
                case TimeSheetColumn.CutTime: return Resources.TimeSheetResource.CutTime;
                case TimeSheetColumn.Break: return Resources.TimeSheetResource.Break;
                case TimeSheetColumn.Leave: return Resources.TimeSheetResource.Leave;
                case TimeSheetColumn.Overtime: return Resources.TimeSheetResource.Overtime;
                case TimeSheetColumn.Sick: return Resources.TimeSheetResource.Sick;
                case TimeSheetColumn.Journey: return Resources.TimeSheetResource.Journey;
                case TimeSheetColumn.OnCallService: return Resources.TimeSheetResource.OnCallService;
                case TimeSheetColumn.CustomerName: return Resources.TimeSheetResource.CustomerName;
                case TimeSheetColumn.CustomerRefNr: return Resources.TimeSheetResource.CustomerRefNr;
                case TimeSheetColumn.IsImportant: return Resources.TimeSheetResource.IsImportant;
                case TimeSheetColumn.IsOnSite: return Resources.TimeSheetResource.IsOnSite;
                case TimeSheetColumn.IsNotInvoiced: return Resources.TimeSheetResource.IsNotInvoiced;
                case TimeSheetColumn.Created: return Resources.TimeSheetResource.Created;
                case TimeSheetColumn.CreatedBy: return Resources.TimeSheetResource.CreatedBy;
                case TimeSheetColumn.LastUpdate: return Resources.TimeSheetResource.LastUpdate;
                case TimeSheetColumn.LastUpdateBy: return Resources.TimeSheetResource.LastUpdateBy;
                // The exception carries the offending column value, which shows which enum member
                // still lacks a header.
                default: throw new ArgumentOutOfRangeException(nameof(columnEnum), columnEnum, null);
            }
        }

        #endregion // GetHeaderValue()


        /// <summary>
        /// Converts the specified string representation of a number or a time span into hours and returns it in an out variable.
        /// This method returns false if the string holds an invalid value and sets the result to 0.
        /// </summary>
        /// <param name="cell">A string containing a value to convert.</param>
        /// <param name="result">The converted value</param>
        /// <returns>True if cell was converted successfully; otherwise, false.</returns>
        public bool ConvertToDouble(string cell, out double result)
        {
            // Double parsing runs before TimeSpan parsing, so "8" means 8 hours rather than
            // TimeSpan's 8 days. Trim removes any leading or trailing 'h', so "7.5h" gives 7.5.
            // The cell must not be null.
            if (double.TryParse(cell.Trim('h'), out double asDouble))
            {
                // double.TryParse without a culture uses the current one, so whether "7.5" or
                // "7,5" is read as seven and a half depends on that culture. Trim removes only
                // lowercase 'h', so "7.5H" fails both parses.
                result = asDouble;
                return true;
            }
            else if (TimeSpan.TryParse(cell.Trim('h'), out TimeSpan asSpan))
            {
                // A time-of-day form becomes fractional hours, e.g. "7:30" gives 7.5.
                result = asSpan.Round(1).TotalHours;
                // The span is rounded before conversion, and TotalHours keeps the fraction, so the
                // import side stores hours as a double.
                return true;
            }

            // Callers test the return value and leave their fields unchanged on false, so this
            // zero is not written into the entry.
            result = 0d;
            return false;
        }

        /// <summary>
        /// Filtering runs on the list that the base call returns and builds a new list from it.
        /// Nothing here catches the FormatException that a bad Date cell raises.
        /// </summary>
        public override List<ITimeEntry> ImportData(IEnumerable<string> lines)
        {
            // Virtual entries are the incomplete rows flagged by ImportFromLine, so they never
            // reach the caller.
            return base.ImportData(lines)
                       .Where(i => i.IsVirtual == false)
                       .ToList();
        }
    }

    #endregion // class TimeEntriesExportService
}
