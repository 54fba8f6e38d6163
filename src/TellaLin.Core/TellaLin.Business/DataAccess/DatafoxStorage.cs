/*
 * Checks whether the devices' last alive pings lie close enough together to count as in sync.
 * DevicesAreInSync reads every non-null ping with one native query and compares the newest with
 * the oldest against a configured number of minutes. A static flag, shared by all instances,
 * remembers a failed query so later calls skip the database.
 */
using System;
using System.Linq;
using PrilaVia.Data.Queries;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Mapping;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.DataAccess
{
    public class DatafoxStorage : TellaLinDataAccessBase, IDatafoxStorage
    {
        #region Static Fields

        /// <summary>
        /// Null means not yet known; set to false after a failed ping query and never set to true
        /// here.
        /// </summary>
        private static bool? isDatafoxInstalled;

        #endregion

        #region Public Methods and Operators
        private const string GET_LAST_ALIVE_PINGS =
@"SELECT [ALIVEPING] FROM [DF_DEVICES] where [ALIVEPING] is not null;";

        public static void InitBinding()
        {
            if (!Mapper.TryRegister(typeof(DatafoxStorage).FullName))
                return;

            IoC.Kernel.Bind<IDatafoxStorage>().To<DatafoxStorage>().InSingletonScope();
        }

        public bool DevicesAreInSync(ITellaLinConnection connection)
        {
            if (connection == null) throw new ArgumentNullException(nameof(connection));

            if (isDatafoxInstalled == false)
                return true;

            using (var mapper = CreateMapper(connection))
            {
                try
                {
                    var lastAlivePings = mapper.SelectNative(typeof(LastAlivePing), GET_LAST_ALIVE_PINGS).OfType<LastAlivePing>().ToList();
                    // With zero or one ping there is nothing to compare, so the devices count as
                    // in sync.
                    if (lastAlivePings.Count <= 1)
                        return true;

                    // Example: pings at 10:00 and 10:04 with InSyncTime 5 give 4 minutes, which is
                    // within 5, so the result is true.
                    var minDate = lastAlivePings.Min(d => d.AlivePing);

                    // sync, if the difference is not greater than threshold (in minutes)
                    return (lastAlivePings.Max(d => d.AlivePing) - minDate).TotalMinutes <=
                           Properties.Settings.Default.InSyncTime;
                }
                catch
                {
                    // Any failure of the query clears the flag, so later calls return true without
                    // querying.
                    isDatafoxInstalled = false;
                    return true;
                }
            }
        }

        /// <summary>
        /// Row type for the native query, holding just the ALIVEPING column.
        /// </summary>
        private class LastAlivePing : Entity
        {
            #region Public Properties

            public DateTime AlivePing { get; set; }

            #endregion

            #region Public Methods and Operators

            public override IValueObject CreateNewObject()
            {
                return new LastAlivePing();
            }

            #endregion
        }

        #endregion
    }
}
