using System;
using PrilaVia.Data;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace PrilaVia.Model.PublicHolidays
{
    /// <summary>
    /// Contract of CorpusChristi.
    /// </summary>
    public interface ICorpusChristi : IEasterDay
    {

    }
}
