/*
 * Contract for technical logging: each entry names the calling type and carries free-form values
 * for exceptions, method calls, results, states and field contents.
 */
using System;

namespace PrilaVia.Utils.Logging
{
    public interface ITechLogService
    {
        void LogException(Type callingClass, Exception exception);

        void LogMethodResult(Type callingClass, string method, params object[] result);

        void LogMethodInvocation(Type callingClass, string method, params object[] parameter);

        /// <summary>
        /// Overload for method calls logged without any parameters.
        /// </summary>
        void LogMethodInvocation(Type callingClass, string method);

        void LogUndefinedState(Type callingClass, string method, params object[] state);

        void LogWarning(Type callingClass, params object[] value);

        void LogFieldContent(Type callingClass, string field, object value);

        void LogInformation(Type type, params string[] name);

        void LogError(Type callingClass, params object[] value);
    }
}
