/*
 * Converts project-to-user relations to and from lines of text cells for export and import, in the
 * order given by a sequence of ProjectUserRelationColumn values. ExportToLine writes one cell per
 * column from a ProjectUserRelationDto, and ImportFromLine pairs headers with values by position
 * to fill a new DTO. Price per hour is gated by permissions read from the TpAuthentication
 * resolved from the IoC kernel: export needs "projectsMonetary@export" and import needs
 * "projectsMonetary@import". InitBinding registers the class as the singleton
 * IProjectUserRelationExportImportService.
 */
namespace TellaLin.Business.Client
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using TellaLin.Business.Client.Resources;
    using TellaLin.ClientInterfaces.ExportService;
    using TellaLin.Core.Services.AuthenticationService.Dto;
    using TellaLin.Core.Services.ProjectService.Dto;
    using TellaLin.Enums.Settings;
    using TellaLin.Enums.Users;

    using PrilaVia.Utils.IoC;
    using PrilaVia.Utils.Mapping;

    #endregion

    /// <summary>
    /// The project user relation export import service.
    /// </summary>
    public class ProjectUserRelationExportImportService : BaseExportImportService<ProjectUserRelationColumn, ProjectUserRelationDto>, IProjectUserRelationExportImportService
    {
        /// <summary>
        /// The init binding.
        /// </summary>
        public static void InitBinding()
        {
            // Binds only when Mapper.TryRegister returns true for this type's full name; otherwise
            // nothing is bound here.
            if (!Mapper.TryRegister(typeof(ProjectUserRelationExportImportService).FullName))
            {
                return;
            }

            IoC.Kernel.Bind<IProjectUserRelationExportImportService>().To(typeof(ProjectUserRelationExportImportService)).InSingletonScope();
        }

        /// <summary>
        /// The get header value.
        /// </summary>
        /// <param name="columnEnum">
        /// The column enum.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        protected override string GetHeaderValue(ProjectUserRelationColumn columnEnum)
        {
            // Header texts come from ProjectTaskResource; any column outside the eight handled
            // values throws ArgumentOutOfRangeException naming columnEnum.
            switch (columnEnum)
            {
                case ProjectUserRelationColumn.Project:
                    return ProjectTaskResource.Project;
                case ProjectUserRelationColumn.SaveAsName:
                    return ProjectTaskResource.SaveAsName;
                case ProjectUserRelationColumn.UserRights:
                    return ProjectTaskResource.UserRights;
                case ProjectUserRelationColumn.CustomerRefNr:
                    return ProjectTaskResource.CustomerRefNr;
                case ProjectUserRelationColumn.CustomerName:
                    return ProjectTaskResource.CustomerName;
                case ProjectUserRelationColumn.MaxWorkingTime:
                    return ProjectTaskResource.MaxWorkingTime;
                case ProjectUserRelationColumn.PricePerHour:
                    return ProjectTaskResource.PricePerHour;
                case ProjectUserRelationColumn.ChargingJourneyTime:
                    return ProjectTaskResource.ChargingJourneyTime;
                default:
                    throw new ArgumentOutOfRangeException("columnEnum", columnEnum, null);
            }
        }

        /// <summary>
        /// The export to line.
        /// </summary>
        /// <param name="userColumns">
        /// The user columns.
        /// </param>
        /// <param name="userRelation">
        /// The user relation.
        /// </param>
        /// <param name="viewingSystem">
        /// The viewing System.
        /// </param>
        /// <returns>
        /// The <see cref="List{T}"/>.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// </exception>
        public override List<string> ExportToLine(IEnumerable<ProjectUserRelationColumn> userColumns, ProjectUserRelationDto userRelation, ViewingSystem viewingSystem)
        {
            // Null arguments fail with ArgumentNullException before the permission lookup or any
            // cell is built.
            if (userColumns == null)
            {
                throw new ArgumentNullException("userColumns");
            }

            if (userRelation == null)
            {
                throw new ArgumentNullException("userRelation");
            }

            // The export permission is looked up once per line, before the loop, and only affects
            // the PricePerHour cell.
            bool showCostPerHour = IoC.Kernel.Get<TpAuthentication>().Permissions.Contains("projectsMonetary@export");

            List<string> result = new List<string>();
            // One cell is added per listed column, in order, so a duplicated column repeats its
            // cell.
            foreach (ProjectUserRelationColumn column in userColumns)
            {
                switch (column)
                {
                    case ProjectUserRelationColumn.Project:
                        // Text fields are copied unchanged, so a null property yields a null cell.
                        result.Add(userRelation.Project);
                        break;
                    case ProjectUserRelationColumn.SaveAsName:
                        result.Add(userRelation.SaveAsName);
                        break;
                    case ProjectUserRelationColumn.UserRights:
                        // Rights are collapsed into three texts. Undefined and both NoAccess
                        // values give NoAccess; the StaffMember variants and ReadOnly give
                        // StaffMember; the ProjectLead variants, AccessAtAll and AllRights give
                        // ProjectLead. Any other value throws and aborts the line.
                        switch (userRelation.UserRights)
                        {
                            case UserRights.Undefined:
                            case UserRights.NoAccess:
                            case UserRights.NoAccessAndRelease:
                                result.Add(ProjectTaskResource.NoAccess);
                                break;
                            case UserRights.StaffMember:
                            case UserRights.StaffMemberAndRelease:
                                result.Add(ProjectTaskResource.StaffMember);
                                break;
                            case UserRights.ProjectLead:
                            case UserRights.ProjectLeadAndRelease:
                            case UserRights.AccessAtAll:
                                result.Add(ProjectTaskResource.ProjectLead);
                                break;
                            case UserRights.ReadOnly:
                                result.Add(ProjectTaskResource.StaffMember);
                                break;
                            case UserRights.AllRights:
                                result.Add(ProjectTaskResource.ProjectLead);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }

                        break;
                    case ProjectUserRelationColumn.CustomerRefNr:
                        result.Add(userRelation.CustomerRefNr);
                        break;
                    case ProjectUserRelationColumn.CustomerName:
                        result.Add(userRelation.CustomerName);
                        break;
                    case ProjectUserRelationColumn.MaxWorkingTime:
                        // A null value gives an empty cell; otherwise N2 gives two decimals with
                        // the current culture's separators, e.g. 7.5 becomes "7.50" under en-US.
                        result.Add(userRelation.MaxWorkingTime?.ToString("N2") ?? string.Empty);
                        break;
                    case ProjectUserRelationColumn.ChargingJourneyTime:
                        result.Add(userRelation.ChargingJourneyTime?.ToString("N2") ?? string.Empty);
                        break;
                    case ProjectUserRelationColumn.PricePerHour:
                        // The price appears only when it has a value and the user holds the export
                        // permission; otherwise the cell is empty, so the number of cells stays
                        // the same either way.
                        result.Add(userRelation.PricePerHour.HasValue && showCostPerHour ? userRelation.PricePerHour?.ToString("N2") : string.Empty);
                        break;
                    default:
                        // Unhandled column values throw and abort the line.
                        throw new ArgumentOutOfRangeException();
                }
            }

            return result;
        }

        /// <summary>
        /// The import from line.
        /// </summary>
        /// <param name="headerColumns">
        /// The header columns.
        /// </param>
        /// <param name="valueColumns">
        /// The value columns.
        /// </param>
        /// <returns>
        /// The <see cref="TellaLin.Core.Services.ProjectService.Dto.ProjectUserRelationDto"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// </exception>
        public override ProjectUserRelationDto ImportFromLine(IEnumerable<ProjectUserRelationColumn> headerColumns, IEnumerable<string> valueColumns)
        {
            if (headerColumns == null)
            {
                throw new ArgumentNullException("headerColumns");
            }

            if (valueColumns == null)
            {
                throw new ArgumentNullException("valueColumns");
            }

            // Each sequence is enumerated once into an array so headers and values can be indexed
            // together.
            ProjectUserRelationColumn[] headers = headerColumns.ToArray();
            string[] values = valueColumns.ToArray();

            // Only as many cells as the shorter of the two sequences are read; surplus headers or
            // values are ignored.
            int count = Math.Min(headers.Length, values.Length);
            // Import checks a separate permission from export; without it, PricePerHour cells are
            // read but never applied.
            bool showCostPerHour = IoC.Kernel.Get<TpAuthentication>().Permissions.Contains("projectsMonetary@import");

            // The DTO starts from its own constructor defaults, which remain for every column that
            // is absent or empty.
            ProjectUserRelationDto projectUserRelation = new ProjectUserRelationDto();

            for (int index = 0; index < count; index++)
            {
                // Empty cells are skipped, so they keep the defaults and never reach the throwing
                // default case.
                if (!string.IsNullOrEmpty(values[index]))
                {
                    switch (headers[index])
                    {
                        case ProjectUserRelationColumn.Project:
                            projectUserRelation.Project = values[index];
                            break;
                        case ProjectUserRelationColumn.SaveAsName:
                            projectUserRelation.SaveAsName = values[index];
                            // If the same column appears twice, the later non-empty cell
                            // overwrites the earlier one.
                            break;
                        case ProjectUserRelationColumn.CustomerRefNr:
                            projectUserRelation.CustomerRefNr = values[index];
                            break;
                        case ProjectUserRelationColumn.CustomerName:
                            projectUserRelation.CustomerName = values[index];
                            break;
                        case ProjectUserRelationColumn.MaxWorkingTime:
                            // Non-numeric text sets the value to null explicitly, unlike a blank
                            // cell; "12,5" parses as 12.5 under de-DE but as 125 under en-US,
                            // where the comma is taken as a group separator.
                            projectUserRelation.MaxWorkingTime = Double.TryParse(values[index], out double value) ? value : (double?)null;
                            break;
                        case ProjectUserRelationColumn.ChargingJourneyTime:
                            projectUserRelation.ChargingJourneyTime = Double.TryParse(values[index], out double value1) ? value1 : (double?)null;
                            break;
                        case ProjectUserRelationColumn.PricePerHour:
                            if (showCostPerHour)
                            {
                                // With the permission, an unparseable price becomes null; without
                                // it the DTO's price is left as constructed.
                                projectUserRelation.PricePerHour = Double.TryParse(values[index], out double valueperHour) ? valueperHour : (double?)null;
                            }

                            break;
                        case ProjectUserRelationColumn.UserRights:

                            // UserRights cells are accepted so they do not reach the throwing
                            // default, but they do not change the DTO.
                            break;
                        default:
                            // A non-empty cell under any other header throws
                            // ArgumentOutOfRangeException.
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }

            // A new DTO is returned for every line, also when all cells are empty.
            return projectUserRelation;
        }
    }
}
