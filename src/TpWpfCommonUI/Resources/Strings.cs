/*
 * Groups the fixed interface texts by screen, and every property returns one constant German
 * string. Each class has a settable Culture, but no text reads it, so setting it changes nothing
 * these getters return. Texts documented as format strings carry a {0} placeholder for
 * string.Format, while the others are shown as they are. Because each getter returns a literal, no
 * text can be changed at run time.
 */
using System.Globalization;

namespace TellaLin.Wpf.Common.UI.Resources
{
    /// <summary>General texts of the common views (stands for the .resx-backed strings class).</summary>
    public class CoreStrings
    {
        /// <summary>
        /// Only stored; every getter below returns the same text whatever culture it holds.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        public static string Yes => "Ja";
        public static string No => "Nein";
        public static string Information => "Information";
        public static string SecurityQuestion => "Sicherheitsabfrage";
        /// <summary>Format string, {0} is the name of the field.</summary>
        public static string MandatoryField => "{0} ist ein Pflichtfeld.";
        /// <summary>Format string, {0} is the path of the file.</summary>
        public static string FileNotFound => "Die Datei {0} wurde nicht gefunden.";
        /// <summary>
        /// A fixed message with no placeholder, so it carries no detail of the failed call.
        /// </summary>
        public static string GenericServiceCallError => "Der Dienst konnte nicht erreicht werden.";
        /// <summary>
        /// Bare unit letters with no spaces or numbers.
        /// </summary>
        public static string Shortcut_Hours => "h";
        public static string Shortcut_Minutes => "m";
        public static string Shortcut_Seconds => "s";
        /// <summary>
        /// These three are complete display texts, not format strings: with no placeholder,
        /// string.Format leaves them unchanged.
        /// </summary>
        public static string Time_Empty => "--:--";
        public static string Time_Less => "< 1m";
        public static string Time_LessZero => "< 0";
        public static string ClassicalTimelineBooking => "Klassische Buchung am Zeitstrahl";
        public static string GridLayout => "Rasteransicht";
    }

    /// <summary>Texts of the logon page.</summary>
    public class StartupUserProfileStrings
    {
        /// <summary>
        /// Stored only, like CoreStrings.Culture.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>Format string, {0} is the name of the application.</summary>
        public static string Startup_DialogTitle => "{0} - Anmeldung";
        public static string Personal_Logon => "Anmeldename";
        public static string Management_Password => "Passwort";
        public static string Management_PasswordRepetitionFails => "Die Passwörter stimmen nicht überein.";
        /// <summary>
        /// Only a message: nothing here enforces the 6 to 20 character rule it states, so the text
        /// must be kept in step with the check that shows it.
        /// </summary>
        public static string NotWellFormedPassword => "Das Passwort muss 6 bis 20 Zeichen lang sein und Klein- und Großbuchstaben sowie eine Ziffer enthalten.";
        /// <summary>
        /// UpdateQuestion and UpdateQuestionTitle form one question-and-caption pair.
        /// </summary>
        public static string UpdateQuestion => "Die Datenbank muss aktualisiert werden. Jetzt aktualisieren?";
        public static string UpdateQuestionTitle => "Datenbank aktualisieren";
        /// <summary>
        /// Three separate license cases: expired trial, expired license, and no free license left
        /// for the profile.
        /// </summary>
        public static string TrialLicenseExpiredInformation => "Ihre Testlizenz ist abgelaufen. Bitte registrieren Sie eine Lizenz.";
        public static string LicenseExpiredInformation => "Ihre Lizenz ist abgelaufen. Bitte registrieren Sie eine neue Lizenz.";
        public static string NoLicenseLeft => "Für Ihr Benutzerprofil ist keine Lizenz mehr frei. Bitte registrieren Sie eine weitere Lizenz.";
        public static string TellaLinPro_Url => "https://example.com/tellalin-pro";
        public static string TellaLinOne_Url => "https://example.com/tellalin-one";
        public static string TellaLinTen_Url => "https://example.com/tellalin-ten";
    }

