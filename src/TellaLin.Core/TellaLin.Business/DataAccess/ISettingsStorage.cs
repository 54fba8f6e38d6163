/*
 * Declares settings storage. It searches and saves raw ITpSetting rows, and reads or writes single
 * typed values addressed by a group key and a parameter name. Each value can be scoped further by
 * optional user, project, task, customer or other ids.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.Settings;
using TellaLin.Enums.Settings;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.DataAccess
{

    public interface ISettingsStorage
    {

        List<ITpSetting> SearchSettings(ITellaLinConnection connection, ISearchSettings search);

        /// <summary>
        /// existingDbSettings is optional and null by default. It lets a caller pass rows it has
        /// already read, alongside the settings to save.
        /// </summary>
        List<ITpSetting> SaveSettings(ITellaLinConnection connection, IEnumerable<ITpSetting> settings, IEnumerable<ITpSetting> existingDbSettings = null);

        /// <summary>
        /// Typed read. defaultValue also fixes TResult, and every scope id left out is passed as
        /// null.
        /// </summary>
        TResult LoadSetting<TResult>(ITellaLinConnection connection, string groupKey, string parameter, TResult defaultValue,
            Guid? userId = null, Guid? projectId = null, Guid? taskId = null, Guid? customerId = null, Guid? otherId = null);

        void SaveSetting<TResult>(ITellaLinConnection connection, string groupKey, string parameter, TResult value,
            Guid? userId = null, Guid? projectId = null, Guid? taskId = null, Guid? customerId = null, Guid? otherId = null);

        /// <summary>
        /// Takes no connection; it works only on a setting row already loaded. defaultValue falls
        /// back to default(TResult) when omitted.
        /// </summary>
        TResult Convert<TResult>(ITpSetting setting, TResult defaultValue = default);

        void UpdateUserNames(ITellaLinConnection connection, FullNameMode settingsFullNameMode);

    }
}
