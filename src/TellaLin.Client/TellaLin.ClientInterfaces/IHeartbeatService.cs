using System;

namespace TellaLin.ClientInterfaces
{
    /// <summary>
    /// Implementations report the last logged signal through CheckHeartbeat, returning null when
    /// none exists, so callers must handle the absent case before comparing times.
    /// </summary>
    public interface IHeartbeatService
    {
        /// <summary>
        /// Increments the pulse of the current users heartbeat
        /// </summary>
        void Pulsebeat();

        /// <summary>
        /// Checks if the heartbeat was logged
        /// </summary>
        /// <returns>Returns the time the signal was logged to the database, if none found returns null</returns>
        DateTime? CheckHeartbeat();

        /// <summary>
        /// Stops and resets the current heartbeat
        /// </summary>
        void Reset();
    }
}
