/*
 * Writes diagnostic messages for client code through one log4net logger, each message prefixed
 * with the calling type's short name. Every public method first checks the matching level flag and
 * returns early when it is off, so message strings are built only when they will be written.
 * Variable arguments are flattened by ParamsToString into space-separated text, with null entries
 * shown as "null". LogUndefinedState differs from the rest because it ends by throwing whether or
 * not anything was logged.
 */
using System;
using log4net;
using System.Security;
using TellaLin.Interfaces.Core;

namespace TellaLin.Business.Client
{
    public class TechLogService : ClientInterfaces.ITechLogService
    {
        /// <summary>
        /// log4net hands back the same named logger for a given type, so every instance of this
        /// class writes to one shared logger.
        /// </summary>
        private readonly ILog log = LogManager.GetLogger(typeof(TechLogService));

        private ILog Log { get { return log; } }

        // log exception
        public void LogException(Type callingClass, Exception exception)
        {
            // Severity depends on exception type, checked in this order: SecurityException goes to
            // Warn, TellaLinException to Error, anything else to Fatal.
            if (exception is SecurityException)
            {
                if (Log.IsWarnEnabled)
                    Log.Warn(callingClass.Name + "\t: Security " ,exception);
                return;
            }
            if (exception is TellaLinException)
            {
                if (Log.IsErrorEnabled)
                    Log.Error(callingClass.Name, exception);
                return;
            }
            if (Log.IsFatalEnabled)
                Log.Fatal(callingClass.Name, exception);
        }


        // log debug method result
        public void LogMethodResult(Type callingClass, string method, params object[] result)
        {
            if (!Log.IsDebugEnabled)
                return;

            // A null array still prints inside the parentheses, giving for example "Foo\t: method
            // result Bar = (null)".
            Log.Debug(callingClass.Name + "\t: method result " + 
                method + " = (" + (result != null ? ParamsToString(result) : "null")+")");
        }

        // log method invocation
        public void LogMethodInvocation(Type callingClass,string method, params object[] parameter)
        {
            if (!Log.IsDebugEnabled)
                return;

            if (parameter != null)
            {
                // An empty params array still takes this branch and prints "()", while only a null
                // array selects the shorter form below.
                Log.Debug(callingClass.Name + "\t: invoke method " + method + " (" + ParamsToString(parameter) + ")");
                return;
            }
            Log.Debug(callingClass.Name + "\t: invoke method " + method);
        }

        private static string ParamsToString(object[] parameter)
        {
            string str = string.Empty;
            // For {5, null} this builds "5 null " with a trailing space, and for an empty array it
            // returns an empty string.
            for (int i = 0; i < parameter.Length; i++)
                str += (parameter[i] != null ? parameter[i].ToString() : "null") + " ";
            return str;
        }

        public void LogMethodInvocation(Type callingClass, string method)
        {
            // Passing null explicitly makes the params array itself null, which selects the short
            // message without parentheses.
            LogMethodInvocation(callingClass, method, null);
        }


        /// <summary>
        /// Logs and then throws ArgumentOutOfRangeException with the method name as parameter name.
        /// If Error logging is off it throws without logging.
        /// </summary>
        public void LogUndefinedState(Type callingClass, string method, params object[] state)
        {
            if (!Log.IsErrorEnabled)
                throw new ArgumentOutOfRangeException(method, state != null ? state.ToString() : "-");
    
            if (state != null)
            {
                Log.Error(callingClass.Name + "\t: Undefined state in method " + method + " = " + ParamsToString(state));
            }
             else
                Log.Error(callingClass.Name + "\t: Undefined state in method " + method);
            // Both paths end in the same exception, so control never returns normally to the
            // caller.
            throw new ArgumentOutOfRangeException(method, state != null ? state.ToString() : "-");
        }

        public void LogWarning(Type callingClass, params object[] value)
        {
            if (!Log.IsWarnEnabled)
                return;
            // A null array writes nothing at all, even when Warn is enabled.
            if (value != null)
                Log.Warn(callingClass.Name + "\t: Warning, " + ParamsToString(value));
        }

        public void LogError(Type callingClass, params object[] value)
        {
            if (!Log.IsErrorEnabled)
                return;
            // As with warnings, a null array logs nothing here.
            if (value != null)
                Log.Error(callingClass.Name + "\t: Error, " + ParamsToString(value));
        }


        public void LogFieldContent(Type callingClass, string field, object value)
        {
            if (!Log.IsWarnEnabled)
                return;
            if (value != null)
                Log.Debug(callingClass.Name + "\t: Field, " + field + " = " + value.ToString());
            else
                Log.Debug(callingClass.Name + "\t: Field, " + field + " = " + "null");
        }


        public void LogInformation(Type callingClass, params string[] parameters)
        {
            if (!Log.IsInfoEnabled)
                return;
            // Parameters are joined with single spaces after a tab, so Foo with {"a", "b"} gives
            // "Foo\ta b".
            var info = callingClass.Name +"\t"+ string.Join(" ", parameters);
            Log.Info(info);
        }
    }
}
