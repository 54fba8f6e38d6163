/*
 * Extends the time-entry contract with a change reason, a decline reason and the ChangeRequestType
 * of the requested change.
 */
using System;
using PrilaVia.Data;

using TellaLin.Enums.TimeEntries;

namespace TellaLin.Dao.TimeEntries
{
    /// <summary>
    /// Contract of ChangeRequestTimeEntry.
    /// </summary>
    public interface IChangeRequestTimeEntry : ITimeEntry
    {
        string ChangeReason { get; set; }
        string DeclineReason { get; set; }
        ChangeRequestType ChangeRequestType { get; set; }
    }
}
