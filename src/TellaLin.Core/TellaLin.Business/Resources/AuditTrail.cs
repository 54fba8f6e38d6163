namespace TellaLin.Business.Resources
{
    /// <summary>
    /// Texts of the audit trail and its mails (stands for the .resx-backed strings class).
    /// </summary>
    public class AuditTrail
    {
        internal AuditTrail()
        {
        }

        public static string AuditTitle => "TellaLin Änderungsprotokoll";

        public static string FollowingChanges => "Folgende Änderungen wurden vorgenommen:";

        public static string NewObj => "Neu";

        public static string EditObj => "Geändert";

        public static string DelObj => "Gelöscht";

        public static string Project => "Projekt";

        public static string ProjectUserRelation => "Projektmitglied";

        public static string Task => "Tätigkeit";

        public static string TimeEntry => "Zeiteintrag";

        public static string TimeEntryDescription => "Beschreibung des Zeiteintrags:";

        public static string Property => "Eigenschaft";

        public static string OldValue => "Alter Wert";

        public static string NewValue => "Neuer Wert";

        public static string Yes => "Ja";

        public static string No => "Nein";

        /// <summary>Format string: {0} start, {1} project, {2} "/" before {3} the task, {4} ForCustomer before {5} the customer.</summary>
        public static string ForEntry => "Eintrag vom {0} ({1}{2}{3}{4}{5})";

        public static string ForCustomer => ", Kunde ";
    }
}
