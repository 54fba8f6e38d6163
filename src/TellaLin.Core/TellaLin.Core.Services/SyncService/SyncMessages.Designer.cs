namespace TellaLin.Core.Services.SyncService {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class SyncMessages {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        private static System.Collections.Generic.Dictionary<string, string> resourceDictionary;

        static SyncMessages() {
            resourceDictionary = loadCsvData();
        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public SyncMessages() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TellaLin.Core.Services.SyncService.SyncMessages", typeof(SyncMessages).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        private static string GetPath() {
            string csvPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                                          + @"\TellaLin\Translations",
                                          System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".csv");

            return csvPath;
        }

        public static Dictionary<string, string> loadCsvData() {
            System.Text.RegularExpressions.Regex CSVParser =
                new System.Text.RegularExpressions.Regex("((?<=^|;)(?<field>)(?=;|$)|" + "(?<field>[^\";\\r\\n]+)|\"(?<field>([^\"]|\"\")*)\")" + "(;|(?<rowbreak>\\r\\n|\\n|$))",
                                                         System.Text.RegularExpressions.RegexOptions.Compiled);
            var trimDelimiters = new[] { ';', '\"' };
            Dictionary<string, string> result = new Dictionary<string, string>();

            if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\TellaLin\Translations")) {
                if (!File.Exists(GetPath()))
                    return result;

                using (StreamReader sr = new StreamReader(GetPath())) {
                    while (!sr.EndOfStream) {
                        string Line = sr.ReadLine();
                        List<string> Values = new List<string>(CSVParser.Matches(Line).Cast<System.Text.RegularExpressions.Match>().Select(m => m.Value.Trim(trimDelimiters)).ToList());
                        if (Values[0].Substring(Values[0].LastIndexOf('/') + 1) != nameof(SyncMessages))
                            continue;

                        switch (System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName) {
                            case "de":
                                if (Values.Count > 3) result[Values[1]] = Values[3];
                                break;
                            case "fr":
                                if (Values.Count > 4) result[Values[1]] = Values[4];
                                break;
                            default:
                                if (Values.Count > 2) result[Values[1]] = Values[2];
                                break;
                        }
                    }
                return result;

                }
            }
            return result;
        }

        /// <summary>
        ///   Looks up a localized string similar to The email is mandatory (concerns tasks: &apos;{0}&apos;)!.
        /// </summary>
        public static string EmailIsMandatory {
            get {
                if (resourceDictionary.TryGetValue(nameof(EmailIsMandatory), out string value) && value != string.Empty)
                    return value;
                else
                    return ResourceManager.GetString(nameof(EmailIsMandatory), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Circular reference detected: {0}.
        /// </summary>
        public static string CircularReferenceDetected {
            get {
                if (resourceDictionary.TryGetValue(nameof(CircularReferenceDetected), out string value) && value != string.Empty)
                    return value;
                else
                    return ResourceManager.GetString(nameof(CircularReferenceDetected), resourceCulture);
            }
        }
    }
}
