/*
 * Describes a country as a district that also lists its Districts and carries a Culture, so a
 * country holds its own holidays as well.
 */
using System;
using System.Collections.Generic;
using PrilaVia.Data;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace PrilaVia.Model.PublicHolidays
{
    /// <summary>
    /// Contract of Country.
    /// </summary>
    public interface ICountry : IDistrict
    {
        List<IDistrict> Districts { get; set; }
        string Culture { get; set; }
    }
}
