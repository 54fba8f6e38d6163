/*
 * Forwards log calls to log4net, taking a logger for the caller's type on each call, or
 * TechLogService's own logger when the type is null. Argument lists are joined into one
 * space-separated message. Exceptions and errors are logged at Error, warnings and undefined
 * states at Warn, information at Info, and invocations, results and field contents at Debug.
 */
using System;
using System.Linq;
using log4net;

namespace PrilaVia.Utils.Logging
{
	/// <summary>
	/// Writes technical log entries through log4net, one logger per calling type.
	/// </summary>
	public class TechLogService : ITechLogService
	{
		private static ILog Log(Type callingClass) => LogManager.GetLogger(callingClass ?? typeof(TechLogService));

		/// <summary>
		/// A null entry is written as "null" and a null array as empty text, e.g. { 3, null, "x" }
		/// gives "3 null x".
		/// </summary>
		private static string Join(object[] values) => values == null ? string.Empty : string.Join(" ", values.Select(v => v ?? "null"));

		public void LogException(Type callingClass, Exception exception) => Log(callingClass).Error(exception?.Message, exception);

		public void LogMethodResult(Type callingClass, string method, params object[] result) => Log(callingClass).Debug(method + " = (" + Join(result) + ")");

		public void LogMethodInvocation(Type callingClass, string method, params object[] parameter) => Log(callingClass).Debug("invoke " + method + " (" + Join(parameter) + ")");

		public void LogMethodInvocation(Type callingClass, string method) => Log(callingClass).Debug("invoke " + method);

		public void LogUndefinedState(Type callingClass, string method, params object[] state) => Log(callingClass).Warn("undefined state in " + method + ": " + Join(state));

		public void LogWarning(Type callingClass, params object[] value) => Log(callingClass).Warn(Join(value));

		public void LogFieldContent(Type callingClass, string field, object value) => Log(callingClass).Debug(field + " = " + (value ?? "null"));

		public void LogInformation(Type type, params string[] name) => Log(type).Info(Join(name));

		public void LogError(Type callingClass, params object[] value) => Log(callingClass).Error(Join(value));
	}
}
