// Texts of the client screens (035), read through these classes; no .resx file holds them.
namespace TellaLin.TelviLia.Controls.Resources
{
    /// <summary>
    /// Each property here and in the classes below is an expression-bodied getter that returns a
    /// fixed English literal, so every read yields the same interned string and no text depends on
    /// the current UI culture.
    /// </summary>
    public static class DatevView
    {
        public static string AccountendNo => "Accountend no";

        public static string AfterCalculation => "After calculation";

        public static string ClientNo => "Client no";

        /// <summary>
        /// Same text as InSoftwareView.NoUserWithPersonellNumber, but a separate property, so
        /// changing one leaves the other screen's text as it is.
        /// </summary>
        public static string NoUserWithPersonellNumber => "No user with personell number";

        public static string Preview => "Preview";

        public static string PreviousMonthCorrection => "Previous month correction";

        /// <summary>
        /// Returns "All members" in the plural, while LexwareView and InSoftwareView return "All
        /// member"; each screen shows the text of its own class.
        /// </summary>
        public static string AllMember => "All members";
    }

    /// <summary>
    /// Texts for the holiday screens: dialog titles for adding and editing countries and regions,
    /// field labels, and captions for named holidays and for holiday kinds.
    /// </summary>
    public static class Holidays
    {
        public static string AddNewCountry => "Add new country";

        public static string AddNewRegion => "Add new region";

        public static string Ascension => "Ascension";

        public static string AshWednesday => "Ash wednesday";

        public static string CorpusChristi => "Corpus christi";

        public static string Country => "Country";

        /// <summary>
        /// Only a label text; it holds no address.
        /// </summary>
        public static string DownloadUrl => "Download url";

        public static string EasterDay => "Easter day";

        public static string EasterMonday => "Easter monday";

        public static string EditCountry => "Edit country";

        public static string EditRegion => "Edit region";

        public static string FixHoliday => "Fix holiday";

        public static string GoodFriday => "Good friday";

        public static string Name => "Name";

        public static string NumberedWeekday => "Numbered weekday";

        public static string Pentecost => "Pentecost";

        public static string Region => "Region";

        public static string ShroveTuesday => "Shrove tuesday";

        public static string WeekdayAfterDate => "Weekday after date";

        public static string WeekdayAfterHoliday => "Weekday after holiday";
    }

    /// <summary>
    /// Two labels for the info screen, read like all others as constant strings.
    /// </summary>
    public static class InfoView
    {
        public static string EMailContent => "Email content";

        public static string URLContent => "Urlcontent";
    }

    /// <summary>
    /// Texts for the project and task screens: life-cycle states, booking types, restrictions,
    /// export labels and delete confirmations.
    /// </summary>
    public static class ProjectTasksView
    {
        public static string Absence => "Absence";

        public static string CommonTaskFileName => "Common task file name";

        public static string DrivingTime => "Driving time";

        public static string Leave => "Leave";

        public static string LifeCycle_Deleted => "Life cycle deleted";

        public static string LifeCycle_InPlanning => "Life cycle in planning";

        public static string LifeCylce_ActiveChildProjects => "Life cylce active child projects";

        public static string LifeCylce_Done => "Life cylce done";

        public static string NoRestriction => "No restriction";

        public static string OnCallService => "On call service";

        /// <summary>
        /// Holds one format placeholder, so it must go through string.Format:
        /// string.Format(OtherTypeNo, 7) gives "Other type no: 7", and a call without an argument
        /// throws FormatException.
        /// </summary>
        public static string OtherTypeNo => "Other type no: {0}";

        public static string OvertimeCompensation => "Overtime compensation";

        public static string ProjectFileName => "Project file name";

        public static string ProjectId => "Project id";

        public static string ProjectLifeCycle => "Project life cycle";

        public static string ProjectTaskFileName => "Project task file name";

        public static string ProjectUserFileName => "Project user file name";

        /// <summary>
        /// The singular and plural questions carry no placeholder and no question mark, so no
        /// project name is inserted into them.
        /// </summary>
        public static string ReallyDeleteProject => "Really delete project";

        public static string ReallyDeleteProjects => "Really delete projects";

        public static string SelfDefinedRestriction => "Self defined restriction";

        public static string Sickness => "Sickness";

        public static string SicknessNotPaid => "Sickness not paid";

        public static string SpecialLeave => "Special leave";

        public static string TargetTimeRestriction => "Target time restriction";

        public static string TaskBooking => "Task booking";

        public static string TaskName => "Task name";

        public static string WorkTime => "Work time";
    }