    /// <summary>Texts of the password pages.</summary>
    public class EnterPasswordStrings
    {
        /// <summary>
        /// Stored only, like CoreStrings.Culture.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        public static string Password => "Passwort";
        public static string PasswordRetest => "Passwort wiederholen";
        /// <summary>
        /// Unlike the other texts here, it states a rule rather than labelling a field.
        /// </summary>
        public static string PasswordMustMatch => "Die Passwörter müssen übereinstimmen.";
    }

    /// <summary>Texts of the logging settings.</summary>
    public class LoggingConfigurationStrings
    {
        /// <summary>
        /// Stored only, like CoreStrings.Culture.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// Reports a failed encryption or decryption of a stored password without saying which step
        /// failed.
        /// </summary>
        public static string RSACrypt_Invalid => "Das gespeicherte Passwort konnte nicht ver- oder entschlüsselt werden.";
        /// <summary>
        /// One text for each level of the GPS tracking setting: not allowed, optional, mandatory.
        /// </summary>
        public static string GPSTracking_Deny => "Nicht erlaubt";
        public static string GPSTracking_Optional => "Optional";
        public static string GPSTracking_Mandatory => "Pflicht";
        public static string List_Digits => "Dezimalstellen";
        public static string List_DoNotRemind => "Nicht erinnern";
        /// <summary>
        /// The minute counts exist only inside these texts. Nothing here maps an entry to a number,
        /// so editing a text changes no reminder interval.
        /// </summary>
        public static string List_Remind15Minutes => "Nach 15 Minuten erinnern";
        public static string List_Remind30Minutes => "Nach 30 Minuten erinnern";
        public static string List_Remind60Minutes => "Nach 60 Minuten erinnern";
        /// <summary>
        /// The no-value partner of List_KarenzzeitXMinutes; that one formats a count, so 5 gives "5
        /// Minuten Karenzzeit".
        /// </summary>
        public static string List_Karenzzeit_keine => "Keine Karenzzeit";
        /// <summary>Format string, {0} is the number of minutes.</summary>
        public static string List_KarenzzeitXMinutes => "{0} Minuten Karenzzeit";
        /// <summary>
        /// As with the reminders, the waits (immediately, 5, 10, 15 or 30 minutes, 6 hours) exist
        /// only as text.
        /// </summary>
        public static string List_LockDirectClose => "Sofort sperren";
        public static string List_LockWait5Minutes => "Nach 5 Minuten sperren";
        public static string List_LockWait10Minutes => "Nach 10 Minuten sperren";
        public static string List_LockWait15Minutes => "Nach 15 Minuten sperren";
        public static string List_LockWait30Minutes => "Nach 30 Minuten sperren";
        public static string List_LockWait6Hours => "Nach 6 Stunden sperren";
        /// <summary>
        /// List_RecordingModeOrwell is the fullest of the three recording-mode texts: simple,
        /// extended, complete.
        /// </summary>
        public static string List_RecordingModeSimple => "Einfach";
        public static string List_RecordingModeComplex => "Erweitert";
        public static string List_RecordingModeOrwell => "Vollständig";
    }

    /// <summary>Texts of the document views.</summary>
    public class DocumentsView
    {
        /// <summary>
        /// Stored only, like CoreStrings.Culture.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// Label for documents that fit no other type.
        /// </summary>
        public static string OtherDocType => "Sonstige";
        public static string DeleteFile => "Datei löschen";
        /// <summary>Format string, {0} is the name of the file.</summary>
        public static string DeleteFileQuestion => "Soll die Datei {0} gelöscht werden?";
        public static string DeleteFolder => "Ordner löschen";
        /// <summary>Format string, {0} is the name of the folder.</summary>
        public static string DeleteFolderQuestion => "Soll der Ordner {0} gelöscht werden?";
        /// <summary>
        /// A second line shown with DeleteFolderQuestion; it has no placeholder of its own.
        /// </summary>
        public static string DeleteFolderQuestionHint => "Alle Dateien im Ordner werden ebenfalls gelöscht.";
        public static string Update => "Aktualisieren";
        /// <summary>
        /// Asks whether files are replaced, as a follow-up to the Update action.
        /// </summary>
        public static string UpdateWithFiles => "Sollen die Dateien ersetzt werden?";
        /// <summary>Format string, {0} is the largest allowed size in MB.</summary>
        public static string MaxFileSizeExceededException => "Die Datei ist größer als {0} MB.";
    }
}
