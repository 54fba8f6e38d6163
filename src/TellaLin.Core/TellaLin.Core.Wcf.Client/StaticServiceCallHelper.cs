/*
 * Wraps WCF and SOAP service calls so that an exception becomes a false or default result plus an
 * error message, and each failure is written to the tech log along with the reporting call stack.
 * The object-based overloads keep the latest message in the static Error property. Calling
 * SecuredWebCall and then the three-argument EvaluateFault carries that message into the fault
 * check through Error, giving one combined outcome.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.Core.Wcf.Client
{
    public static class StaticServiceCallHelper
    {
        public static bool SecuredWebCall(this ICommunicationObject communicationObject, out string error, Action T)
        {
            error = string.Empty;
            // Without a communication object the action runs on its own, with no channel to close
            // or abort.
            if (communicationObject == null)
            {
                try
                {
                    T();
                }
                catch (Exception ex)
                {
                    ReportServiceCallError(ex);
                    error = ex.Message;
                    return false;
                }
            }
            else
            {
                try
                {
                    T();
                    // Close sits inside the try so that a failing close is also caught, which
                    // aborts the channel and returns false.
                    communicationObject.Close();
                }
                catch (Exception ex)
                {
                    // This uses Abort rather than Close because a faulted WCF channel cannot be
                    // closed cleanly.
                    communicationObject.Abort();
                    ReportServiceCallError(ex);
                    error = ex.Message;
                    return false;
                }
            }
            return true;
        }

        /// <summary>Message of the last failed call or fault seen by the forms without an error argument.</summary>
        public static string Error { get; private set; }

        /// <summary>
        /// <see cref="SecuredWebCall(ICommunicationObject, out string, Action)"/> with the message kept in <see cref="Error"/>.
        /// </summary>
        public static bool SecuredWebCall(object service, Action T)
        {
            // The as cast yields null for any object that is not a communication object, which
            // sends it down the path that never closes or aborts anything.
            var success = SecuredWebCall(service as ICommunicationObject, out var error, T);
            Error = error;
            return success;
        }

        /// <summary>
        /// <see cref="EvaluateFault(TpFault, bool, ref string)"/> with the message kept in <see cref="Error"/>.
        /// </summary>
        public static bool EvaluateFault(bool webServiceSuccess, TpFault fault, TpAuthentication authentication)
        {
            // Error is passed in by ref so that a message left by a failed SecuredWebCall survives
            // here; a successful call with no fault clears it.
            var error = Error;
            var result = fault.EvaluateFault(webServiceSuccess, ref error);
            Error = error;
            return result;
        }

        /// <summary>
        /// Runs an API (SOAP proxy) call; on failure logs it, puts its message into error and returns default,
        /// or rethrows when throwException is set.
        /// </summary>
        public static T SecuredApiCall<T>(Func<T> call, out string error, bool throwException)
        {
            error = string.Empty;
            try
            {
                return call();
            }
            catch (Exception ex)
            {
                ReportServiceCallError(ex);
                error = ex.Message;
                if (throwException)
                {
                    // Using throw; keeps the exception's original stack trace.
                    throw;
                }
                return default(T);
            }
        }

        private static void ReportServiceCallError(Exception exception)
        {
            try
            {
                IoC.TechLogService.LogException(typeof(StaticServiceCallHelper), exception);

                string env = System.Environment.NewLine;
                // This is the stack at the reporting point, not the exception's own trace, so it
                // shows which callers led to the failed call.
                string stackTrace = new StackTrace().ToString();
                IoC.TechLogService.LogError(typeof(StaticServiceCallHelper), env + stackTrace);
            }
            catch (Exception ex)
            {
                IoC.TechLogService.LogException(typeof(StaticServiceCallHelper), ex);
            }
        }

        public static bool EvaluateFault(this TpFault fault, bool webServiceSuccess, ref string error)
        {
            // Because this is an extension method, it can be called on a null fault. For example,
            // a failed call with an empty error gets the generic message and returns false. A
            // successful call with a null fault clears the error and returns true. A non-null
            // fault puts its message into the error, logs it and returns false.
            if (!webServiceSuccess)
            {
                if (string.IsNullOrEmpty(error))
                {
                    error = CoreStrings.GenericServiceCallError;
                }

                return false;
            }
            if (fault == null)
            {
                error = string.Empty;
            }
            else
            {
                error = fault.Message;
                IoC.TechLogService.LogError(typeof(StaticServiceCallHelper), error);
            }

            return fault == null;
        }
    }
}
