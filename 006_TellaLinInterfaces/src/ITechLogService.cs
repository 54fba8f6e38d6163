/*
 * Declares diagnostic logging keyed by the calling type: exceptions, method calls and results,
 * warnings, errors, field values and entity binding. Most members take params object arrays, so
 * callers may pass any number of values, including none.
 */
using System;
using TellaLin.Dao;
using TellaLin.Dao.Core;
using TellaLin.Interfaces.Core;

namespace TellaLin.Interfaces
{
    public interface ITechLogService : ITellaLinService
    {
        void LogException(Type callingClass, Exception exception);
        void LogMethodResult(Type callingClass, string method, params object[] result);
        void LogMethodInvocation(Type callingClass, string method, params object[] parameter);
        void LogMethodInvocation(Type callingClass, string method);
        void LogUndefinedState(Type callingClass, string method, params object[] state);
        void LogWarning(Type callingClass, params object[] value);
        void LogFieldContent(Type callingClass, string field, object value);
        void TrackBinding(Entity entity);
        /// <summary>
        /// Takes a params string array, so callers must turn other values into strings themselves.
        /// </summary>
        void LogInformation(Type type, params string[] name);
        void LogError(Type callingClass, params object[] value);
    }
}
