/*
 * Stores info texts together with their user and device link rows, and searches them in memory.
 * Every read goes through LoadInfotexts, which fetches either one text by id or all of them;
 * SearchInfotexts then narrows the full set with LINQ filters. Writes run in one Transaction per
 * call and treat the link tables as owned by the text: saving replaces all links, deleting removes
 * links before the text row. CreateInfotext only prepares an unsaved stub that the caller fills
 * and passes to SaveInfotext.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using TellaLin.Common.DataAccess;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    /// <summary>
    /// DAO for info texts and their user and device links (DF_INFOS_USERS, DF_INFOS_DEVICE).
    /// </summary>
    public class InfotextStorage : DatafoxDataAccessBase, IInfotextStorage
    {
        public InfotextStorage(ITechLogService logService)
            : base(logService)
        {
        }

        public IEnumerable<IInfotext> SearchInfotexts(ITellaLinConnection connection, IInfotext infotextSearch)
        {
            TechLogService.LogMethodInvocation(GetType(), nameof(SearchInfotexts), infotextSearch);
            // A null search becomes an empty stub, so the filters below read its default values
            // instead of throwing.
            infotextSearch = infotextSearch ?? new InfotextStub();

            // All texts are loaded and filtered in memory; the filters below chain lazily and run
            // once at ToList.
            IEnumerable<IInfotext> infotexts = LoadInfotexts(connection, null);
            if (infotextSearch.UserContext == ValidFor.ValidForSelected)
            {
                var userIds = infotextSearch.Users.Select(u => u.UserId).ToList();
                // Texts valid for all users always pass; others need at least one user whose id is
                // among the searched ones.
                infotexts = infotexts.Where(i => i.UserContext == ValidFor.ValidForAll || i.Users.Any(u => userIds.Contains(u.UserId)));
            }

            if (infotextSearch.DeviceContext == ValidFor.ValidForSelected)
            {
                var deviceIds = infotextSearch.ValidPzeMasters.Select(d => d.Id).ToList();
                infotexts = infotexts.Where(i => i.DeviceContext == ValidFor.ValidForAll || i.ValidPzeMasters.Any(d => deviceIds.Contains(d.Id)));
            }

            if (infotextSearch.ValidSince != null)
            {
                // Keeps texts already valid at the searched start: a text valid since day 1
                // matches a search since day 5, one valid since day 10 does not; a missing
                // ValidSince counts as open.
                infotexts = infotexts.Where(i => i.ValidSince == null || i.ValidSince <= infotextSearch.ValidSince);
            }

            if (infotextSearch.ValidUntil != null)
            {
                // Likewise keeps texts still valid at the searched end; a missing ValidUntil
                // counts as open-ended.
                infotexts = infotexts.Where(i => i.ValidUntil == null || i.ValidUntil >= infotextSearch.ValidUntil);
            }

            return infotexts.ToList();
        }

        public void DeleteInfotexts(ITellaLinConnection connection, IEnumerable<Guid> infoTextIds)
        {
            if (infoTextIds == null)
            {
                throw new ArgumentNullException(nameof(infoTextIds));
            }

            TechLogService.LogMethodInvocation(GetType(), nameof(DeleteInfotexts), infoTextIds);
            using (var trans = new Transaction(this, connection))
            {
                var persister = (INativePersister)trans.Mapper.Persister;
                foreach (var id in infoTextIds)
                {
                    // Link rows are removed before the DF_INFOS row, and all ids share one
                    // transaction that commits only after the loop.
                    persister.ExecuteWithParameter("DELETE FROM #SR#DF_INFOS_USERS WHERE PARENTOBJECT=@p01", id);
                    persister.ExecuteWithParameter("DELETE FROM #SR#DF_INFOS_DEVICE WHERE PARENTOBJECT=@p01", id);
                    persister.ExecuteWithParameter("DELETE FROM #SR#DF_INFOS WHERE ID=@p01", id);
                }

                trans.Commit();
            }
        }

        public IInfotext LoadInfotext(ITellaLinConnection connection, Guid infoTextId)
        {
            TechLogService.LogMethodInvocation(GetType(), nameof(LoadInfotext), infoTextId);
            return LoadInfotexts(connection, infoTextId).FirstOrDefault();
        }

        public void SaveInfotext(ITellaLinConnection connection, IInfotext infotext)
        {
            if (infotext == null)
            {
                throw new ArgumentNullException(nameof(infotext));
            }

            TechLogService.LogMethodInvocation(GetType(), nameof(SaveInfotext), infotext);
            // The caller's object is cloned into the database type Infotext before saving.
            var dbInfotext = ObjectHelper.Clone<Infotext, IInfotext>(infotext);
            using (var trans = new Transaction(this, connection))
            {
                trans.Mapper.FlatSave(dbInfotext);
                var persister = (INativePersister)trans.Mapper.Persister;
                // Existing links are deleted and rewritten from the current lists, so links the
                // caller dropped disappear; a null list clears that link type.
                persister.ExecuteWithParameter("DELETE FROM #SR#DF_INFOS_USERS WHERE PARENTOBJECT=@p01", dbInfotext.Id);
                persister.ExecuteWithParameter("DELETE FROM #SR#DF_INFOS_DEVICE WHERE PARENTOBJECT=@p01", dbInfotext.Id);
                foreach (var user in infotext.Users ?? new List<ICoreUser>())
                {
                    // Links use the clone's Id, read after FlatSave.
                    persister.ExecuteWithParameter("INSERT INTO #SR#DF_INFOS_USERS (PARENTOBJECT, PROPERTY) VALUES (@p01, @p02)", dbInfotext.Id, user.UserId);
                }

                foreach (var device in infotext.ValidPzeMasters ?? new List<IDevice>())
                {
                    persister.ExecuteWithParameter("INSERT INTO #SR#DF_INFOS_DEVICE (PARENTOBJECT, PROPERTY) VALUES (@p01, @p02)", dbInfotext.Id, device.Id);
                }

                trans.Commit();
            }
        }

        public IInfotext CreateInfotext(ITellaLinConnection connection, Guid? userId, Guid? deviceId)
        {
            // ValidSince is today; other fields keep the stub's defaults.
            var infotext = new InfotextStub { ValidSince = TimeHelper.Today };
            using (var provider = new LinqProvider(connection))
            {
                if (userId != null)
                {
                    infotext.UserContext = ValidFor.ValidForSelected;
                    // A given user id switches to selected users and adds the users with that id;
                    // an unknown id leaves the list empty while the context stays selected.
                    infotext.Users.AddRange(provider.Users.Where(u => u.UserId == userId.Value));
                }

                if (deviceId != null)
                {
                    infotext.DeviceContext = ValidFor.ValidForSelected;
                    infotext.ValidPzeMasters.AddRange(provider.Devices.Where(d => d.Id == deviceId.Value));
                }
            }

            return infotext;
        }

        /// <summary>
        /// Loads one (or, with <paramref name="id"/> null, every) info text with its users and devices.
        /// </summary>
        private List<IInfotext> LoadInfotexts(ITellaLinConnection connection, Guid? id)
        {
            using (var provider = new LinqProvider(connection))
            {
                var condition = id == null ? null : new AndCondition(typeof(Infotext), nameof(Infotext.Id), id.Value);
                // With a null condition every Infotext row is selected, otherwise only rows whose
                // Id matches.
                var infotexts = provider.Mapper.Select(typeof(Infotext), condition, null, 1).Cast<Infotext>().ToList();
                return infotexts.Cast<IInfotext>().ToList();
            }
        }
    }
}
