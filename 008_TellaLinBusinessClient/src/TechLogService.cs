/*
 * Writes diagnostic messages through a log4net logger created for TechLogService. Each message
 * starts with the calling class's name and a tab. The methods check whether a log level is enabled
 * before building any text. TrackBinding attaches TraceEntityInformation to an entity's
 * OnDataBound event; that handler dumps the entity's readable properties at debug level.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Security;
using log4net;
using TellaLin.Dao.Core;
using TellaLin.Interfaces;
using TellaLin.Interfaces.Core;
using PrilaVia.Data.Internal;
using PrilaVia.Data;

namespace TellaLin.Business.Client
{
	public class TechLogService : ClientServiceBase, ITechLogService
	{
		private readonly ILog log = LogManager.GetLogger(typeof(TechLogService));

		private ILog Log
		{
            [DebuggerStepThrough]
            get 
            { 
                return log; 
            }
		}

        public void LogException(Type callingClass, Exception exception)
        {
            // Severity follows the exception type: SecurityException goes to Warn,
            // ApplicationException to Error, and every other exception to Fatal.
            if (exception is SecurityException)
            {
                if (Log.IsWarnEnabled)
                    Log.Warn(callingClass.Name + "\t: Security ", exception);
            }
            else if (exception is ApplicationException)
            {
                if (Log.IsErrorEnabled)
                    Log.Error(callingClass.Name, exception);
            }
            else
            {
                if (Log.IsFatalEnabled)
                    Log.Fatal(callingClass.Name, exception);
            }
        }

        public void LogMethodResult(Type callingClass, string method, params object[] result)
        {
            if (!Log.IsDebugEnabled)
                return;

            // A null result array is logged as "null" inside the parentheses.
            Log.Debug(callingClass.Name + "\t: result of method " + method + " = (" + (result != null ? ParamsToString(result) : "null") + ")");
        }

	    public void LogMethodInvocation(Type callingClass, string method, params object[] parameter)
		{
			if (!Log.IsDebugEnabled)
				return;

		    // A null array, as passed by the two-argument overload, logs the method name without
		    // parentheses.
		    if (parameter != null)
				Log.Debug(callingClass.Name + "\t: invoke method " + method + " (" + ParamsToString(parameter) + ")");
			else
				Log.Debug(callingClass.Name + "\t: invoke method " + method);
		}

		/// <summary>
		/// Example: { 5, null } becomes "5 null ". Each value is followed by one space, the last
		/// included.
		/// </summary>
		private static string ParamsToString(object[] parameter)
		{
			string parameterList = string.Empty;
			for (int i = 0; i < parameter.Length; i++)
				parameterList += (parameter[i] != null ? parameter[i].ToString() : "null") + " ";

			return parameterList;
		}

		public void LogMethodInvocation(Type callingClass, string method)
		{
			// The null binds to the params array itself, not to an element of it, so the
			// three-argument overload receives parameter == null.
			LogMethodInvocation(callingClass, method, null);
		}

        public void LogUndefinedState(Type callingClass, string method, params object[] state)
        {
			// Whether or not the error is logged, the method always ends by throwing
			// ArgumentOutOfRangeException, with the method name as the parameter name.
			if (!Log.IsErrorEnabled)
				throw new ArgumentOutOfRangeException(method, state != null ? state.ToString() : "-");

			if (state != null)
				Log.Error(callingClass.Name + "\t: Undefined state in method " + method + " = " + ParamsToString(state));
			else
				Log.Error(callingClass.Name + "\t: Undefined state in method " + method);

			throw new ArgumentOutOfRangeException(method, state != null ? state.ToString() : "-");
		}

		public void LogWarning(Type callingClass, params object[] value)
		{
			if (!Log.IsWarnEnabled)
				return;
			
			// A null value array writes nothing, and LogError behaves the same way.
			if (value != null)
				Log.Warn(callingClass.Name + "\t: Warning, " + ParamsToString(value));		   
		}

		public void LogError(Type callingClass, params object[] value)
		{
			if (!Log.IsErrorEnabled)
				return;

			if (value != null)
				Log.Error(callingClass.Name + "\t: Error, " + ParamsToString(value));
		}

		public void LogFieldContent(Type callingClass, string field, object value)
		{
			if (!Log.IsWarnEnabled)
				return;

			// A null value is written as the text null.
			if (value != null)
				Log.Debug(callingClass.Name + "\t: Field, " + field + " = " + value.ToString());
			else
				Log.Debug(callingClass.Name + "\t: Field, " + field + " = null");
		}

        public void LogInformation(Type callingClass, params string[] parameters)
        {
            if (!Log.IsInfoEnabled)
                return;

            string text = callingClass.Name + "\t" + String.Join(" ", parameters);
            Log.Info(text);
        }
        
        public void TrackBinding(Entity entity)
		{
            // The handler is subscribed only if debug logging is enabled when TrackBinding is
            // called, and the handler checks the level again on each event.
            if (!Log.IsDebugEnabled)
                return;

            entity.OnDataBound += TraceEntityInformation;
		}

        private void TraceEntityInformation(IValueObject entity)
        {
            if (!Log.IsDebugEnabled)
                return;

            Type type = entity.GetType();            
            log.Debug("Modify object " + type.Name);

            PropertyInfo[] props = type.GetProperties();

            foreach (PropertyInfo pi in props)
            {
                if (!pi.CanRead)
                    continue;

                // Properties for which Property.GetPropertyInstance returns null are skipped; the
                // rest are read through that Property object.
                Property p = Property.GetPropertyInstance(pi);

                if (p == null)
                    continue;

                // The property name is left-aligned in a 32-character field so that the values
                // line up.
                log.Debug(string.Format("\t{0,-32}= {1}", pi.Name, p.GetValue(entity)));
            }
        }
	}
}
