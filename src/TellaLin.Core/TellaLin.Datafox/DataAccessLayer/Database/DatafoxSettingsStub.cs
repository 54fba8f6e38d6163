/*
 * Settings holder implementing IDatafoxSettings: default project and task ids, a project id for
 * short business trips, a rounding precision in minutes, a transponder id length, and three flags
 * limiting when users may book.
 */
using TellaLin.Module.Infrastructure.DatabaseProvider;
using System;
using TellaLin.Common.DataAccess;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    public class DatafoxSettingsStub : EntityStub, IDatafoxSettings
    {
        public Guid DefaultProjectId { get; set; }
        /// <summary>
        /// Nullable, so a default task may be left unset, while DefaultProjectId always holds a
        /// Guid value.
        /// </summary>
        public Guid? DefaultTaskId { get; set; }
        public Guid ShortBusinessTripProjectId { get; set; }
        public int RoundPrecisionInMinutes { get; set; }
        public int TransponderLengthOfId { get; set; }
        public bool UserCanOnlyBookInBetweenJoiningAndLeaving { get; set; }
        public bool UserCanNotBookOnPlannedAbsence { get; set; }
        public bool UserCanOnlyBookOnRegularWorkdays { get; set; }
    }
}
