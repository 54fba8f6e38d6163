using System;
using PrilaVia.Data;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace PrilaVia.Model.PublicHolidays
{
    /// <summary>
    /// Contract of Ascension.
    /// </summary>
    public interface IAscension : IEasterDay
    {

    }
}
