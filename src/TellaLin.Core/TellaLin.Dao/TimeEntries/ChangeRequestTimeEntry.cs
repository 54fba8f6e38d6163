/*
 * A time entry subtype stored in TP_CR_ENTRIES. On top of the TimeEntry data, it records why a
 * change was requested, the reason for a decline, and the kind of request.
 */
using System;

using PrilaVia.Data;

using TellaLin.Enums.TimeEntries;

namespace TellaLin.Dao.TimeEntries
{
    [Serializable]
    [Table("TP_CR_ENTRIES")]
    public class ChangeRequestTimeEntry : TimeEntry, IChangeRequestTimeEntry
    {
        [PropertyName("CHANGE_REASON")]
        public string ChangeReason
        {
            get;
            set;
        }

        [PropertyName("DECLINE_REASON")]
        public string DeclineReason
        {
            get;
            set;
        }

        [PropertyName("REQUEST_TYPE")]
        public ChangeRequestType ChangeRequestType
        {
            get;
            set;
        }

        #region --{ValueObject]--------------------------------------------------------------------

        /// <summary>
        /// Returns an empty instance of this entry type.
        /// </summary>
        public override IValueObject CreateNewObject()
        {
            return new ChangeRequestTimeEntry();
        }

        #endregion
    }
}
