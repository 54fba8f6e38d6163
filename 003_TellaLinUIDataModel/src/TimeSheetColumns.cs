/*
 * Keeps the display settings for each time sheet column, keyed by TimeSheetColumn: whether it is
 * visible, its display position, its width, and the ColumnHeader bound to it. The constructor
 * fills the visibility, display index and width dictionaries with one entry per enum member.
 * Headers start empty and are filled only through SetColumn. Replacing a dictionary through its
 * setter discards those defaults.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TellaLin.UIDataModel
{
    /// <summary>
    /// The numeric values are also the default display order, because the constructor casts each
    /// member to int for DisplayIndex.
    /// </summary>
    public enum TimeSheetColumn
    {
        Date = 0,
        Day = 1,
        Paid = 2,
        Task = 3,
        Project = 4,
        Start = 5,
        End = 6,
        Worktime = 7,
        Break = 8,
        Leave = 9,
        Overtime = 10,
        Sick = 11,
        Journey = 12,
    }

    public class TimeSheetColumns
    {
        private Dictionary<TimeSheetColumn, bool> visibility = new Dictionary<TimeSheetColumn, bool>();
        public Dictionary<TimeSheetColumn, bool> Visibility
        {
            get { return visibility; }
            set { visibility = value; }
        }
        private Dictionary<TimeSheetColumn, int> displayIndex = new Dictionary<TimeSheetColumn, int>();
        public Dictionary<TimeSheetColumn, int> DisplayIndex
        {
            get { return displayIndex; }
            set { displayIndex = value; }
        }
        private Dictionary<TimeSheetColumn, int> width = new Dictionary<TimeSheetColumn, int>();
        public Dictionary<TimeSheetColumn, int> Width
        {
            get { return width; }
            set { width = value; }
        }
        /// <summary>
        /// This dictionary has no setter, so entries are added only through SetColumn.
        /// </summary>
        private Dictionary<TimeSheetColumn, ColumnHeader> header = new Dictionary<TimeSheetColumn, ColumnHeader>();
        public Dictionary<TimeSheetColumn, ColumnHeader> Header { get { return header; } }
        public TimeSheetColumns()
        {
            // Enum.GetValues returns each of the 13 members once, so the Add calls below never hit
            // a duplicate key.
            foreach (TimeSheetColumn value in Enum.GetValues(typeof(TimeSheetColumn)))
            {
                this.Visibility.Add(value, true);
                // For example, Start gets display index 5 and Journey gets 12.
                this.DisplayIndex.Add(value, (int)value);
                this.Width.Add(value, 0);
            }
        }
        /// <summary>
        /// Removing first lets a second call for the same column replace its header, because
        /// Dictionary.Add throws ArgumentException on an existing key.
        /// </summary>
        public void SetColumn(TimeSheetColumn column, ColumnHeader columnHeader)
        {
            if (this.Header.ContainsKey(column))
            {
                this.Header.Remove(column);
            }
            this.Header.Add(column, columnHeader);
        }
    }
}
