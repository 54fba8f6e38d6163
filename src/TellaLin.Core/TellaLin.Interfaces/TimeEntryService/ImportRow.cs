/*
 * Wraps one ITimeEntry from an import and pairs it with the project, task and customer records
 * resolved for it. The row's plain fields read straight through to the wrapped entry, while the
 * three detail records are held on the row itself and start out null until set.
 */
using System;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;

namespace TellaLin.Interfaces.TimeEntryService
{
    /// <summary>
    /// One imported time entry row with the project, task and customer the import resolved for it.
    /// </summary>
    public class ImportRow
    {
        /// <summary>
        /// The entry is stored as given, and every forwarding property dereferences it, so a null
        /// entry fails on the first read.
        /// </summary>
        public ImportRow(ITimeEntry timeEntry)
        {
            TimeEntry = timeEntry;
        }

        public ITimeEntry TimeEntry { get; }

        /// <summary>
        /// The only forwarding property with a setter: writing it changes ProjectName on the
        /// wrapped entry itself.
        /// </summary>
        public string ProjectName
        {
            get => TimeEntry.ProjectName;
            set => TimeEntry.ProjectName = value;
        }

        public string TaskName => TimeEntry.TaskName;

        public string TaskNameId => TimeEntry.TaskNameId;

        public string TaskDescription => TimeEntry.TaskDescription;

        public string CustomerName => TimeEntry.CustomerName;

        public string CustomerRefNr => TimeEntry.CustomerRefNr;

        public string Description => TimeEntry.Description;

        public DateTime LogonTime => TimeEntry.LogonTime;

        public DateTime LogoffTime => TimeEntry.LogoffTime;

        public double BreakTime100 => TimeEntry.BreakTime100;

        public double Duration100 => TimeEntry.Duration100;

        public bool IsOnSite => TimeEntry.IsOnSite;

        public bool IsImportant => TimeEntry.IsImportant;

        public bool IsPaid => TimeEntry.IsPaid;

        public IProject ProjectDetails { get; set; }

        public ITask TaskDetails { get; set; }

        public ICustomer CustomerDetails { get; set; }
    }
}
