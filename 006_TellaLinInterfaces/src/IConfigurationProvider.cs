/*
 * Loads and saves settings objects in matched pairs, and tracks which tips a user may see.
 * User-level settings and tips are keyed by a user Guid. The TelnoRoettings and TpProjectSettings
 * pairs take only a connection, so they are not selected by user.
 */
using System;
using TellaLin.Dao;
using TellaLin.Dao.Settings;
using TellaLin.Interfaces.Core;

namespace TellaLin.Interfaces
{
    public interface IConfigurationProvider : ITellaLinService
    {
        TpClientSettings LoadTpClientSettings(TellaLinConnection connection, Guid userId);
        void SaveTpClientSettings(TellaLinConnection connection, Guid userId, TpClientSettings settings);

        NorneRexSettings LoadNorneRexSettings(TellaLinConnection connection, Guid userId);
        void SaveNorneRexSettings(TellaLinConnection connection, Guid userId, NorneRexSettings settings);

        TelnoRoettings LoadTelnoRoettings(TellaLinConnection connection);
        void SaveTelnoRoettings(TellaLinConnection connection, TelnoRoettings settings);

        TpProjectSettings LoadTpProjectSettings(TellaLinConnection connection);
        void SaveTpProjectSettings(TellaLinConnection connection, TpProjectSettings settings);

        /// <summary>
        /// IsTipAllowedToShow and HideTip share the tipName key, so both sides must use the same
        /// string for one tip.
        /// </summary>
        bool IsTipAllowedToShow(TellaLinConnection connection, Guid userId, string tipName);
        void HideTip(TellaLinConnection connection, Guid userId, string tipName);
    }
}
