namespace TellaLin.UIDataModel.Resources
{
    /// <summary>Column texts of the project reports (stands for the .resx-backed class).</summary>
    public class ReportProjectRes
    {
        public static string Account => "Konto";
        public static string AvailableWork => "Verfügbare Arbeitszeit";
        public static string ContractId => "Vertragsnummer";
        public static string CostCenter => "Kostenstelle";
        public static string Currency => "Währung";
        public static string CustomerName => "Kunde";
        public static string DontInheritCommonTasks => "Allgemeine Tätigkeiten nicht erben";
        public static string EndDate => "Enddatum";
        public static string FurtherAccountingDetails => "Weitere Abrechnungsangaben";
        public static string HoursWorked => "Geleistete Stunden";
        public static string IsOrderBased => "Auftragsbezogen";
        public static string IsProjectMaxWorkingTimeExceedable => "Maximale Arbeitszeit überschreitbar";
        public static string IsProjectTimeLimited => "Zeitlich begrenzt";
        public static string IsProjectTimeSet => "Projektzeit festgelegt";
        public static string OrderType => "Auftragsart";
        public static string ParentProjectName => "Übergeordnetes Projekt";
        public static string PlaceOfServiceProvision => "Ort der Leistungserbringung";
        public static string PrivatePool => "Privater Pool";
        public static string ProjectAvailability => "Verfügbarkeit";
        public static string ProjectCode => "Projektcode";
        public static string ProjectDescription => "Projektbeschreibung";
        public static string ProjectDisplayName => "Anzeigename";
        public static string ProjectLifeCycle => "Lebenszyklus";
        public static string ProjectMembersCount => "Anzahl Mitglieder";
        public static string ProjectName => "Projekt";
        public static string ProjectOwner => "Projektleiter";
        public static string ProjectPricePerHour => "Stundensatz";
        public static string ProjectState => "Projektstatus";
        public static string ProjectStateDescription => "Statusbeschreibung";
        public static string RedTrafficLight => "Ampel rot";
        public static string RoundPrecisionInMinutes => "Rundung in Minuten";
        public static string Rounding => "Rundung";
        public static string ScheduledWork => "Geplante Arbeitszeit";
        public static string SharedPool => "Gemeinsamer Pool";
        public static string StartDate => "Startdatum";
        public static string Tasks => "Tätigkeiten";
        public static string Vat => "MwSt.";
        public static string YellowTrafficLight => "Ampel gelb";
    }

    /// <summary>Column texts of the user reports; a key without a property is shown as is.</summary>
    public class ReportUserRes
    {
    }

    /// <summary>Column texts of the salary export columns; a key without a property is shown as is.</summary>
    public class ReportSalaryExportRes
    {
    }

    /// <summary>Column texts of the user group reports; a key without a property is shown as is.</summary>
    public class ReportUserGroupRes
    {
    }
}
