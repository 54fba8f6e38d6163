/*
 * Supplies the NOLOCK table hint, rendered as WITH(NOLOCK), so audit lookups read without waiting
 * on row locks.
 */
using PrilaVia.Data.Queries;

namespace TellaLin.Common.DataAccess.AuditTrail
{
    public class NoLockCondition : HintCondition
    {
        public NoLockCondition() : base("NOLOCK") { }
        
        public override string ConditionString
        {
            get
            {
                return "WITH(" + Hint + ")";
            }
        }
    }
}
