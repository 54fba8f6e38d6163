/*
 * Infotext operations on behalf of callers: each public method first records its invocation with
 * the tech log service, then hands the caller's connection and arguments to the infotext storage.
 * Searching is the only method with logic of its own, turning optional user and device ids and an
 * active-only flag into a criteria stub before querying storage. Both dependencies are set once in
 * the constructor and only read afterwards.
 */
using PrilaVia.Utils.Logging;
using TellaLin.Datafox.BusinessLayer.Interfaces;
using TellaLin.Datafox.DataAccessLayer.Database;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using TellaLin.Datafox.Enums;

namespace TellaLin.Datafox.BusinessLayer.ServiceImplementation
{
    public class InfotextService : IInfotextService
    {
        #region Construction

        public InfotextService(ITechLogService techLogService, IInfotextStorage infotextStorage)
        {
            TechLogService = techLogService;
            InfotextStorage = infotextStorage;
        }

        #endregion Construction

        #region Dependency Injection

        protected IInfotextStorage InfotextStorage { get; private set; }

        protected ITechLogService TechLogService { get; private set; }

        #endregion Dependency Injection

        #region Methods

        public List<IInfotext> SearchInfotexts(ITellaLinConnection connection, Guid? restrictToUserId, Guid? restrictToDeviceId, bool onlyActive)
        {
            TechLogService.LogMethodInvocation(GetType(), nameof(SearchInfotexts), restrictToUserId, onlyActive);

            // A fresh stub serves as the search criteria; this method fills in only the user,
            // device and validity fields, and only when the matching argument asks for it.
            var searchCriteria = new InfotextStub();

            if (restrictToUserId != null)
            {
                searchCriteria.Users.Add(new CoreUserStub
                {
                    UserId = restrictToUserId.Value
                });
                // Adding the user alone is paired with switching the user context to the selected
                // entries, so both always change together here.
                searchCriteria.UserContext = ValidFor.ValidForSelected;
            }

            if (restrictToDeviceId != null)
            {
                searchCriteria.ValidPzeMasters.Add(new DeviceStub
                {
                    Id = restrictToDeviceId.Value
                });
                // Same pairing as for users: the device stub and the selected device context are
                // set together.
                searchCriteria.DeviceContext = ValidFor.ValidForSelected;
            }

            if (onlyActive)
            {
                // Both validity bounds get the same day, TimeHelper.Today, so the criteria
                // describe a one-day window.
                searchCriteria.ValidSince = searchCriteria.ValidUntil = TimeHelper.Today;
            }

            // ToList copies the storage result into a list the caller owns.
            return InfotextStorage.SearchInfotexts(connection, searchCriteria).ToList();
        }

        public IInfotext CreateInfotext(ITellaLinConnection connection, Guid? userId, Guid? deviceId)
        {
            TechLogService.LogMethodInvocation(GetType(), nameof(CreateInfotext), userId, deviceId);

            // Null user or device ids reach storage unchanged.
            return InfotextStorage.CreateInfotext(connection, userId, deviceId);
        }


        public IInfotext LoadInfotext(ITellaLinConnection connection, Guid infotextId)
        {
            TechLogService.LogMethodInvocation(GetType(), nameof(LoadInfotext), infotextId);

            return InfotextStorage.LoadInfotext(connection, infotextId);
        }

        public void SaveInfotext(ITellaLinConnection connection, IInfotext infotext)
        {
            TechLogService.LogMethodInvocation(GetType(), nameof(SaveInfotext), infotext);
            InfotextStorage.SaveInfotext(connection, infotext);
        }

        public void DeleteInfotexts(ITellaLinConnection connection, IEnumerable<Guid> infoTextIds)
        {
            TechLogService.LogMethodInvocation(GetType(), nameof(DeleteInfotexts), infoTextIds);
            InfotextStorage.DeleteInfotexts(connection, infoTextIds);
        }

        #endregion Methods
    }
}
