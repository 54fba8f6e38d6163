using System;

namespace TellaLin.Dao.Settings
{
    public static class CalculationInternalsExtensions
    {
        /// <summary>
        /// True when overbooking is allowed since a date on or before the given date (never without a date)
        /// </summary>
        public static bool IsOverbookingAllowedFor(this ICalculationInternals internals, DateTime? date)
        {
            return internals.OverbookingIsAllowedSince.HasValue && date.HasValue && internals.OverbookingIsAllowedSince.Value.Date <= date.Value.Date;
        }
    }
}
