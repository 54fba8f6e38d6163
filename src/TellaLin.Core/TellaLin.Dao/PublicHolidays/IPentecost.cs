using System;
using PrilaVia.Data;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace PrilaVia.Model.PublicHolidays
{
    /// <summary>
    /// Contract of Pentecost.
    /// </summary>
    public interface IPentecost : IEasterDay
    {

    }
}
