/*
 * Plain in-memory IPzeTableSet with the same members as PzeTableSet but no column attributes.
 * Every value is an auto-property default until set.
 */
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;

using System;

using TellaLin.Datafox.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    /// <summary>
    /// Unlike PzeTableSet, no member here is tagged Ignore or required, so LogonName, State and
    /// EntranceReader are ordinary properties.
    /// </summary>
    public class PzeTableSetStub : EntityStub, IPzeTableSet
    {
        #region IPzeTableSet Members
        public TimeEntryUsage Usage { get; set; }
        public string TransponderId { get; set; }
        public DateTime LoggedTime { get; set; }
        public Guid UserId { get; set; }
        public string LogonName { get; set; }
        public string SaveAsName { get; set; }
        public Guid ProjectId { get; set; }
        public string ProjectBarcode { get; set; }
        public Guid TaskId { get; set; }
        public string TaskBarcode { get; set; }
        public string ProjectName { get; set; }
        public string TaskName { get; set; }
        public int State { get; set; }
        public string EntranceReader { get; set; }
        public string SerialNr { get; set; }
        public string Temperature { get; set; }
        public Guid CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string CustomerBarcode { get; set; }
        /// <summary>
        /// Defaults to false, like every bool auto-property here.
        /// </summary>
        public bool ProjectBarcodeNotFound { get; set; }
        #endregion
    }
}
