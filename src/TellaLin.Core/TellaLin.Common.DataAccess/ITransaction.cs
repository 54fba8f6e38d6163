/*
 * Contract for a unit of work over an object mapper. It can be committed (returning the recorded
 * object modifications), rolled back, flushed or disposed.
 */
using System;
using System.Collections.Generic;
using PrilaVia.Data;

namespace TellaLin.Common.DataAccess
{
    /// <summary>
    /// Contract of Transaction.
    /// </summary>
    public interface ITransaction : IDisposable
    {
        bool IsNestedTransaction { get; }
        ObjectMapper Mapper { get; }
        void Rollback();
        List<IObjectModification> Commit();
        void Flush();
    }
}
