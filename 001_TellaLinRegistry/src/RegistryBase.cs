/*
 * Despite the Registry names, every setting lives in the INI file TellaLin.ini beside the running
 * executable, read and written through the Win32 GetPrivateProfileString and
 * WritePrivateProfileString calls. A subclass passes its section name to the constructor, and all
 * typed getters and setters use that section. Reads go through GetString, which returns trimmed
 * text or an empty string. The typed getters parse that text and fall back to the caller's default
 * on empty or unparsable text. Writes always go through WriteString as text, and each call touches
 * the file at once, with no caching.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TellaLin.Registry{
    /// <summary>
    /// Base for the settings classes above; each one chooses its section once through this
    /// constructor and then uses the protected get and set helpers.
    /// </summary>
    public class RegistryBase{
        #region DataMember
        /// <summary>
        /// The INI section name, set once in the constructor and used by every read and write.
        /// </summary>
        private string category;
        #endregion

        #region API-Calls
        /// <summary>
        /// Unicode variant of the profile read call; it returns the number of characters copied
        /// into lpReturnString.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint="GetPrivateProfileStringW", ExactSpelling=true,CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.StdCall)]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, string lpReturnString, int nSize, string lpFilename);

        /// <summary>
        /// Unicode variant of the profile write call, used by WriteString for every setter.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint="WritePrivateProfileStringW", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.StdCall)]
        private static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFilename);
        #endregion
        /// <summary>
        /// Ctor for Registry classes - each specialized registry class has to call the ctor of RegistryBase 
        /// with its specific valueKey to read and write the correct entries in the registry
        /// </summary>
        /// <param name="pValueKey">valueKey : key for registry entries</param>
        protected RegistryBase(string pValueKey){
            category = pValueKey;
        }

        #region Get Methods
        /// <summary>
        /// Reads a string from the registry
        /// </summary>
        /// <param name="key">the key which entry has to be read</param>
        /// <returns>value of entry; if entry is not registered the method returns an empty string</returns>
        protected string GetString(string key){
            // The API writes into this 1000-character buffer, and 999 is passed as its size, so
            // longer values come back cut short.
            string buff = new string(' ',1000);
            // The path is rebuilt on each call from the executable's folder, so the file location
            // does not depend on the working directory.
            string dir = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + @"\";
            GetPrivateProfileString(category,key,"",buff, 999, dir + "TellaLin.ini");
            // The API ends the text with a NUL; everything after it is leftover space padding and
            // is cut off.
            if (buff.IndexOf('\0') >= 0){
                buff = buff.Substring(0,buff.IndexOf('\0'));
            }
            // Trim removes leading and trailing spaces, so such spaces cannot be stored. A missing
            // key yields "" through the empty default passed above.
            return buff.Trim();
        }

        /// <summary>
        /// Reads a string from th registry
        /// </summary>
        /// <param name="key">the key which entry has to be read</param>
        /// <param name="defaultValue">the default value to be returned, if no value is found</param>
        /// <returns>value of entry; if entry is not registered the passed defaultValue is returned</returns>
        protected string GetString(string key, string defaultValue){
            string result = GetString(key);
            // An entry that exists but is empty also returns the default.
            if (!string.IsNullOrEmpty(result))return result;
            return defaultValue;
        }

        /// <summary>
        /// Reads a long value from the registry
        /// </summary>
        /// <param name="name">the key which entry has to be read</param>
        /// <param name="defaultValue">the default value to be returned, if no value is found</param>
        /// <returns>value of entry; if entry is not registered the passed defaultValue is returned</returns>
        protected long GetLong(string name, long defaultValue){
            try{
                string value = GetString(name);
                if (value == string.Empty) return defaultValue;
                // Example: "12345" parses to 12345, while "abc" or a value beyond the Int64 range
                // throws, is caught, and returns the default.
                return (long) Int64.Parse(value);
            }
            catch (Exception){
                return defaultValue;
            }
        }

        /// <summary>
        /// Reads an integer value from th registry
        /// </summary>
        /// <param name="name">the key which entry has to be read</param>
        /// <param name="defaultValue">the default value to be returned, if no value is found</param>
        /// <returns>value of entry; if entry is not registered the passed defaultValue is returned</returns>
        protected int GetInteger(string name, int defaultValue){
            try{
                string value = GetString(name);
                if (value == string.Empty) return defaultValue;
                // Same pattern for Int32: "42" gives 42, while "4.2" or "3000000000" falls into
                // the catch and returns the default.
                return Int32.Parse(value);
            }
            catch (Exception){
                return defaultValue;
            }
        }

        /// <summary>
        /// Reads a boolean value from the registry
        /// </summary>
        /// <param name="name">the key which entry has to be read</param>
        /// <param name="defaultValue">the default value to be returned, if no value is found</param>
        /// <returns>value of entry; if entry is not registered the passed defaultValue is returned</returns>
        protected bool GetBoolean(string name, bool defaultValue){
            try{
                string value = GetString(name);
                if (value == string.Empty) return defaultValue;
                // Boolean.Parse accepts "True" or "false" in any case, matching what SetBoolean
                // writes; "1" or "yes" returns the default.
                return Boolean.Parse(value);
            }
            catch (Exception){
                return defaultValue;
            }
        }
        #endregion

        #region Write Methods
        /// <summary>
        /// Stores an integer value in the registry
        /// </summary>
        /// <param name="name">the key where the value will be stored</param>
        /// <param name="intValue">the value to be stored</param>
        protected void SetInteger(string name, int intValue){
            // Integers are written as decimal text with ToString, which GetInteger parses back.
            WriteString(name, intValue.ToString());
        }

        /// <summary>
        /// Stores a long value in th registry
        /// </summary>
        /// <param name="name">the key where the value will be stored</param>
        /// <param name="longValue">the value to be stored</param>
        protected void SetLong(string name, long longValue){
            WriteString(name, longValue.ToString());
        }

        /// <summary>
        /// Stores a boolean value in the registry
        /// </summary>
        /// <param name="name">the key where the value will be stored</param>
        /// <param name="boolValue">the value to be stored</param>
        protected void SetBoolean(string name, bool boolValue){
            // bool.ToString gives "True" or "False", which GetBoolean reads back.
            WriteString(name, boolValue.ToString());
        }

        /// <summary>
        /// Stores a string in the registry
        /// </summary>
        /// <param name="key">the key where the value will be stored</param>
        /// <param name="keyValue">the value to be stored</param>
        protected void WriteString(string key, string keyValue){
            string dir = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + @"\";
            // Writes key=value under the section, creating the file and section if they do not
            // exist yet.
            WritePrivateProfileString(category,key,keyValue, dir + "TellaLin.ini");
        }

        #endregion
    }
}
