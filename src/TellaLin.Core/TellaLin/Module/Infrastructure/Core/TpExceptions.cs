/*
 * Defines the program's base exception, two specific exceptions derived from it, and a helper that
 * turns any exception into a fault object. ServiceHelper.ExecuteSafeCall runs an action and
 * returns null on success. On failure it hands the exception to a logging delegate and returns a
 * fault. Rights and profile exceptions become authentication faults with localized messages, and
 * every other exception becomes a general TpFault.
 */
namespace TellaLin.Module.Infrastructure.Core
{
    using System;
    using System.Runtime.Serialization;
    using TellaLin.Core.Services.AuthenticationService.Dto;
    using TellaLin.Core.Services.Core;

    [Serializable]
    public class DataBelongsToDifferentProfileException : TellaLinException
    {
        private const string MESSAGE = "The data don't not belong to the current principal nor to the current identity.";

        /// <summary>
        /// Always uses this fixed English message; there is no constructor taking a custom message
        /// or inner exception.
        /// </summary>
        public DataBelongsToDifferentProfileException()
            : base("The data don't not belong to the current principal nor to the current identity.")
        {
        }
        /// <summary>
        /// Deserialization goes through the base constructor, which restores only the message.
        /// </summary>
        public DataBelongsToDifferentProfileException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class InsufficientRightsException : TellaLinException
    {
        private const string MESSAGE = "Operation failed because of insufficient rights.";
        
        public InsufficientRightsException() : base("Operation failed because of insufficient rights.")
        {
        }
        public InsufficientRightsException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }

    public static class ServiceHelper
    {
        /// <summary>
        /// The exception handler is called only when the action throws, and then it must not be
        /// null. A null action throws inside the try and comes back as a general TpFault.
        /// </summary>
        public static TpFault ExecuteSafeCall(LogExceptionDelegate exceptionHandler, Action action)
        {
            TpFault localFault = null;
            try
            {
                action.Invoke();
            }
            catch (InsufficientRightsException exception)
            {
                // The fault is built before the handler runs, so even a handler that throws cannot
                // change which fault type was chosen.
                localFault = TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.InsufficientRights);
                exceptionHandler.Invoke(exception);
            }
            catch (DataBelongsToDifferentProfileException exception)
            {
                localFault = TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.ProfileMissmatch);
                exceptionHandler.Invoke(exception);
            }
            catch (Exception exception)
            {
                // Every other exception, including any TellaLinException not caught above, is
                // wrapped in a general TpFault.
                localFault = new TpFault(exception);
                exceptionHandler.Invoke(exception);
            }
            // Null means the action completed without an exception.
            return localFault;
        }
    }

    [Serializable]
    public class TellaLinException : Exception
    {
        public TellaLinException()
        {
        }
        public TellaLinException(
            string message)
            : base(message)
        {
        }
        public TellaLinException(
            string message,
            Exception baseException)
            : base(message, baseException)
        {
        }
        /// <summary>
        /// Reads only the "Message" entry written by GetObjectData below, so inner exception and
        /// other state are not restored.
        /// </summary>
        protected TellaLinException(
            SerializationInfo info,
            StreamingContext context)
            : base(info.GetString("Message"))
        {
        }

        /// <summary>
        /// Only the message is written to the serialization data; the base implementation is not
        /// called.
        /// </summary>
        public override void GetObjectData(
            SerializationInfo info,
            StreamingContext context)
        {
            info.AddValue("Message", Message);
        }
    }
}
