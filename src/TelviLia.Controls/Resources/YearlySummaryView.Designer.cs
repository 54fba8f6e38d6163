namespace TellaLin.TelviLia.Controls.Resources {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert.
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class YearlySummaryView {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal YearlySummaryView() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TellaLin.TelviLia.Controls.Resources.YearlySummaryView", typeof(YearlySummaryView).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungssuchen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        public static string Working_AdditionalLeave {
            get {
                return ResourceManager.GetString("Working_AdditionalLeave", resourceCulture);
            }
        }
        
        public static string Working_AnnualLeave {
            get {
                return ResourceManager.GetString("Working_AnnualLeave", resourceCulture);
            }
        }
        
        public static string Working_Days {
            get {
                return ResourceManager.GetString("Working_Days", resourceCulture);
            }
        }
        
        public static string Working_Hours {
            get {
                return ResourceManager.GetString("Working_Hours", resourceCulture);
            }
        }
        
        public static string Working_LeaveBase {
            get {
                return ResourceManager.GetString("Working_LeaveBase", resourceCulture);
            }
        }
        
        public static string Working_LeaveCalculation {
            get {
                return ResourceManager.GetString("Working_LeaveCalculation", resourceCulture);
            }
        }
        
        public static string Working_LeaveCalculation1 {
            get {
                return ResourceManager.GetString("Working_LeaveCalculation1", resourceCulture);
            }
        }
        
        public static string Working_LeaveCarry {
            get {
                return ResourceManager.GetString("Working_LeaveCarry", resourceCulture);
            }
        }
        
        public static string Working_LeaveCarryItm {
            get {
                return ResourceManager.GetString("Working_LeaveCarryItm", resourceCulture);
            }
        }
        
        public static string Working_LeaveDays {
            get {
                return ResourceManager.GetString("Working_LeaveDays", resourceCulture);
            }
        }
        
        public static string Working_LeaveEntitlement {
            get {
                return ResourceManager.GetString("Working_LeaveEntitlement", resourceCulture);
            }
        }
        
        public static string Working_LeaveExpiration {
            get {
                return ResourceManager.GetString("Working_LeaveExpiration", resourceCulture);
            }
        }
        
        public static string Working_LeaveExpirationItm {
            get {
                return ResourceManager.GetString("Working_LeaveExpirationItm", resourceCulture);
            }
        }
        
        public static string Working_LeaveHours {
            get {
                return ResourceManager.GetString("Working_LeaveHours", resourceCulture);
            }
        }
        
        public static string Working_LeaveInstantExpires {
            get {
                return ResourceManager.GetString("Working_LeaveInstantExpires", resourceCulture);
            }
        }
        
        public static string Working_LeaveNeverExpires {
            get {
                return ResourceManager.GetString("Working_LeaveNeverExpires", resourceCulture);
            }
        }
        
        public static string Working_LeavePerDay {
            get {
                return ResourceManager.GetString("Working_LeavePerDay", resourceCulture);
            }
        }
    }
}
