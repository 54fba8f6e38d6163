using System;
using System.Security.Permissions;

using PrilaVia.Utils.Localization;

namespace TellaLin.Interfaces.Exceptions
{
    ///<summary>
    /// The exception, that should be thrown for every exception, that has to be 
    /// localized before shown to the user instead of a field or calling method name.
    ///</summary>
    public class LocalizedException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        ///<summary>
        /// Non public Constructor, that instanciate the template.
        ///</summary>
        private LocalizedException() { }

        ///<summary>
        /// Creates a new Localized Exception.
        ///</summary>
        public LocalizedException(Type exceptionType, string defaultMessage, params string[] replacementParameters)
            : base(replacementParameters != null && replacementParameters.Length > 0
                ? String.Format(Reader.GetRegisteredString(Template, exceptionType.Name, defaultMessage), replacementParameters)
                : Reader.GetRegisteredString(Template, exceptionType.Name, defaultMessage))
        { }

        /// <summary>
        /// Derived types pass this reader into GetRegisteredString so their format arguments are
        /// localized through the same "TpClientComponents" reader as the base message.
        /// </summary>
        protected static ReadLocalization Reader { get { return reader; } }
        /// <summary>
        /// The template instance serves as the lookup owner for registered strings; derived
        /// constructors use it before their own instance exists.
        /// </summary>
        protected static LocalizedException Template { get { return template; } }

        #region fields
        /// <summary>
        /// Static readonly, so the reader is fetched once per AppDomain when the type is first
        /// used; every derived exception shares it.
        /// </summary>
        private static readonly ReadLocalization reader = Localization.Singleton.GetReader("TpClientComponents");

        /// <summary>
        /// Created through the private constructor, which calls no lookup, so building the template
        /// never depends on the reader.
        /// </summary>
        private static readonly LocalizedException template = new LocalizedException();
        #endregion
    }

    /// <summary>
    /// Raised when a database is asked to be created but is already initialized.
    /// </summary>
    public class DatabaseAlreadyInUseException : LocalizedException
    {
        private const string MESSAGE = "The has already been initialized and therefore don't need to be created.";

        /// <summary>
        /// The type name is the lookup key for the localized text; MESSAGE is only the fallback.
        /// </summary>
        public DatabaseAlreadyInUseException() : base(typeof(DatabaseAlreadyInUseException), MESSAGE)
        { }
    }
}
