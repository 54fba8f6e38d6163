using System;
using PrilaVia.Data;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace PrilaVia.Model.PublicHolidays
{
    /// <summary>
    /// Contract of ShroveTuesday.
    /// </summary>
    public interface IShroveTuesday : IAshWednesday
    {

    }
}
