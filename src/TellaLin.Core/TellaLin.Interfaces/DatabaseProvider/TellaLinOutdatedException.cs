/*
 * Counterpart of the old-version exception with the same pair of read-only versions. The fixed
 * message omits them, so a handler that needs the numbers reads the properties.
 */
using System.Security.Permissions;
using TellaLin.Interfaces.Exceptions;

namespace TellaLin.Interfaces.DatabaseProvider
{
    public class TellaLinOutdatedException : LocalizedException
    {
        private const string MESSAGE = "Your database need a newer version of TellaLin. Please install the lastest version of TellaLin.";
        private readonly double expectedVersion;
        private readonly double physicalVersion;

        public double ExpectedVersion
        {
            get { return expectedVersion; }
        }

        public double PhysicalVersion
        {
            get { return physicalVersion; }
        }

        /// <summary>
        /// The expected version comes first and the physical version second, in the same order as
        /// the old-version exception.
        /// </summary>
        public TellaLinOutdatedException(double _expectedVersion, double _physicalVersion) : base(typeof(TellaLinOutdatedException), MESSAGE)
        {
            this.expectedVersion = _expectedVersion;
            this.physicalVersion = _physicalVersion;
        }
    }
}
