/*
 * Contract for a user's work models from a ValidSince date, exposing a current and a regular
 * IWorkModel as read-only.
 */
using System;

namespace TellaLin.Dao.Users
{
    /// <summary>
    /// Contract of WorkModels.
    /// </summary>
    public interface IWorkModels
    {
        Guid UserId { get; set; }
        DateTime ValidSince { get; set; }
        IWorkModel CurrentWorkModel { get; }
        IWorkModel RegularWorkModel { get; }
    }
}
