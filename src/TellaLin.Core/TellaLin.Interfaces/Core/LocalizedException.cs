/*
 * Base for exceptions whose message text is localized; it gives subclasses a localization reader
 * and one shared empty instance.
 */
using System.Runtime.Serialization;

using PrilaVia.Utils.Localization;

namespace TellaLin.Interfaces.Core
{
    [System.Serializable()]
    public partial class LocalizedException : TellaLinException
    {
        #region Construction & Destruction

        public LocalizedException() { }
        public LocalizedException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        #endregion

        #region Protected Methods / Properties

        /// <summary>
        /// Evaluated on every access, so GetReader is called on the singleton each time, always for
        /// the "TpClientComponents" set.
        /// </summary>
        protected static ReadLocalization Reader => Localization.Singleton.GetReader("TpClientComponents");

        protected static LocalizedException Template => s_template;
        #endregion

        #region Private Methods / Properties
        /// <summary>
        /// Created once when the type initializes, so Template returns this same instance every
        /// time.
        /// </summary>
        private static readonly LocalizedException s_template = new LocalizedException();
        #endregion
    }
}
