/*
 * Holds the fixed English message texts of the exceptions in TellaLin.Interfaces as internal
 * static properties. The exception constructors pass these texts to their base, either directly or
 * through string.Format. Entries with {0}, {1} or {2} are composite format strings, so each
 * constructor's argument order must match the placeholder numbers. Being internal, the class is
 * reachable only from its own assembly.
 */
namespace TellaLin.Interfaces
{
    /// <summary>
    /// Message texts of the TellaLin.Interfaces exceptions.
    /// </summary>
    internal static class ExceptionResources
    {
        /// <summary>
        /// Referenced by ApproverHasNotSufficientRigthsException under exactly this property name,
        /// so a rename must change both places.
        /// </summary>
        internal static string ApproverHasNotSufficientRigthsException => "The approver does not have sufficient rights.";
        internal static string AutomaticLicensingException => "No license could be assigned automatically to {0}.";
        /// <summary>
        /// The placeholders run against reading order: {0} is the booking type and {1} the project,
        /// so a caller must pass the booking type first.
        /// </summary>
        internal static string BookingTypeException => "The project {1} does not accept time entries of the booking type {0}.";
        internal static string CantChangeFieldTypeException => "The type of the custom field {0} can't be changed, because it already holds values.";
        internal static string CantChangePaidEntryException => "A paid time entry can't be changed.";
        /// <summary>
        /// Filled by CantDeleteCustomerException: the customer name goes to {0} and the reference
        /// number to {1}, in parentheses.
        /// </summary>
        internal static string CantDeleteCustomerException => "The customer {0} ({1}) can't be deleted, because it is still in use.";
        internal static string CantDeleteProjectException => "The project {0} can't be deleted, because it is still in use.";
        internal static string CantDeleteUserGroupBecauseOfDependencies => "The group cannot be deleted, other data still refers to it.";
        internal static string CantLockDuePendingEntriesException => "The month can't be locked for {0}, because there are pending time entries.";
        internal static string ChangeRequestIdAlreadyExistsException => "A change request with this id already exists.";
        /// <summary>
        /// Filled by CustomerAlreadyExistsException with the same order: the name goes to {0} and
        /// the reference number to {1}.
        /// </summary>
        internal static string CustomerAlreadyExistsException => "The customer {0} ({1}) already exists.";
        internal static string CustomerNameAndRefNrIsRequiredException => "Customer name and reference number are required.";
        internal static string DescriptionIsMandatoryException => "A description is required for this project.";
        internal static string DocumentExistsException => "A document with the name {0} already exists.";
        internal static string FileNameMandatoryException => "A file name is required.";
        internal static string FilePermissionException => "No permission to access the file {0}.";
        internal static string FilterWithSameNameAlreadyExistsException => "A filter with the name {0} already exists.";
        internal static string FolderDiffersException => "The folder {0} differs from the folder {1}.";
        internal static string FolderExistsException => "The folder {0} already exists.";
        internal static string FolderNameMandatoryException => "A folder name is required.";
        internal static string FolderNotExistsException => "The folder {0} does not exist.";
        internal static string FolderPermissionException => "No permission to access the folder {0}.";
        /// <summary>
        /// {0} comes after the colon. For example, "expired" gives "The license could not be
        /// registered: expired".
        /// </summary>
        internal static string LicenseRegistrationException => "The license could not be registered: {0}";
        internal static string LogonTimeIsTooFarInFutureException => "The start time lies too far in the future.";
        /// <summary>
        /// {0} is the limit in megabytes. For example, 500 gives "... storage of 500 MB has been
        /// exceeded."
        /// </summary>
        internal static string MaxDatabaseStorageExceededException => "The maximum database storage of {0} MB has been exceeded.";
        internal static string MaxFileSizeExceededException => "The file exceeds the maximum file size of {0} MB.";
        internal static string MissingCustomerDefinitionException => "The customer definitions are missing.";
        /// <summary>
        /// {1} comes first and {0} sits in parentheses, so arguments "17" and "Alpha" read "The
        /// customer Alpha (17) does not exist." This is the opposite order to
        /// CustomerAlreadyExistsException.
        /// </summary>
        internal static string MissingCustomerException => "The customer {1} ({0}) does not exist.";
        internal static string MissingProjectException => "The project {0} does not exist.";
        internal static string MissingProjectOrTaskDefinitionException => "The project or task definitions are missing.";
        /// <summary>
        /// {0} is the project and {1} the task, even though the task appears first in the text.
        /// </summary>
        internal static string MissingProjectTaskException => "The task {1} does not exist in the project {0}.";
        /// <summary>
        /// Used by NeedTellaLinProToExecuteException in TellaLin.Interfaces.Core without
        /// formatting.
        /// </summary>
        internal static string NeedTellaLinProToExecuteException => "This function needs TellaLin Pro.";
        internal static string NoActiveTimeEntryException => "There is no active time entry for {0}.";
        internal static string NoLogonNameException => "No logon name was given.";
        internal static string NoTimeEntriesFoundException => "No time entries were found.";
        internal static string NoWorkDayDefinedException => "The working time model defines no workday.";
        internal static string NotAllowedToImportTimesForNonActiveProjectsException => "Time entries of inactive projects can't be imported.";
        internal static string NotAllowedToModifyCommonTasksException => "You are not allowed to change common tasks.";
        internal static string NotAllowedToModifyProjectsException => "You are not allowed to change projects.";
        /// <summary>
        /// {0} takes a single value, so several projects must reach it as one already joined
        /// string.
        /// </summary>
        internal static string NotAuthorizedException => "You are not authorized for the projects {0}.";
        internal static string OnlyNonUserAssignedTimeEntriesAreValidException => "Only time entries without an assigned user can be imported.";
        internal static string ParentProjectOwnsParentException => "The parent project {0} already has a parent project.";
        internal static string ProjectCodeAlreadyExistsException => "The project code {0} already exists.";
        internal static string ProjectIsSetAsParentProjectException => "The project {0} is the parent of other projects.";
        /// <summary>
        /// {1:N2} and {2:N2} format numbers with two decimals and group separators in the current
        /// culture. In en-US, 1234.5 becomes "1,234.50" and 8 becomes "8.00".
        /// </summary>
        internal static string ProjectMaxTimeExceededException => "The project {0} can only be booked up to {1:N2} h. There are {2:N2} h available.";
        internal static string ProjectNameIsRequiredException => "A project name is required.";
        /// <summary>
        /// {1} and {2} are the bounds of the allowed range; how they are written depends on the
        /// values the caller passes.
        /// </summary>
        internal static string ProjectOutsideRangeException => "The project {0} can only be booked from {1} to {2}.";
        internal static string ProjectSelfReferencingException => "The project {0} can't be its own parent project.";
        internal static string RecordingTooLongException => "The recording exceeds the maximum duration.";
        internal static string SummaryIsLockedAssignException => "The time entries can't be assigned, because the month is locked.";
        internal static string SystemControlOvertimeLimitException => "The system project can't be changed: {0}.";
        internal static string TaskIsMandatoryException => "A task is required for this project.";
        internal static string TimeEntryAttendanceTimesAlreadyApprovedException => "The attendance times of this day are already approved.";
        /// <summary>
        /// Filled by TimeEntryDoesntExistException with the logon date as a short date string.
        /// </summary>
        internal static string TimeEntryDoesntExistException => "The time entry of {0} does not exist any more.";
        /// <summary>
        /// {0} and {1} are the lower and upper bound, in that order.
        /// </summary>
        internal static string TimeEntryNotInRangeException => "The time entry must lie between {0} and {1}.";
        internal static string TimeEntryProjectTimesAlreadyApprovedException => "The project times of this day are already approved.";
        /// <summary>
        /// {0} is a number of days; for example, 31 reads "a duration of 31 days".
        /// </summary>
        internal static string TimeEntryRangeTooLongException => "The time entry series may not exceed a duration of {0} days.";
        internal static string TimeEntryTooLongException => "The time entry may not be longer than {0}.";
        internal static string UserCanNotBookOnPlannedAbsenceException => "You can't book on a day of planned absence.";
        internal static string UserCanOnlyBookInBetweenJoiningAndLeavingException => "You can only book between your joining and leaving date.";
        internal static string UserCanOnlyBookOnRegularWorkdaysException => "You can only book on regular workdays.";
        internal static string UserGroupAlreadyExistsException => "The group {0} ({1}) already exists.";
        /// <summary>
        /// {0} is the one who already has a model and {1} the valid-from value; for example,
        /// "Alpha" and a date give "Alpha already has a working time model valid from …".
        /// </summary>
        internal static string WorkingTimeModelExistsException => "{0} already has a working time model valid from {1}.";
        /// <summary>
        /// {0} receives the server's version text.
        /// </summary>
        internal static string WrongClientException => "This client does not match the version of the server ({0}).";
        internal static string WrongProductLineLicenseException => "The license does not belong to this product line.";
    }
}
