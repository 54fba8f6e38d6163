/*
 * Keeps the application's language as a Windows LCID in the "Localization" section. The
 * constructor reads it into a CultureInfo, and setting Culture stores the new LCID right away.
 */
using System;
using System.Globalization;

namespace TellaLin.Registry{
    /// <summary>
    /// This class handles access to registry for language settings
    /// </summary>
    public class RegLocalization : RegistryBase{
        #region DataMember
        private CultureInfo culture;
        #endregion

        /// <summary>
        /// Ctor - passing only the valueKey to the base class
        /// </summary>
        public RegLocalization()
            : base("Localization"){
            ReadEntries();
        }

        /// <summary>
        /// Read languages settings
        /// </summary>
        protected void ReadEntries(){
            try{
                // A default of -1 stands for a missing or unparsable entry and leaves Culture
                // null.
                int lcid = GetInteger("Language",-1);
                if (lcid >= 0){
                    culture = new CultureInfo(lcid);
                }else{
                    culture = null;
                }
                
            }catch (ArgumentException){
                culture = null;
            }
        }

        /// <summary>
        /// Property that provides the Culture ( the language settings of the application)
        /// </summary>
        public CultureInfo Culture{
            get { return culture; }
            set{
                culture = value;
                // Written at once, so no separate save step exists for the language.
                SetInteger("Language", culture.LCID);                
            }
        }
    }
}
