/*
 * Ties data access built on this class to the module key, handing the base either a supplied tech
 * log service or the one from IoC.
 */
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using TellaLin.Common.DataAccess;

namespace TellaLin.Business.DataAccess
{
    /// <summary>
    /// Basisklasse für den Datenzugriff des Moduls
    /// </summary>
    public class TellaLinDataAccessBase
        : DataAccessBase
    {
        public const string MODULE_KEY = "Tp";

        protected TellaLinDataAccessBase(ITechLogService techLogService)
            : base(MODULE_KEY, techLogService)
        {
        }

        /// <summary>
        /// Without an argument, the tech log service is taken from the IoC container when the
        /// object is constructed.
        /// </summary>
        public TellaLinDataAccessBase()
            : base(MODULE_KEY, IoC.TechLogService)
        {
        }
    }
}
