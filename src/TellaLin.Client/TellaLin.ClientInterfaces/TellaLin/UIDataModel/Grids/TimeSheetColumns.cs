/*
 * Describes the time sheet grid columns and keeps per-column state in four dictionaries keyed by
 * TimeSheetColumn. The constructor fills visibility, display index and width for every enum
 * member, but Header starts empty and is filled only through SetColumn.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TellaLin.UIDataModel.Grids
{
    /// <summary>
    /// Each member has an explicit number that the constructor reuses as its default display index,
    /// so renumbering changes the default column order.
    /// </summary>
    public enum TimeSheetColumn
    {
        Date = 0,
        Day = 1,
        Paid = 2,
        Description = 3,
        ProjectDisplayName = 4,
        Project = 5,
        ProjectDescription = 6,
        Task = 7,
        TaskId = 8,
        TaskDescription = 9,
        Start = 10,
        LogonOrigin = 11,
        LogonGeoAddress = 12,
        End = 13,
        LogoffOrigin = 14,
        LogoffGeoAddress = 15,
        Worktime = 16,
        CutTime = 17,
        Break = 18,
        Leave = 19,
        Overtime = 20,
        Sick = 21,
        Journey = 22,
        OnCallService = 23,
        CustomerName = 24,
        CustomerRefNr = 25,
        IsImportant = 26,
        IsOnSite = 27,
        IsNotInvoiced = 28,
        Created = 29,
        CreatedBy = 30,
        LastUpdate = 31,
        LastUpdateBy = 32,
    }

    public class TimeSheetColumns
    {
        public Dictionary<TimeSheetColumn, bool> Visibility { get; } = new Dictionary<TimeSheetColumn, bool>();

        public Dictionary<TimeSheetColumn, int> DisplayIndex { get; } = new Dictionary<TimeSheetColumn, int>();

        public Dictionary<TimeSheetColumn, ColumnHeader> Header { get; } = new Dictionary<TimeSheetColumn, ColumnHeader>();

        public Dictionary<TimeSheetColumn, int> Width { get; } = new Dictionary<TimeSheetColumn, int>();

        public TimeSheetColumns()
        {
            // Enum.GetValues covers every member, so a new column automatically gets entries.
            // Task, for example, starts visible at display index 7 with width 0.
            foreach (TimeSheetColumn column in Enum.GetValues(typeof(TimeSheetColumn)))
            {
                Visibility.Add(column, true);
                DisplayIndex.Add(column, (int) column);
                Width.Add(column, 0);
            }
        }

        /// <summary>
        /// Removing an existing key first avoids the ArgumentException that Dictionary.Add throws
        /// on a duplicate, so calling this again replaces the header.
        /// </summary>
        public void SetColumn(TimeSheetColumn column, ColumnHeader columnHeader)
        {
            if (Header.ContainsKey(column))
            {
                Header.Remove(column);
            }

            Header.Add(column, columnHeader);
        }
    }
}
