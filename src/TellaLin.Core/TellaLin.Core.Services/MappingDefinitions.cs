/*
 * Calls the Init method of each DTO mapping class used by the service layer, one after another,
 * grouped by service area. MappingDefinitions holds no state of its own. Everything happens in the
 * single static Init, which runs the calls in the order listed. Some headings, Login and Profile,
 * appear twice, so mappings for one area are not always contiguous. The mailing and user group
 * calls cover the mappings whose names match the DTOs that MailingServiceImpl converts.
 */
using System.Configuration;
using TellaLin.Core.Services.ChangeRequestTimeEntryService.Mapping;
using TellaLin.Core.Services.CustomerService.Mappings;
using TellaLin.Core.Services.CustomFieldService.Mappings;
using TellaLin.Core.Services.DocumentService.Mappings;
using TellaLin.Core.Services.HolidayService.Mappings;
using TellaLin.Core.Services.MailingService.Mappings;
using TellaLin.Core.Services.ProfileService.Mappings;
using TellaLin.Core.Services.ProjectService.Mappings;
using TellaLin.Core.Services.AuthenticationService.Mappings;
using TellaLin.Core.Services.ApprovalService.Mappings;
using TellaLin.Core.Services.ConfigurationService.Mappings;
using TellaLin.Core.Services.LicensingService.Mappings;
using TellaLin.Core.Services.UserGroupService.Mappings;
using TellaLin.Core.Services.SummaryService.Mappings;
using TellaLin.Core.Services.SyncService.Mappings;
using TellaLin.Core.Services.TimeEntryService.Mappings;
using TellaLin.Core.Services.ReportingService.Mappings;
using TellaLin.Core.Services.TimeEntryLoggingService.Mappings;
using TellaLin.Core.Services.WorkModelService.Mappings;
using TellaLin.Core.Services.AuditTrailService.Mappings;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Core.Services
{
    /// <summary>
    /// A static holder with no fields, so it cannot track whether Init has already run.
    /// </summary>
    public static class MappingDefinitions
    {
        /// <summary>
        /// There is no error handling here. An exception thrown by any Init stops all the calls
        /// listed after it.
        /// </summary>
        public static void Init()
        {
            // Project
            ProjectDtoMapping.Init();
            ProjectSearchDtoMapping.Init();
            ProjectStubMapping.Init();
            ProjectTimeMapping.Init();
            ProjectUserDtoMapping.Init();
            // This closes the Project group, which includes the project user and relation DTO
            // mappings alongside the project DTO and search mappings.
            ProjectUserRelationDtoMapping.Init ();

            // Customer
            CustomerDtoMapping.Init();
            CustomerSearchDtoMapping.Init();

            // CustomField
            CustomFieldDtoMapping.Init();
            CustomFieldContentDtoMapping.Init();

            // Holiday
            CountryDtoMapping.Init();
            PublicHolidayDtoMapping.Init();

            // TimeEntry
            TimeEntryMapping.Init();
            TimeEntrySeriesMapping.Init();
            TimeEntryFilterMapping.Init();
            TimeEntrySearchMapping.Init();

            // Change Request
            ChangeRequestTimeEntryMapping.Init ();
            // The change request mappings form their own group between the time entry and active
            // time entry groups.
            ChangeRequestTimeEntryFilterMapping.Init ();

            // ActiveTimeEntry
            ActiveTimeEntryFilterMapping.Init();
            // In this group the filter mapping runs before the entry mapping, the reverse of the
            // TimeEntry group.
            ActiveTimeEntryMapping.Init();

            // Approval
            ApproverMapping.Init();
            CoverPersonMapping.Init();

            // Licensing
            ApplicationLicenseDtoMapping.Init();
            UserLicenseDtoMapping.Init();

            // Mailing
            UserMailAddressDtoMapping.Init();
            PlainMailAddressDtoMapping.Init();
            // These three names match the user address, plain address and attachment DTOs that
            // MailingServiceImpl converts before sending.
            MailAttachementDtoMapping.Init();

            // Task
            TaskStubMapping.Init();
            TaskDtoMapping.Init();

            // Profile
            CoreUserProfileMapping.Init ();
            UserProfileMapping.Init();

            // Login
            AutoregistrationDtoMapping.Init();

            // Configuration
            GlobalSalaryExportDtoMapping.Init();
            CalculationInternalsDtoMapping.Init();
            MonthEndClosingDtoMapping.Init();
            DocumentStoreConfigurationDtoMapping.Init();
            UserSettingsDtoMapping.Init();
            RetroactiveProjectAssignmentDtoMapping.Init();
            AttendanceSettingsDtoMapping.Init();
            AutomatedMailsDtoMapping.Init();
            VisualSettingsDtoMapping.Init();
            GlobalRecordingSettingsDtoMapping.Init();
            // The Configuration group runs the settings and salary export DTO mappings in one
            // block.
            UserSalaryExportDtoMapping.Init();

            // Login
            UserLogonMapping.Init();

            // Profile
            UserDSGVOInfoMapping.Init();
            // This second Profile group continues the profile mappings separately from
            // CoreUserProfileMapping and UserProfileMapping called earlier.
            UserProfileDefaultsMapping.Init();
            UserProfileRightsMapping.Init ();
            UserProfileImageMapping.Init();
            UserProfileDetailsMapping.Init();
            UserProfileSensitiveMapping.Init();
            UserSearchMapping.Init();

            // Connected Devices
            CostCenterDtoMapping.Init();
            // Cost center mapping is listed under Connected Devices together with the sync profile
            // and device mappings.
            SyncUserProfileDtoMapping.Init();
            ConnectedDeviceDtoMapping.Init ();

            // Summary
            YearlySummaryMapping.Init();
            MonthlySummaryMapping.Init();
            DailySummaryMapping.Init();
            // SalaryExportMapping sits in the Summary group, apart from the salary export DTO
            // mappings in Configuration.
            SalaryExportMapping.Init();
            MonthlySummarySearchMapping.Init();

            // LoggingSettings
            LoggingSettingsMapping.Init();

            // WorkModel
            WorkdayMapping.Init();
            WorkModelMapping.Init();

            // UserGroups
            UserGroupDtoMapping.Init ();
            UserGroupSearchDtoMapping.Init ();
            // LeadingUserDtoMapping matches the LeadingUserDto that GetManagersForMailing builds
            // through ToLeadingUserDto.
            LeadingUserDtoMapping.Init ();

            // File Explorer
            FileSystemEntryDtoMapping.Init();

            // Document
            DocumentDtoMapping.Init();

            // Audit
            AuditDataSearchMapping.Init ();
        }
    }
}
