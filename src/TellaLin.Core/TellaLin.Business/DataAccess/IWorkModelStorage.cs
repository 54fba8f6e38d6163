/*
 * Declares storage for user work models. Models are loaded for a list of users, saved for one user
 * at a time, deleted by ids or updated as a list.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.DataAccess
{

    public interface IWorkModelStorage
    {

        #region Retrieve from Storage

        List<IWorkModel> LoadUserWorkModels(ITellaLinConnection connection, List<Guid> userIds);

        #endregion

        #region Push into Storage

        /// <summary>
        /// Ties every passed model to the one userId and returns the saved models as a list.
        /// </summary>
        List<IWorkModel> SaveUserWorkModels(ITellaLinConnection connection, Guid userId, IEnumerable<IWorkModel> workmodels);

        void DeleteWorkModels(ITellaLinConnection connection, List<Guid> ids);

        /// <summary>
        /// Returns nothing, unlike SaveUserWorkModels, so callers keep their own model objects.
        /// </summary>
        void UpdateWorkModels(ITellaLinConnection connection, List<IWorkModel> models);

        #endregion

    }
}