    /// <summary>
    /// Texts for the user profile screen: management right levels, the title and the confirmations
    /// for firing, rehiring and deleting a user.
    /// </summary>
    public static class UserProfileView
    {
        /// <summary>
        /// A static auto-property shared by the whole process; it is null until some caller assigns
        /// it.
        /// </summary>
        public static System.Globalization.CultureInfo Culture { get; set; }

        public static string AdminSetCoreTimesQuestion => "Admin set core times?";

        public static string AdminSetCoreTimesTitle => "Admin set core times";

        public static string Management_Admin => "Management admin";

        public static string Management_Edit => "Management edit";

        public static string Management_Full => "Management full";

        public static string Management_HumanResource => "Management human resource";

        public static string Management_PrivacyOfficer => "Management privacy officer";

        public static string Management_View => "Management view";

        public static string Personal_NoCountry => "Personal no country";

        /// <summary>
        /// One placeholder: string.Format(UserProfileTitle, "admin") gives "User profile: admin".
        /// </summary>
        public static string UserProfileTitle => "User profile: {0}";

        /// <summary>
        /// Each question pairs with the caption below it: Fire, Rehire and Delete each have a
        /// question and a caption.
        /// </summary>
        public static string FireQuestion => "Do you really want to fire this user?";

        public static string FireUserProfile => "Fire user";

        public static string RehireQuestion => "Do you really want to rehire this user?";

        public static string RehireUserProfile => "Rehire user";

        public static string DeleteQuestion => "Do you really want to delete this user?";

        public static string DeleteUserProfile => "Delete user";
    }

    /// <summary>
    /// Labels for the upgrade offer form: contact fields and the send states.
    /// </summary>
    public static class UpgradeOffer
    {
        public static string AutomaticSend => "Automatic send";

        public static string Email => "Email";

        public static string ErrorSend => "Error send";

        public static string Fullname => "Fullname";

        public static string ManualSend => "Manual send";

        public static string NoUpgradeNecessary => "No upgrade necessary";

        public static string Phone => "Phone";

        public static string Title => "Title";
    }

    /// <summary>
    /// A one-text class; its AllMember has the same wording as InSoftwareView.AllMember but is read
    /// separately.
    /// </summary>
    public static class LexwareView
    {
        public static string AllMember => "All member";
    }

    public static class InSoftwareView
    {
        public static string AllMember => "All member";

        /// <summary>
        /// Two placeholders filled in order: string.Format(DefaultFileName, "A", "B") gives
        /// "InSoftware_A_B"; no extension is added here.
        /// </summary>
        public static string DefaultFileName => "InSoftware_{0}_{1}";

        public static string ExportFilter => "Export filter";

        public static string NoProjectsFound => "No projects found";

        public static string NoUserWithPersonellNumber => "No user with personell number";
    }

    /// <summary>
    /// Texts for the branch screens; the create and edit titles and delete questions follow the
    /// same pattern as DepartmentView.
    /// </summary>
    public static class BranchView
    {
        public static string BranchExportFile => "Branch export file";

        public static string BranchLeader => "Branch leader";

        public static string BranchName => "Branch name";

        public static string CreateTitle => "Create";

        /// <summary>
        /// One placeholder for a single branch: string.Format(DeleteBranchQuestion, "North") gives
        /// "Delete branch North?", while the plural form below takes no argument.
        /// </summary>
        public static string DeleteBranchQuestion => "Delete branch {0}?";

        public static string DeleteBranchesQuestion => "Delete branches?";

        public static string EditBranchTitle => "Edit branch";
    }

    public static class DepartmentView
    {
        /// <summary>
        /// Static and settable like UserProfileView.Culture, null until assigned.
        /// </summary>
        public static System.Globalization.CultureInfo Culture { get; set; }

        public static string CreateTitle => "Create";

        /// <summary>
        /// Same one-placeholder pattern as DeleteBranchQuestion; the plural question below takes no
        /// argument.
        /// </summary>
        public static string DeleteDepartmentQuestion => "Delete department {0}?";

        public static string DeleteDepartmentsQuestion => "Delete departments?";

        public static string DepartmentExportFile => "Department export file";

        public static string DepartmentLeader => "Department leader";

        public static string DepartmentName => "Department name";

        public static string EditDepartmentTitle => "Edit department";
    }

    /// <summary>
    /// Display names for license kinds; they are captions only and carry no license value.
    /// </summary>
    public static class LicenseManagement
    {
        public static string Digital => "Digital";

        public static string FullOnline => "Full online";

        public static string FullStudio => "Full studio";

        public static string FullTerminal => "Full terminal";

        public static string FullTpBI => "Full tp bi";

        public static string FullTpPro => "Full tp pro";

        public static string FullWatcher => "Full watcher";

