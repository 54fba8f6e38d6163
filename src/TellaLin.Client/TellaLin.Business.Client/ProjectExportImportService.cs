/*
 * Converts project records to and from rows of text cells for a spreadsheet-style export and
 * import, with one cell per chosen column. ExportToLine walks the requested columns in order and
 * renders each ProjectDto field as text. It uses localized resource strings for enums and yes/no
 * flags, colour names or HTML hex codes for colours, and the current culture for numbers and
 * dates. ImportFromLine does the reverse: it pairs header columns with cell values by position and
 * parses them into a new ProjectDto that starts from fixed defaults. GetHeaderValue supplies the
 * localized header text for each column, and both line methods read the current user's permissions
 * to blank out or ignore the monetary fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Mapping;
using TellaLin.Business.Client.Resources;
using TellaLin.ClientInterfaces.ExportService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Enums.Projects;
using TellaLin.UIDataModel.Grids;

namespace TellaLin.Business.Client
{
    /// <summary>
    /// Plugs the ProjectColumn/ProjectDto pair into BaseExportImportService by overriding its
    /// header, export and import members, and registers itself through InitBinding.
    /// </summary>
    public class ProjectExportImportService : BaseExportImportService<ProjectColumn, ProjectDto>, IProjectExportImportService
    {
        #region fields

        /// <summary>
        /// Reverse lookup from an ARGB integer to a KnownColor, so export can write a readable
        /// colour name instead of a hex code when a project's colour matches one exactly.
        /// Lazy&lt;T&gt; builds it once, on first use, and shares it across all instances and
        /// threads.
        /// </summary>
        private static readonly Lazy<Dictionary<int, KnownColor>> knownColors = new Lazy<Dictionary<int, KnownColor>>(() =>
        {
            var result = new Dictionary<int, KnownColor>();
            // Takes 141 values after skipping the first 26, by position in the order
            // Enum.GetValues returns them (ascending underlying value). Colours outside this slice
            // never get a name on export and fall back to the hex form.
            var items = Enum.GetValues(typeof(KnownColor)).OfType<KnownColor>().Skip(26).Take(141);
            foreach (var item in items)
            {
                var col = Color.FromKnownColor(item);
                // The indexer is used rather than Add, so two known colours with the same ARGB
                // value do not throw a duplicate-key exception. The one later in the slice
                // overwrites the earlier one, and its name is the one exported.
                result[col.ToArgb()] = item;
            }

            return result;
        });

        #endregion fields

        #region methods

        /// <summary>
        /// Binds IProjectExportImportService to this class as a singleton in the IoC kernel. The
        /// binding is made only when Mapper.TryRegister returns true for this type's full name;
        /// when it returns false, the method returns without touching the kernel.
        /// </summary>
        public static void InitBinding()
        {
            if (!Mapper.TryRegister(typeof(ProjectExportImportService).FullName))
            {
                return;
            }

            IoC.Kernel.Bind<IProjectExportImportService>().To(typeof(ProjectExportImportService)).InSingletonScope();
        }

        /// <summary>
        /// Maps each column to the localized header text shown above its cells. Several headers
        /// differ from the column name: Price uses the per-hour price text, Status the project
        /// state text, and IsOnBlackList the inherit-common-tasks text. Any column without a case
        /// throws ArgumentOutOfRangeException, so a new ProjectColumn member needs a case here as
        /// well as in both line methods.
        /// </summary>
        protected override string GetHeaderValue(ProjectColumn columnEnum)
        {
            switch (columnEnum)
            {
                case ProjectColumn.ProjectId: return ProjectTaskResource.ProjectId;
                case ProjectColumn.ProjectDescription: return ProjectTaskResource.ProjectDescription;
                case ProjectColumn.ProjectLifeCycle: return ProjectTaskResource.ProjectLifeCycle;
                case ProjectColumn.TextColor: return ProjectTaskResource.TextColor;
                case ProjectColumn.BackgroundColor: return ProjectTaskResource.BackgroundColor;
                case ProjectColumn.Price: return ProjectTaskResource.PricePerHour;
                case ProjectColumn.Vat: return ProjectTaskResource.Vat;
                case ProjectColumn.Currency: return ProjectTaskResource.Currency;
                case ProjectColumn.StartDate: return ProjectTaskResource.StartDate;
                case ProjectColumn.EndDate: return ProjectTaskResource.EndDate;
                case ProjectColumn.MaxWorkingTime: return ProjectTaskResource.MaxWorkingTime;
                case ProjectColumn.CustomerRefNr: return ProjectTaskResource.CustomerRefNr;
                case ProjectColumn.CustomerName: return ProjectTaskResource.CustomerName;
                case ProjectColumn.Status: return ProjectTaskResource.ProjectState;
                case ProjectColumn.StatusDescription: return ProjectTaskResource.StateDescription;
                case ProjectColumn.IsOnBlackList: return ProjectTaskResource.InheritCommonTasks;
                case ProjectColumn.IsOrderBased: return ProjectTaskResource.OrderBased;
                case ProjectColumn.Account: return ProjectTaskResource.Account;
                case ProjectColumn.CostCenter: return ProjectTaskResource.CostCenter;
                case ProjectColumn.OrderType: return ProjectTaskResource.OrderType;
                case ProjectColumn.ContractId: return ProjectTaskResource.ContractId;
                case ProjectColumn.PlaceOfServiceProvision: return ProjectTaskResource.PlaceOfServiceProvision;
                case ProjectColumn.ChargingJourneyTime: return ProjectTaskResource.ChargingJourneyTime;
                case ProjectColumn.RoundPrecisionInMinutes: return ProjectTaskResource.RoundPrecisionInMinutes;
                case ProjectColumn.Rounding: return ProjectTaskResource.Rounding;
                case ProjectColumn.YellowTrafficLight: return ProjectTaskResource.YellowTrafficLight;
                case ProjectColumn.RedTrafficLight: return ProjectTaskResource.RedTrafficLight;
                case ProjectColumn.ParentProject: return ProjectTaskResource.ParentProjectId;
                case ProjectColumn.ProjectOwner: return ProjectTaskResource.ProjectOwner;
                case ProjectColumn.Availability: return ProjectTaskResource.ProjectAvailibility;
                case ProjectColumn.ProjectCode: return ProjectTaskResource.ProjectCode;
                default: throw new ArgumentOutOfRangeException(nameof(columnEnum), columnEnum, null);
            }
        }

        /// <summary>
        /// Renders one project as a list of cells, one per entry in projectColumns and in the same
        /// order, so they line up under the matching headers. Values are formatted with the current
        /// culture and localized resources, which ImportFromLine parses back under the same
        /// culture. Some cells can be null rather than empty, for example when ProjectName,
        /// CostCenter or the owner is null. A column with no case, or an enum value with no case in
        /// a nested switch, throws ArgumentOutOfRangeException and aborts the whole line.
        /// </summary>
        public override List<string> ExportToLine(IEnumerable<ProjectColumn> projectColumns,
            ProjectDto project, Enums.Settings.ViewingSystem viewingSystem)
        {
            if (projectColumns == null) throw new ArgumentNullException(nameof(projectColumns));
            if (project == null) throw new ArgumentNullException(nameof(project));

            // The permissions are read once per line from the TpAuthentication resolved from the
            // kernel. Without the "projectsMonetary@export" entry, the Account, Price, Vat,
            // Currency, RoundPrecisionInMinutes and Rounding cells are written as empty strings,
            // so the column layout stays intact.
            var permissions = IoC.Kernel.Get<TpAuthentication>().Permissions;
            var monetaryAllowed = permissions.Contains("projectsMonetary@export");

            var exportValues = new List<string>();

            foreach (var column in projectColumns)
            {
                switch (column)
                {
                    case ProjectColumn.ProjectId:
                        exportValues.Add(project.ProjectName);
                        break;

                    case ProjectColumn.ProjectDescription:
                        exportValues.Add(project.ProjectDescription);
                        break;

                    // Exported as the localized life-cycle text that the import side compares
                    // against; an undefined enum value throws.
                    case ProjectColumn.ProjectLifeCycle:
                        switch (project.ProjectLifeCycle)
                        {
                            case ProjectLifeCycle.InPlanning: exportValues.Add(ProjectTaskResource.LifeCycle_InPlanning); break;
                            case ProjectLifeCycle.Active: exportValues.Add(ProjectTaskResource.LifeCylce_Active); break;
                            case ProjectLifeCycle.Done: exportValues.Add(ProjectTaskResource.LifeCylce_Done); break;
                            case ProjectLifeCycle.Deleted: exportValues.Add(ProjectTaskResource.LifeCycle_Deleted); break;
                            default: throw new ArgumentOutOfRangeException();
                        }
                        break;

                    case ProjectColumn.TextColor:
                        // The stored colour is cast to int and turned into a Color. If its ARGB
                        // matches an entry in knownColors, the KnownColor name is written;
                        // otherwise ColorTranslator.ToHtml gives a "#RRGGBB" string. For example,
                        // 0xFF123456 matching no entry is exported as "#123456", and the alpha
                        // byte is not part of that form.
                        var tc = Color.FromArgb((int)project.TextColor);
                        exportValues.Add(knownColors.Value.TryGetValue(tc.ToArgb(), out var tck) ? tck.ToString() : ColorTranslator.ToHtml(tc));
                        break;

                    case ProjectColumn.BackgroundColor:
                        // Same lookup as the text colour, applied to the background colour.
                        var bc = Color.FromArgb((int)project.BackgroundColor);
                        exportValues.Add(knownColors.Value.TryGetValue(bc.ToArgb(), out var bck) ? bck.ToString() : ColorTranslator.ToHtml(bc));
                        break;

                    case ProjectColumn.Account:
                        exportValues.Add(monetaryAllowed ? project.Account : string.Empty);
                        break;

                    case ProjectColumn.Price:
                        // "N2" uses the current culture's separators and two decimals, so 1234.5
                        // becomes "1,234.50" under en-US. double.TryParse on import accepts that
                        // thousands separator in the same culture.
                        exportValues.Add(monetaryAllowed ? project.PricePerHour.ToString("N2") : string.Empty);
                        break;

                    case ProjectColumn.Vat:
                        exportValues.Add(monetaryAllowed ? project.Vat.ToString("N2") : string.Empty);
                        break;

                    case ProjectColumn.Currency:
                        exportValues.Add(monetaryAllowed ? project.Currency : string.Empty);
                        break;

                    case ProjectColumn.StartDate:
                        // ToShortDateString follows the current culture's short date pattern. A
                        // missing date exports as an empty cell, which the import then skips.
                        exportValues.Add(project.StartDate?.ToShortDateString() ?? string.Empty);
                        break;

                    case ProjectColumn.EndDate:
                        exportValues.Add(project.EndDate?.ToShortDateString() ?? string.Empty);
                        break;

                    case ProjectColumn.MaxWorkingTime:
                        // Zero or a negative limit exports as an empty cell, so on import the
                        // column is skipped and IsWorkingTimeRestricted is not set.
                        exportValues.Add(project.MaxWorkingTime > 0 ? project.MaxWorkingTime.ToString("N2") : string.Empty);
                        break;

                    case ProjectColumn.CustomerName:
                        // A project with no customer yields empty cells for both customer columns.
                        exportValues.Add(project.Customer?.CustomerName ?? string.Empty);
                        break;

                    case ProjectColumn.CustomerRefNr:
                        exportValues.Add(project.Customer?.CustomerRefNr ?? string.Empty);
                        break;

                    case ProjectColumn.Status:
                        switch (project.ManualProjectState)
                        {
                            case ProjectState.Calculated: exportValues.Add(ProjectTaskResource.ProjectState_Calculated); break;
                            case ProjectState.Green: exportValues.Add(ProjectTaskResource.ProjectState_Green); break;
                            case ProjectState.Yellow: exportValues.Add(ProjectTaskResource.ProjectState_Yellow); break;
                            case ProjectState.Red: exportValues.Add(ProjectTaskResource.ProjectState_Red); break;
                            default: throw new ArgumentOutOfRangeException();
                        }
                        break;

                    case ProjectColumn.StatusDescription:
                        exportValues.Add(project.ProjectStateDescription);
                        break;

                    case ProjectColumn.IsOnBlackList:
                        // The flag is inverted: the cell reads Yes when DontInheritCommonTasks is
                        // false, matching this column's inherit-common-tasks header.
                        // ImportFromLine applies the same inversion.
                        exportValues.Add(!project.DontInheritCommonTasks ? CoreResource.Yes : CoreResource.NoLined);
                        break;

                    case ProjectColumn.IsOrderBased:
                        exportValues.Add(project.IsOrderBased ? CoreResource.Yes : CoreResource.NoLined);
                        break;

                    case ProjectColumn.CostCenter:
                        exportValues.Add(project.CostCenter);
                        break;

                    case ProjectColumn.OrderType:
                        switch (project.OrderType)
                        {
                            case OrderType.Undefined: exportValues.Add(ProjectTaskResource.OrderType_Undefined); break;
                            case OrderType.PrivateSectorTask: exportValues.Add(ProjectTaskResource.OrderType_PrivateSector); break;
                            case OrderType.PublicServiceTask: exportValues.Add(ProjectTaskResource.OrderType_PublicService); break;
                            case OrderType.SupplyOfTemporaryWorkers: exportValues.Add(ProjectTaskResource.OrderType_SupplyOfTemporaryWorkers); break;
                            case OrderType.ServiceContract: exportValues.Add(ProjectTaskResource.OrderType_ServiceContract); break;
                            case OrderType.ContractToProduceAWork: exportValues.Add(ProjectTaskResource.OrderType_ContractToProduceAWork); break;
                            default: throw new ArgumentOutOfRangeException();
                        }
                        break;

                    case ProjectColumn.ContractId:
                        exportValues.Add(project.ContractId);
                        break;

                    case ProjectColumn.PlaceOfServiceProvision:
                        exportValues.Add(project.PlaceOfServiceProvision);
                        break;

                    case ProjectColumn.ChargingJourneyTime:
                        // A null journey time gives an empty cell; otherwise it gets two decimals
                        // like the price.
                        exportValues.Add(project.ChargingJourneyTime?.ToString("N2") ?? string.Empty);
                        break;

                    case ProjectColumn.RoundPrecisionInMinutes:
                        exportValues.Add(monetaryAllowed ? project.RoundPrecisionInMinutes.ToString() : string.Empty);
                        break;

                    // The rounding enum is only examined when monetary export is allowed. Without
                    // the permission, even an undefined Rounding value yields an empty cell
                    // instead of throwing.
                    case ProjectColumn.Rounding:
                        if (monetaryAllowed)
                        {
                            switch (project.Rounding)
                            {
                                case Enums.TimeEntries.Rounding.NoRounding: exportValues.Add(ProjectTaskResource.Rounding_NotRounded); break;
                                case Enums.TimeEntries.Rounding.Rounded: exportValues.Add(ProjectTaskResource.Rounding_Rounded); break;
                                case Enums.TimeEntries.Rounding.RoundingUp: exportValues.Add(ProjectTaskResource.Rounding_RoundUp); break;
                                case Enums.TimeEntries.Rounding.RoundingDown: exportValues.Add(ProjectTaskResource.Rounding_RoundDown); break;
                                default: throw new ArgumentOutOfRangeException();
                            }
                        }
                        else
                        {
                            exportValues.Add(string.Empty);
                        }
                        break;

                    case ProjectColumn.YellowTrafficLight:
                        // Both thresholds are always written with two decimals, including zero,
                        // unlike MaxWorkingTime.
                        exportValues.Add(project.YellowTrafficLight.ToString("N2"));
                        break;

                    case ProjectColumn.RedTrafficLight:
                        exportValues.Add(project.RedTrafficLight.ToString("N2"));
                        break;

                    case ProjectColumn.ParentProject:
                        exportValues.Add(project.ParentProjectName);
                        break;

                    case ProjectColumn.Availability:
                        switch (project.ProjectAvailability)
                        {
                            case ProjectAvailability.AvailableForAllResources: exportValues.Add(ProjectTaskResource.AvailableForAll); break;
                            case ProjectAvailability.AvailableForSelectedResources: exportValues.Add(ProjectTaskResource.AvailableForSelected); break;
                            case ProjectAvailability.AvailableForNoResource: exportValues.Add(ProjectTaskResource.AvailableForNone); break;
                            default: throw new ArgumentOutOfRangeException();
                        }
                        break;

                    case ProjectColumn.ProjectOwner:
                        // Writes the owner's SaveAsName; the cell is null when there is no owner,
                        // and import rebuilds only that name.
                        exportValues.Add(project.ProjectOwner?.SaveAsName);
                        break;

                    case ProjectColumn.ProjectCode:
                        exportValues.Add(project.ProjectCode);
                        break;

                    default: throw new ArgumentOutOfRangeException();
                }
            }

            return exportValues;
        }

        /// <summary>
        /// Builds a new ProjectDto from one data row, pairing headerColumns[i] with
        /// valueColumns[i]. Only the first min(headers, values) pairs are read, so extra headers or
        /// extra cells are ignored; for 5 headers and 3 values, positions 0 to 2 are used. Null or
        /// empty cells are skipped, and text matching no expected value is ignored; both leave the
        /// default in place. A header without a case throws ArgumentOutOfRangeException.
        /// </summary>
        public override ProjectDto ImportFromLine(IEnumerable<ProjectColumn> headerColumns, IEnumerable<string> valueColumns)
        {
            if (headerColumns == null) throw new ArgumentNullException(nameof(headerColumns));
            if (valueColumns == null) throw new ArgumentNullException(nameof(valueColumns));

            // Both sequences are materialized once so they can be indexed by position.
            var headers = headerColumns.ToArray();
            var values = valueColumns.ToArray();

            var min = Math.Min(headers.Length, values.Length);
            // Starting values for every field the row leaves empty: white background, black text
            // and the current UI culture's currency symbol. Rounding is off with a one-minute
            // precision, the life cycle is in planning, and the thresholds are 1.0 and 2.0. Fields
            // not set here keep the DTO's own defaults.
            var project = new ProjectDto
            {
                BackgroundColor = Color.White.ToArgb(),
                TextColor = Color.Black.ToArgb(),
                Currency = CultureInfo.CurrentUICulture.NumberFormat.CurrencySymbol,
                DontInheritCommonTasks = false,
                RoundPrecisionInMinutes = 1,
                Rounding = Enums.TimeEntries.Rounding.NoRounding,
                IsOrderBased = false,
                ProjectLifeCycle = ProjectLifeCycle.InPlanning,
                YellowTrafficLight = 1.0,
                RedTrafficLight = 2.0
            };
            // Read once per row. Without "projectsMonetary@import", the Account, Price, Vat,
            // Currency, RoundPrecisionInMinutes and Rounding cells are ignored even when they hold
            // text, and those fields keep their defaults.
            var permissions = IoC.Kernel.Get<TpAuthentication>().Permissions;
            var monetaryAllowed = permissions.Contains("projectsMonetary@import");

            for (var i = 0; i < min; i++)
            {
                // An empty cell means "keep the default", which is also how export represents
                // missing dates, missing customers and withheld monetary values.
                if (string.IsNullOrEmpty(values[i]))
                {
                    continue;
                }

                switch (headers[i])
                {
                    case ProjectColumn.ProjectId:
                        project.ProjectName = values[i];
                        break;

                    case ProjectColumn.ProjectDescription:
                        project.ProjectDescription = values[i];
                        break;

                    case ProjectColumn.ProjectLifeCycle:
                        // Each localized text is compared case-insensitively under the current
                        // culture, and unmatched text leaves InPlanning in place. Every if is
                        // checked, so if two resource texts were equal, the last matching one
                        // would win.
                        if (values[i].Equals(ProjectTaskResource.LifeCycle_InPlanning, StringComparison.CurrentCultureIgnoreCase)) { project.ProjectLifeCycle = ProjectLifeCycle.InPlanning; }
                        if (values[i].Equals(ProjectTaskResource.LifeCylce_Active, StringComparison.CurrentCultureIgnoreCase)) { project.ProjectLifeCycle = ProjectLifeCycle.Active; }
                        if (values[i].Equals(ProjectTaskResource.LifeCylce_Done, StringComparison.CurrentCultureIgnoreCase)) { project.ProjectLifeCycle = ProjectLifeCycle.Done; }
                        if (values[i].Equals(ProjectTaskResource.LifeCycle_Deleted, StringComparison.CurrentCultureIgnoreCase)) { project.ProjectLifeCycle = ProjectLifeCycle.Deleted; }
                        break;

                    case ProjectColumn.TextColor:
                        // Color.FromName accepts a known colour name such as those export writes.
                        // Any other text yields a colour whose IsKnownColor is false, and
                        // ColorTranslator.FromHtml then parses the value, for example "#123456"
                        // into ARGB 0xFF123456 with full alpha.
                        var textColor = Color.FromName(values[i]);
                        if (!textColor.IsKnownColor)
                        {
                            textColor = ColorTranslator.FromHtml(values[i]);
                        }

                        project.TextColor = textColor.ToArgb();
                        break;

                    case ProjectColumn.BackgroundColor:
                        // Same name-then-HTML parsing as the text colour.
                        var backColor = Color.FromName(values[i]);
                        if (!backColor.IsKnownColor)
                        {
                            backColor = ColorTranslator.FromHtml(values[i]);
                        }

                        project.BackgroundColor = backColor.ToArgb();
                        break;

                    case ProjectColumn.StartDate:
                        // Parsed with the current culture; an unparseable date is dropped
                        // silently. Together with the other date, it decides IsProjectTimeLimited
                        // at the end.
                        if (DateTime.TryParse(values[i], out var startDate)) { project.StartDate = startDate; }
                        break;

                    case ProjectColumn.EndDate:
                        if (DateTime.TryParse(values[i], out var endDate)) { project.EndDate = endDate; }
                        break;

                    case ProjectColumn.MaxWorkingTime:
                        // Only a successfully parsed value switches IsWorkingTimeRestricted on. No
                        // range check is applied, so "0" or a negative number also enables it.
                        if (double.TryParse(values[i], out var maxWorkingTime))
                        {
                            project.MaxWorkingTime = maxWorkingTime;
                            project.IsWorkingTimeRestricted = true;
                        }
                        break;

                    case ProjectColumn.CustomerName:
                        // Whichever customer column comes first creates the CustomerDto, and the
                        // other fills in the same instance. Column order therefore does not
                        // matter, and only the name and reference number are set.
                        if (project.Customer == null)
                        {
                            project.Customer = new Core.Services.CustomerService.Dto.CustomerDto { CustomerName = values[i] };
                        }
                        else { project.Customer.CustomerName = values[i]; }
                        break;

                    case ProjectColumn.CustomerRefNr:
                        if (project.Customer == null)
                        {
                            project.Customer = new Core.Services.CustomerService.Dto.CustomerDto { CustomerRefNr = values[i] };
                        }
                        else { project.Customer.CustomerRefNr = values[i]; }
                        break;

                    case ProjectColumn.Status:
                        // Matched like the life cycle; unmatched text leaves ManualProjectState at
                        // the DTO's default.
                        if (values[i].Equals(ProjectTaskResource.ProjectState_Calculated, StringComparison.CurrentCultureIgnoreCase)) { project.ManualProjectState = ProjectState.Calculated; }
                        if (values[i].Equals(ProjectTaskResource.ProjectState_Green, StringComparison.CurrentCultureIgnoreCase)) { project.ManualProjectState = ProjectState.Green; }
                        if (values[i].Equals(ProjectTaskResource.ProjectState_Yellow, StringComparison.CurrentCultureIgnoreCase)) { project.ManualProjectState = ProjectState.Yellow; }
                        if (values[i].Equals(ProjectTaskResource.ProjectState_Red, StringComparison.CurrentCultureIgnoreCase)) { project.ManualProjectState = ProjectState.Red; }
                        break;

                    case ProjectColumn.StatusDescription:
                        project.ProjectStateDescription = values[i];
                        break;

                    case ProjectColumn.IsOnBlackList:
                        // Inverse of export: Yes means the project inherits common tasks, so
                        // DontInheritCommonTasks becomes false. The "no" text sets it to true, and
                        // other text keeps the default false.
                        if (values[i].Equals(CoreResource.Yes, StringComparison.CurrentCultureIgnoreCase)) { project.DontInheritCommonTasks = false; }
                        if (values[i].Equals(CoreResource.NoLined, StringComparison.CurrentCultureIgnoreCase)) { project.DontInheritCommonTasks = true; }
                        break;

                    case ProjectColumn.IsOrderBased:
                        if (values[i].Equals(CoreResource.Yes, StringComparison.CurrentCultureIgnoreCase)) { project.IsOrderBased = true; }
                        if (values[i].Equals(CoreResource.NoLined, StringComparison.CurrentCultureIgnoreCase)) { project.IsOrderBased = false; }
                        break;

                    case ProjectColumn.CostCenter:
                        project.CostCenter = values[i];
                        break;

                    case ProjectColumn.ProjectCode:
                        project.ProjectCode = values[i];
                        break;

                    case ProjectColumn.OrderType:
                        // Unmatched order-type text leaves OrderType at the DTO's default.
                        if (values[i].Equals(ProjectTaskResource.OrderType_Undefined, StringComparison.CurrentCultureIgnoreCase)) { project.OrderType = OrderType.Undefined; }
                        if (values[i].Equals(ProjectTaskResource.OrderType_PrivateSector, StringComparison.CurrentCultureIgnoreCase)) { project.OrderType = OrderType.PrivateSectorTask; }
                        if (values[i].Equals(ProjectTaskResource.OrderType_PublicService, StringComparison.CurrentCultureIgnoreCase)) { project.OrderType = OrderType.PublicServiceTask; }
                        if (values[i].Equals(ProjectTaskResource.OrderType_SupplyOfTemporaryWorkers, StringComparison.CurrentCultureIgnoreCase)) { project.OrderType = OrderType.SupplyOfTemporaryWorkers; }
                        if (values[i].Equals(ProjectTaskResource.OrderType_ServiceContract, StringComparison.CurrentCultureIgnoreCase)) { project.OrderType = OrderType.ServiceContract; }
                        if (values[i].Equals(ProjectTaskResource.OrderType_ContractToProduceAWork, StringComparison.CurrentCultureIgnoreCase)) { project.OrderType = OrderType.ContractToProduceAWork; }
                        break;

                    case ProjectColumn.ContractId:
                        project.ContractId = values[i];
                        break;

                    case ProjectColumn.PlaceOfServiceProvision:
                        project.PlaceOfServiceProvision = values[i];
                        break;

                    case ProjectColumn.ChargingJourneyTime:
                        // Parsed with the current culture, so the "N2" form written by export is
                        // accepted; unparseable text leaves the field unset.
                        if (double.TryParse(values[i], out var chargingJourneyTime)) { project.ChargingJourneyTime = chargingJourneyTime; }
                        break;

                    case ProjectColumn.YellowTrafficLight:
                        // Bad text keeps the default yellow threshold of 1.0, and the red one
                        // keeps 2.0. No check ties the two thresholds together.
                        if (double.TryParse(values[i], out var yellowTrafficLight))
                        {
                            project.YellowTrafficLight = yellowTrafficLight;
                        }
                        break;

                    case ProjectColumn.RedTrafficLight:
                        if (double.TryParse(values[i], out var redTrafficLight))
                        {
                            project.RedTrafficLight = redTrafficLight;
                        }
                        break;

                    case ProjectColumn.Account:
                        if (monetaryAllowed)
                        {
                            project.Account = values[i];
                        }
                        break;

                    case ProjectColumn.Price:
                        // Permission and parse must both succeed. IsPaid is then derived from the
                        // price: "0" or a negative price marks the project unpaid, and "12.50"
                        // marks it paid.
                        if (monetaryAllowed && double.TryParse(values[i], out var pricePerHour))
                        {
                            project.PricePerHour = pricePerHour;
                            project.IsPaid = pricePerHour > 0;
                        }
                        break;

                    case ProjectColumn.Vat:
                        if (monetaryAllowed && double.TryParse(values[i], out var vat))
                        {
                            project.Vat = vat;
                        }
                        break;

                    case ProjectColumn.Currency:
                        if (monetaryAllowed)
                        {
                            project.Currency = values[i];
                        }
                        break;

                    case ProjectColumn.RoundPrecisionInMinutes:
                        if (monetaryAllowed)
                        {
                            // Unparseable text falls back to 1, and parsed values are clamped to
                            // at least 1: "15" stays 15, while "0" and "-5" both become 1.
                            project.RoundPrecisionInMinutes = int.TryParse(values[i], out var roundPrecisionInMinutes) ? Math.Max(1, roundPrecisionInMinutes) : 1;
                        }
                        break;

                    case ProjectColumn.Rounding:
                        if (monetaryAllowed)
                        {
                            // Matched like the other localized enums; unmatched text keeps
                            // NoRounding.
                            if (values[i].Equals(ProjectTaskResource.Rounding_NotRounded, StringComparison.CurrentCultureIgnoreCase)) { project.Rounding = Enums.TimeEntries.Rounding.NoRounding; }
                            if (values[i].Equals(ProjectTaskResource.Rounding_Rounded, StringComparison.CurrentCultureIgnoreCase)) { project.Rounding = Enums.TimeEntries.Rounding.Rounded; }
                            if (values[i].Equals(ProjectTaskResource.Rounding_RoundUp, StringComparison.CurrentCultureIgnoreCase)) { project.Rounding = Enums.TimeEntries.Rounding.RoundingUp; }
                            if (values[i].Equals(ProjectTaskResource.Rounding_RoundDown, StringComparison.CurrentCultureIgnoreCase)) { project.Rounding = Enums.TimeEntries.Rounding.RoundingDown; }
                        }
                        break;

                    case ProjectColumn.Availability:
                        // The initializer sets no availability, so unmatched text leaves whatever
                        // ProjectDto starts with.
                        if (values[i].Equals(ProjectTaskResource.AvailableForAll, StringComparison.CurrentCultureIgnoreCase)) { project.ProjectAvailability = ProjectAvailability.AvailableForAllResources; }
                        if (values[i].Equals(ProjectTaskResource.AvailableForSelected, StringComparison.CurrentCultureIgnoreCase)) { project.ProjectAvailability = ProjectAvailability.AvailableForSelectedResources; }
                        if (values[i].Equals(ProjectTaskResource.AvailableForNone, StringComparison.CurrentCultureIgnoreCase)) { project.ProjectAvailability = ProjectAvailability.AvailableForNoResource; }
                        break;

                    case ProjectColumn.ParentProject:
                        project.ParentProjectName = values[i];
                        break;

                    case ProjectColumn.ProjectOwner:
                        // Only the display name is carried: the owner is a new UserProfileDto
                        // holding nothing but SaveAsName.
                        project.ProjectOwner = new UserProfileDto { SaveAsName = values[i] };
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            // The project counts as time-limited only when both StartDate and EndDate were parsed
            // from the row; one date alone leaves it false.
            project.IsProjectTimeLimited = project.StartDate != null && project.EndDate != null;

            return project;
        }

        #endregion methods
    }
}
