/*
 * Describes a holiday query for one user over the range from StartRange to EndRange, limited by
 * country and district ids.
 */
using System;
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using TellaLin.Dao.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace PrilaVia.Model.PublicHolidays
{
    /// <summary>
    /// Contract of HolidaySearch.
    /// </summary>
    public interface IHolidaySearch : IEntity
    {
        DateTime EndRange { get; set; }
        DateTime StartRange { get; set; }
        /// <summary>
        /// Both conditions are get-only, so implementations build them rather than callers.
        /// </summary>
        ICondition DistrictCondition { get; }
        ICondition CountryCondition { get; }
        Guid CountryId { get; set; }
        Guid DistrictId { get; set; }
        Guid UserId { get; set; }
    }
}
