/*
 * Describes a recently used project and task pairing, with the project's name and date range and
 * the task's usage type, name id and descriptions. It also holds a further description, the
 * customer id, a LastUsed time stamp and the __specialKey string, all as plain settable members.
 */
using PrilaVia.Data;
using PrilaVia.Data.Projection.Attributes;
using System;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Dao.Projects
{
    /// <summary>
    /// Contract of LastUsedProject.
    /// </summary>
    public interface ILastUsedProject
    {
        Guid ProjectId { get; set; }
        string ProjectName { get; set; }
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
        Guid TaskId { get; set; }
        TimeEntryType Usage { get; set; }
        string __specialKey { get; set; }
        string TaskNameId { get; set; }
        string TaskDescription { get; set; }
        string Description { get; set; }
        DateTime LastUsed { get; set; }
        Guid CustomerId { get; set; }
    }
}
