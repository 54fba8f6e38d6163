/*
 * Settable holder of an integrity check result: the state, the table checked, and the names of
 * mismatched fields.
 */
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Common.DataAccess.Mappings
{
    public class IntegrityInfoStub : IIntegrityInfo
    {
        public IntegrityState State { get; set; }
        public string TableName { get; set; }
        public string[] MismatchedFields { get; set; }
    }
}
