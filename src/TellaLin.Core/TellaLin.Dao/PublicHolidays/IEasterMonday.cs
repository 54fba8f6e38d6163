using System;
using PrilaVia.Data;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace PrilaVia.Model.PublicHolidays
{
    /// <summary>
    /// Contract of EasterMonday.
    /// </summary>
    public interface IEasterMonday : IEasterDay
    {

    }
}
