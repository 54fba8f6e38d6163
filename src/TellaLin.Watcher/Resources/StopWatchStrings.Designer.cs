namespace TellaLin.Watcher.Resources {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um Änderungen hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class StopWatchStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal StopWatchStrings() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TellaLin.Watcher.Resources.StopWatchStrings", typeof(StopWatchStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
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
        
        public static string AccountNotSecured {
            get {
                return ResourceManager.GetString("AccountNotSecured", resourceCulture);
            }
        }
        
        public static string AppBar_CancelDelete {
            get {
                return ResourceManager.GetString("AppBar_CancelDelete", resourceCulture);
            }
        }
        
        public static string AppBar_DeleteTimeEntries {
            get {
                return ResourceManager.GetString("AppBar_DeleteTimeEntries", resourceCulture);
            }
        }
        
        public static string AppBar_NewTimeEntry {
            get {
                return ResourceManager.GetString("AppBar_NewTimeEntry", resourceCulture);
            }
        }
        
        public static string AppBar_PauseRecording {
            get {
                return ResourceManager.GetString("AppBar_PauseRecording", resourceCulture);
            }
        }
        
        public static string AppBar_StartRecording {
            get {
                return ResourceManager.GetString("AppBar_StartRecording", resourceCulture);
            }
        }
        
        public static string AppBar_StopRecording {
            get {
                return ResourceManager.GetString("AppBar_StopRecording", resourceCulture);
            }
        }
        
        public static string CancelledBecauseOfTimeConstraints {
            get {
                return ResourceManager.GetString("CancelledBecauseOfTimeConstraints", resourceCulture);
            }
        }
        
        public static string Customer {
            get {
                return ResourceManager.GetString("Customer", resourceCulture);
            }
        }
        
        public static string DailyWorkingTime {
            get {
                return ResourceManager.GetString("DailyWorkingTime", resourceCulture);
            }
        }
        
        public static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        public static string Menu_CancelRecording {
            get {
                return ResourceManager.GetString("Menu_CancelRecording", resourceCulture);
            }
        }
        
        public static string Menu_ChangePassword {
            get {
                return ResourceManager.GetString("Menu_ChangePassword", resourceCulture);
            }
        }
        
        public static string Menu_Configuration {
            get {
                return ResourceManager.GetString("Menu_Configuration", resourceCulture);
            }
        }
        
        public static string Menu_DisplaySettings {
            get {
                return ResourceManager.GetString("Menu_DisplaySettings", resourceCulture);
            }
        }
        
        public static string Menu_EditProjects {
            get {
                return ResourceManager.GetString("Menu_EditProjects", resourceCulture);
            }
        }
        
        public static string Menu_ReLogon {
            get {
                return ResourceManager.GetString("Menu_ReLogon", resourceCulture);
            }
        }
        
        public static string Menu_StartTellaLin {
            get {
                return ResourceManager.GetString("Menu_StartTellaLin", resourceCulture);
            }
        }
        
        public static string Menu_UpdateContext {
            get {
                return ResourceManager.GetString("Menu_UpdateContext", resourceCulture);
            }
        }
        
        public static string Menu_UserManual {
            get {
                return ResourceManager.GetString("Menu_UserManual", resourceCulture);
            }
        }
        
        public static string MissingHours {
            get {
                return ResourceManager.GetString("MissingHours", resourceCulture);
            }
        }
        
        public static string Overtime {
            get {
                return ResourceManager.GetString("Overtime", resourceCulture);
            }
        }
        
        public static string Project {
            get {
                return ResourceManager.GetString("Project", resourceCulture);
            }
        }
        
        public static string ProjectSelection {
            get {
                return ResourceManager.GetString("ProjectSelection", resourceCulture);
            }
        }
        
        public static string RemainingLeave {
            get {
                return ResourceManager.GetString("RemainingLeave", resourceCulture);
            }
        }
        
        public static string RemoveCustomer {
            get {
                return ResourceManager.GetString("RemoveCustomer", resourceCulture);
            }
        }
        
        public static string RemoveTasks {
            get {
                return ResourceManager.GetString("RemoveTasks", resourceCulture);
            }
        }
        
        public static string SelectCustomer {
            get {
                return ResourceManager.GetString("SelectCustomer", resourceCulture);
            }
        }
        
        public static string SubTitle {
            get {
                return ResourceManager.GetString("SubTitle", resourceCulture);
            }
        }
        
        public static string TapHereToEditDescription {
            get {
                return ResourceManager.GetString("TapHereToEditDescription", resourceCulture);
            }
        }
        
        public static string Task {
            get {
                return ResourceManager.GetString("Task", resourceCulture);
            }
        }
        
        public static string TaskSelection {
            get {
                return ResourceManager.GetString("TaskSelection", resourceCulture);
            }
        }
        
        public static string TimeRecording_Paused {
            get {
                return ResourceManager.GetString("TimeRecording_Paused", resourceCulture);
            }
        }
        
        public static string TimeRecording_Start {
            get {
                return ResourceManager.GetString("TimeRecording_Start", resourceCulture);
            }
        }
        
        public static string TimeRecording_TapHereToEditDescription {
            get {
                return ResourceManager.GetString("TimeRecording_TapHereToEditDescription", resourceCulture);
            }
        }
        
        public static string TimeRecording_TimeToStart {
            get {
                return ResourceManager.GetString("TimeRecording_TimeToStart", resourceCulture);
            }
        }
        
        public static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        public static string ToolTip_NotActivated {
            get {
                return ResourceManager.GetString("ToolTip_NotActivated", resourceCulture);
            }
        }
        
        public static string ToolTip_Pause {
            get {
                return ResourceManager.GetString("ToolTip_Pause", resourceCulture);
            }
        }
        
        public static string ToolTip_Project {
            get {
                return ResourceManager.GetString("ToolTip_Project", resourceCulture);
            }
        }
        
        public static string ToolTip_Working {
            get {
                return ResourceManager.GetString("ToolTip_Working", resourceCulture);
            }
        }
        
        public static string WorkingTime {
            get {
                return ResourceManager.GetString("WorkingTime", resourceCulture);
            }
        }
    }
}
