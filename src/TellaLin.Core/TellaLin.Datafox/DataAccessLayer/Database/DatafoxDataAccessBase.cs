namespace TellaLin.Datafox.DataAccessLayer.Database
{
    using PrilaVia.Utils.IoC;
    using PrilaVia.Utils.Logging;

    using TellaLin.Common.DataAccess;

    /// <summary>
    /// Defines the base class/implementations for all datafox related DAO's.
    /// </summary>
    /// <seealso cref="TellaLin.Common.DataAccess.DataAccessBase" />
    public class DatafoxDataAccessBase : DataAccessBase
    {
        /// <summary>
        /// The module key.
        /// </summary>
        public const string MODULE_KEY = "Datafox";

        /// <summary>
        /// Initializes a new instance of the <see cref="DatafoxDataAccessBase" /> class.
        /// </summary>
        /// <param name="techLogService">The technical log service.</param>
        protected DatafoxDataAccessBase(ITechLogService techLogService)
            : base(MODULE_KEY, techLogService)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DatafoxDataAccessBase"/> class.
        /// </summary>
        protected DatafoxDataAccessBase()
            : base(MODULE_KEY, IoC.TechLogService)
        {
        }
    }
}
