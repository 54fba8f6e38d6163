/*
 * Marker attribute with no members; its effect depends on code reflecting it.
 */
using System;

namespace TellaLin.Dao.AuditTrail
{
    public class IgnoreForAuditAttribute : Attribute
    {
    }
}
