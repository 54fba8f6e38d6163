using System;
using PrilaVia.Data;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace PrilaVia.Model.PublicHolidays
{
    /// <summary>
    /// Contract of AshWednesday.
    /// </summary>
    public interface IAshWednesday : IEasterDay
    {

    }
}
