/*
 * Extends PzeTableSetStub with archive bookkeeping for IArchiveTableSet: a creation time, an
 * optional processing time, an error text and a LoggingResult outcome.
 */
using System;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Common.DataAccess;
using TellaLin.Datafox.Enums;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    public class ArchiveTableSetStub : PzeTableSetStub, IArchiveTableSet
    {
        public DateTime Created { get; set; }
        public DateTime? Processed { get; set; }
        public string Error { get; set; }
        public LoggingResult Result { get; set; }
    }
}
