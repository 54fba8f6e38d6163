using System;
using TellaLin.Datafox.BusinessLayer.Interfaces;

namespace TellaLin.Datafox.BusinessLayer.ServiceImplementation
{
    /// <summary>
    /// Rounds logons up and logoffs down to the precision (minutes), except within the grace period
    /// (minutes) after the step before a logon or before the step after a logoff.
    /// </summary>
    public class TimeRounder : ITimeRounder
    {
        public DateTime RoundLogonWithGracePeriod(DateTime timeToRoundUp, int roundPrecisionInMinutes, int gracePeriod)
        {
            var floor = Floor(timeToRoundUp, roundPrecisionInMinutes);
            if (floor == timeToRoundUp || timeToRoundUp - floor <= TimeSpan.FromMinutes(gracePeriod))
            {
                return floor;
            }

            return floor.AddMinutes(Math.Max(roundPrecisionInMinutes, 1));
        }

        public DateTime RoundLogoffWithGracePeriod(DateTime timeToRoundUp, int roundPrecisionInMinutes, int gracePeriod)
        {
            var floor = Floor(timeToRoundUp, roundPrecisionInMinutes);
            var ceiling = floor == timeToRoundUp ? floor : floor.AddMinutes(Math.Max(roundPrecisionInMinutes, 1));
            return ceiling - timeToRoundUp <= TimeSpan.FromMinutes(gracePeriod) ? ceiling : floor;
        }

        private static DateTime Floor(DateTime time, int precisionInMinutes)
        {
            var step = TimeSpan.FromMinutes(Math.Max(precisionInMinutes, 1)).Ticks;
            return new DateTime(time.Ticks - time.Ticks % step, time.Kind);
        }
    }
}
