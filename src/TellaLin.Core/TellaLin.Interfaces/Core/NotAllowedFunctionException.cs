/*
 * Defines a serializable exception for refusing a feature, which hands its own type and a fixed
 * message to the localized base exception.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Interfaces.Core
{
    /// <summary>
    /// Не се позволува извршувањето на метод
    /// </summary>
    [Serializable]
    public class NotAllowedFunctionException : LocalizedException
    {
        private const string MESSAGE = "You are not privileged for that feature.";

        /// <summary>
        /// Passes an empty array as the message arguments.
        /// </summary>
        public NotAllowedFunctionException()
            : base(typeof(NotAllowedFunctionException), MESSAGE, new string[0])
        {
        }
        /// <summary>
        /// Used by serialization to rebuild the exception through the base class.
        /// </summary>
        public NotAllowedFunctionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
