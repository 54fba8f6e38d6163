/*
 * Unlocalized exception that formats the method, state name and value into its text. currentValue
 * must not be null, because ToString is called on it. For example, "Commit", "State" and 3 end in
 * "[State=3]."
 */
using System;
using System.Security.Permissions;


namespace TellaLin.Interfaces.TimeEntryLoggingService
{
    public class MethodNotAvailableException : ApplicationException
    {
        const string MESSAGE = "Business method {0} is not available in the current application context [{1}={2}].";
        
        public MethodNotAvailableException(string method, string stateName, object currentValue)
            : base(String.Format(MESSAGE, method, stateName, currentValue.ToString()))
        {}
    }
}
