/*
 * Stores a usage count as an integer Frequency keyed by ProjectId.
 */
using System;
using TellaLin.Common.DataAccess;
using PrilaVia.Data;

namespace TellaLin.Dao.Projects
{
    /// <summary>
    /// Contract of ProjectUsingFrequency.
    /// </summary>
    public interface IProjectUsingFrequency : IEntity
    {
        Guid ProjectId { get; set; }
        int Frequency { get; set; }
    }
}
