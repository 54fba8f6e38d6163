/*
 * Entity contract with a required start time, a nullable end time, a reason, a signature and an
 * integer support time.
 */
using System;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;

namespace TellaLin.Dao.Admin
{
    /// <summary>
    /// Contract of ItSupport.
    /// </summary>
    public interface IItSupport : IEntity
    {
        DateTime StartTime { get; set; }
        DateTime? EndTime { get; set; }
        string Reason { get; set; }
        string Signature { get; set; }
        int SupportTime { get; set; }
    }
}
