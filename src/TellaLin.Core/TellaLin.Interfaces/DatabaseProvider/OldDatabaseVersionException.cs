/*
 * Localized exception that carries the expected and the physical database version as read-only
 * values, set once in the constructor.
 */
using System.Security.Permissions;
using TellaLin.Interfaces.Exceptions;

namespace TellaLin.Interfaces.DatabaseProvider
{
    public class OldDatabaseVersionException : LocalizedException 
    {
        private const string MESSAGE = "An old database version has been found. Please update your database using the Update Assistant of TellaLin.";
        private readonly double expectedVersion;
        private readonly double physicalVersion;

        /// <summary>
        /// The message has no placeholders, so the versions never appear in its text. Handlers read
        /// ExpectedVersion and PhysicalVersion instead.
        /// </summary>
        public OldDatabaseVersionException(double _expectedVersion, double _physicalVersion)
            : base(typeof(OldDatabaseVersionException), MESSAGE)
        {
            this.expectedVersion = _expectedVersion;
            this.physicalVersion = _physicalVersion;
        }

        public double ExpectedVersion
        {
            get { return expectedVersion; }
        }

        public double PhysicalVersion
        {
            get { return physicalVersion; }
        }
    }
}
