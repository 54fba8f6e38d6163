using System;

namespace TellaLin.Interfaces.Core
{
    public partial class LocalizedException
    {
        /// <summary>
        /// Reads the text registered under the exception type's name, defaultMessage when there is none,
        /// and fills it with replacementParameters.
        /// </summary>
        public LocalizedException(Type exceptionType, string defaultMessage, params string[] replacementParameters)
            : base(replacementParameters != null && replacementParameters.Length > 0
                ? string.Format(Reader.GetRegisteredString(Template, exceptionType.Name, defaultMessage), replacementParameters)
                : Reader.GetRegisteredString(Template, exceptionType.Name, defaultMessage))
        {
        }
    }
}