        public static string OnlineOnly => "Online only";

        public static string PzeTerminalLight => "Pze terminal light";

        public static string StudioOnly => "Studio only";

        public static string Unlimited => "Unlimited";

        public static string WatcherOnly => "Watcher only";
    }

    /// <summary>
    /// Texts for the custom field editor: field type captions with the FieldType_ prefix,
    /// validation messages and column labels.
    /// </summary>
    public static class CustomFieldsView
    {
        public static string DeleteSelectedFields => "Delete selected fields";

        /// <summary>
        /// One placeholder for the clashing name: string.Format(DuplicatePropertyNames, "Size")
        /// gives "Duplicate property name: Size".
        /// </summary>
        public static string DuplicatePropertyNames => "Duplicate property name: {0}";

        public static string FieldName => "Field name";

        public static string FieldType_Boolean => "Boolean";

        public static string FieldType_Date => "Date";

        public static string FieldType_DateTime => "Date time";

        public static string FieldType_Decimal => "Decimal";

        public static string FieldType_Integer => "Integer";

        public static string FieldType_MultiSelection => "Multi selection";

        public static string FieldType_Multiline => "Multiline text";

        public static string FieldType_SingleSelection => "Single selection";

        public static string FieldType_Text => "Text";

        public static string FieldType_Time => "Time";

        public static string FieldType_TimeSpan => "Time span";

        public static string Group => "Group";

        public static string InvalidKey => "Invalid key";

        public static string InvalidPropertyName => "Invalid property name";

        public static string PropertyName => "Property name";
    }

    /// <summary>
    /// Texts for the update window: check, download and version states.
    /// </summary>
    public static class UpdateWindowResources
    {
        /// <summary>
        /// Ends without a trailing space, so text joined directly after it runs on without a gap:
        /// "Check for" + "X" gives "Check forX".
        /// </summary>
        public static string CheckForPrefix => "Check for";

        public static string DownloadComplete => "Download complete";

        /// <summary>
        /// Two placeholders separated by one space and filled in argument order:
        /// string.Format(Downloading, "a", "b") gives "Downloading a b".
        /// </summary>
        public static string Downloading => "Downloading {0} {1}";

        public static string NewVersionAvailable => "New version available";

        public static string NewerVersionInstalled => "Newer version installed";

        public static string NoUpdateAvailable => "No update available";

        public static string UpgradeIsNeeded => "Upgrade is needed";

        public static string UpgradeIsSoonAvailable => "Upgrade is soon available";

        public static string Version => "Version";
    }

    /// <summary>
    /// Captions for the binding states of a mobile client, plus the disconnect action and its
    /// confirmation.
    /// </summary>
    public static class MobileSync
    {
        public static string Binding_BoundToDevice => "Bound to device";

        public static string Binding_BoundToOtherDevice => "Bound to other device";

        public static string Binding_BoundToThisDevice => "Bound to this device";

        public static string Binding_NotRegistered => "Not registered";

        public static string Binding_Registered => "Registered";

        public static string Binding_WaitingForConfirmation => "Waiting for confirmation";

        public static string DisconnectClient => "Disconnect client";

        public static string ReallyDisconnect => "Really disconnect";
    }

    /// <summary>
    /// Captions for change markers.
    /// </summary>
    public static class ChangeMarkerView
    {
        public static string Important => "Important";

        public static string NotInvoiced => "Not invoiced";

        public static string OnSite => "On site";

        public static string Paid => "Paid";
    }

    /// <summary>
    /// Precision choices as English words, not digits, so no numeric value can be read from these
    /// strings.
    /// </summary>
    public static class PrecisionRes
    {
        public static string Fifteen => "Fifteen";

        public static string Five => "Five";

        public static string Minute => "Minute";

        public static string Six => "Six";

        public static string Ten => "Ten";

        public static string Thirty => "Thirty";

        public static string Three => "Three";

        public static string Twelve => "Twelve";
    }

    /// <summary>
    /// Texts for the transponder screen; TransponderFileName is the single word "Transponder".
    /// </summary>
    public static class Transponder
    {
        public static string NotLicensed => "Not licensed";

        public static string TransponderFileName => "Transponder";
    }

    /// <summary>
    /// Holds only a settable, process-wide Culture and no texts; it is null until assigned.
    /// </summary>
    public static class WorkModelView
    {
        public static System.Globalization.CultureInfo Culture { get; set; }
    }

    /// <summary>
    /// Same shape as WorkModelView: only a static Culture, null until set.
    /// </summary>
    public static class ProjectView
    {
        public static System.Globalization.CultureInfo Culture { get; set; }
    }
}
