/*
 * Holds nullable first and last entry times; either stays null until assigned.
 */
using System;

namespace TellaLin.Dao.TimeEntries
{
    [Serializable]
    public class TimeEntryRange
    {
        public DateTime? FirstEntry;
        public DateTime? LastEntry;

        public TimeEntryRange()
        {

        }
    }
}
