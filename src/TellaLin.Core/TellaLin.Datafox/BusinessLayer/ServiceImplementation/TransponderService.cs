/*
 * Business-facing transponder service that forwards every call to ITransponderStorage, passing the
 * caller's connection through unchanged. Saving is the only composed step: transponders known only
 * by logon name are first resolved to user ids, then the same list is written, so the enhancement
 * must run before the save.
 */
using System;
using System.Collections.Generic;
using PrilaVia.Utils.Logging;
using TellaLin.Datafox.BusinessLayer.Interfaces;
using TellaLin.Datafox.DataAccessLayer.Database;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.BusinessLayer.ServiceImplementation
{
    public class TransponderService : ITransponderService
    {
        public TransponderService(ITechLogService techLogService, ITransponderStorage transponderStorage)
        {
            TechLogService = techLogService;
            TransponderStorage = transponderStorage;
        }

        protected ITransponderStorage TransponderStorage { get; private set; }

        protected ITechLogService TechLogService { get; private set; }

        /// <summary>
        /// A null search makes the storage skip all filtering and return every transponder.
        /// </summary>
        public IEnumerable<ITransponder> LoadAllTransponder(ITellaLinConnection connection) => TransponderStorage.SearchForTransponder(connection, null);

        public ITransponder CreateTransponder(ITellaLinConnection connection)
        {
            // Builds an unsaved transponder valid for all devices with an empty device list;
            // nothing is read from the connection.
            return new TransponderStub { Context = ValidFor.ValidForAll, ValidPzeMasters = new List<IDevice>() };
        }

        public ITransponder LoadTransponder(ITellaLinConnection connection, Guid transponderId) => TransponderStorage.LoadTransponderData(connection, transponderId);

        public IEnumerable<ITransponder> SearchForTransponder(ITellaLinConnection connection, ITransponderSearch transponderSearch) =>
            TransponderStorage.SearchForTransponder(connection, transponderSearch);

        public void SaveTransponder(ITellaLinConnection connection, IEnumerable<ITransponder> transponder)
        {
            // Copying into a list enumerates the input once and lets the enhancement change the
            // very objects that are then saved.
            var list = new List<ITransponder>(transponder);
            TransponderStorage.EnhanceTransponderWithUserId(connection, list);
            TransponderStorage.SaveTransponderData(connection, list);
        }

        public void DeleteTransponder(ITellaLinConnection connection, IEnumerable<Guid> transponderIds) => TransponderStorage.DeleteTransponderData(connection, transponderIds);
    }
}
