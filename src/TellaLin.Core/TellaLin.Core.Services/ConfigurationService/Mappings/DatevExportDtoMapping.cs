/*
 * Builds two one-way mappings between export settings and their DTOs and offers extension methods
 * that apply them. Init registers a read map from IDatevExport to DatevExportDto and a write map
 * from DatevExportSaveDto to IDatevExportSave. Each chain ends in a configuration check, and a
 * static flag makes later Init calls return at once. ToDatevExportDto and ToDatevExport run those
 * registered maps, so Init has to run before either one is used. Writing targets a new
 * DatevExportSaveStub on each call, which gives the interface-typed result a concrete object.
 */
using System.Linq.Expressions;
using PrilaVia.Utils;
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Dao.Settings;

namespace TellaLin.Core.Services.ConfigurationService.Mappings
{
    /// <summary>
    /// A static holder, so the setup method and both extension methods work against the same flag
    /// and the same maps registered with Mapper.
    /// </summary>
    public static class DatevExportDtoMapping
    {
        /// <summary>
        /// Becomes true only after both chains, including their checks, have completed; if either
        /// chain throws, it stays false and a later Init call runs the whole setup again.
        /// </summary>
        private static bool isInitialized;

        /// <summary>
        /// Can be called more than once; only the first call that completes registers the maps, and
        /// later calls do nothing.
        /// </summary>
        public static void Init()
        {
            // Returning here keeps the two maps from being created a second time.
            if (isInitialized) { return; }

            // The read map: each listed DTO member is bound explicitly to a source member, and the
            // members that have no source are ignored rather than left unconfigured.
            Mapper.CreateMap<IDatevExport, DatevExportDto>()
                // IDatevExport (028) keeps no export type; the DTO reports the default.
                .ForMember(dto => dto.ExportType, opt => opt.Ignore())
                .ForMember(
                    dto => dto.AccountendNo,
                    opt =>
                    {
                        // Each MapFrom entry binds the DTO member to its source by name, even
                        // where the names match, so a rename on either side must be made in this
                        // list too.
                        return opt.MapFrom(src => src.AccountendNo);
                    }
                )
                .ForMember(
                    dto => dto.ClientNo,
                    opt =>
                    {
                        return opt.MapFrom(src => src.ClientNo);
                    }
                )
                .ForMember(
                    dto => dto.SicknessCostcenter,
                    opt =>
                    {
                        // The cost-center members appear only in this read map; the write map
                        // further down lists none of them.
                        return opt.MapFrom(src => src.SicknessCostcenter);
                    }
                )
                .ForMember(
                    dto => dto.LeaveCostcenter,
                    opt =>
                    {
                        return opt.MapFrom(src => src.LeaveCostcenter);
                    }
                )
                .ForMember(
                    dto => dto.OfficialBankHolidayCostcenter,
                    opt =>
                    {
                        // The source spells this member OfficialBankHolidayCostCenter with a
                        // capital C, while the DTO member ends in Costcenter, so the two names
                        // differ only by case.
                        return opt.MapFrom(src => src.OfficialBankHolidayCostCenter);
                    }
                )
                .ForMember(
                    dto => dto.SpecialLeaveCostcenter,
                    opt =>
                    {
                        // The same case difference applies here: the source member is
                        // SpecialLeaveCostCenter and the DTO member is SpecialLeaveCostcenter.
                        return opt.MapFrom(src => src.SpecialLeaveCostCenter);
                    }
                )
                .ForMember(
                    dto => dto.CorrectionCostCenter,
                    opt =>
                    {
                        // Unlike the two entries above, this member uses CostCenter on both sides.
                        return opt.MapFrom(src => src.CorrectionCostCenter);
                    }
                )
                .ForMember(
                    dto => dto.FixedSalaryTypeNo,
                    opt =>
                    {
                        return opt.MapFrom(src => src.FixedSalaryTypeNo);
                    }
                )
                .ForMember(
                    dto => dto.TemporaryHourlyWageTypeNo,
                    opt =>
                    {
                        return opt.MapFrom(src => src.TemporaryHourlyWageTypeNo);
                    }
                )
                .ForMember(
                    dto => dto.HourlyWageTypeNo,
                    opt =>
                    {
                        return opt.MapFrom(src => src.HourlyWageTypeNo);
                    }
                )
                .ForMember(
                    dto => dto.SicknessTypeNo,
                    opt =>
                    {
                        return opt.MapFrom(src => src.SicknessTypeNo);
                    }
                )
                .ForMember(
                    dto => dto.LeaveTypeNo,
                    opt =>
                    {
                        return opt.MapFrom(src => src.LeaveTypeNo);
                    }
                )
                .ForMember(
                    dto => dto.SpecialLeaveTypeNo,
                    opt =>
                    {
                        return opt.MapFrom(src => src.SpecialLeaveTypeNo);
                    }
                )
                .ForMember(
                    dto => dto.PaidOvertimeTypeNo,
                    opt =>
                    {
                        // Paid overtime has its own number, separate from OvertimeTypeNo at the
                        // end of the chain; each is copied on its own.
                        return opt.MapFrom(src => src.PaidOvertimeTypeNo);
                    }
                )
                .ForMember(
                    dto => dto.OnCallServiceTypeNo,
                    opt =>
                    {
                        return opt.MapFrom(src => src.OnCallServiceTypeNo);
                    }
                )
                .ForMember(
                    dto => dto.ShortTimeWorkTypeNo,
                    opt =>
                    {
                        return opt.MapFrom(src => src.ShortTimeWorkTypeNo);
                    }
                )
                .ForMember(
                    dto => dto.NightShiftTypeNo,
                    opt =>
                    {
                        return opt.MapFrom(src => src.NightShiftTypeNo);
                    }
                )
                .ForMember(
                    dto => dto.NightShiftCoreTypeNo,
                    opt =>
                    {
                        // NightShiftCoreTypeNo is a separate value next to NightShiftTypeNo, and
                        // neither is derived from the other in this mapping.
                        return opt.MapFrom(src => src.NightShiftCoreTypeNo);
                    }
                )
                .ForMember(
                    dto => dto.SaturdayWorkAmTypeNo,
                    opt =>
                    {
                        // Saturday work is carried as separate AM and PM numbers, and the DTO's
                        // combined SaturdayWorkTypeNo is ignored below.
                        return opt.MapFrom(src => src.SaturdayWorkAmTypeNo);
                    }
                )
                .ForMember(
                    dto => dto.SaturdayWorkPmTypeNo,
                    opt =>
                    {
                        return opt.MapFrom(src => src.SaturdayWorkPmTypeNo);
                    }
                )
                .ForMember(
                    dto => dto.SundayWorkTypeNo,
                    opt =>
                    {
                        return opt.MapFrom(src => src.SundayWorkTypeNo);
                    }
                )
                .ForMember(
                    dto => dto.OfficialBankHolidayTypeNo,
                    opt =>
                    {
                        return opt.MapFrom(src => src.OfficialBankHolidayTypeNo);
                    }
                )
                .ForMember(
                    dto => dto.OvertimeTypeNo,
                    opt =>
                    {
                        // The last mapped member of the read chain; the two ignores that follow
                        // cover the DTO members that have no entry above.
                        return opt.MapFrom(src => src.OvertimeTypeNo);
                    }
                )
                // Not carried by IDatevExport (or computed by the query): left at the default.
                .ForMember(d => d.SaturdayWorkTypeNo, opt => opt.Ignore())
                .ForMember(d => d.SicknessNotPaidTypeNo, opt => opt.Ignore())
                .AssertConfigurationIsValid()
            ;

            // The write map: here the lambda parameter named dto selects a member of
            // IDatevExportSave, the destination, and src is the DatevExportSaveDto being saved.
            Mapper.CreateMap<DatevExportSaveDto, IDatevExportSave>()
                // IDatevExportSave (028) keeps no export type, so DatevExportSaveDto.ExportType is not stored.
                .ForMember(
                    dto => dto.AccountendNo,
                    opt =>
                    {
                        // Account and client numbers come first, as in the read map.
                        return opt.MapFrom(src => src.AccountendNo);
                    }
                )
                .ForMember(
                    dto => dto.ClientNo,
                    opt =>
                    {
                        return opt.MapFrom(src => src.ClientNo);
                    }
                )
                .ForMember(
                    dto => dto.FixedSalaryTypeNo,
                    opt =>
                    {
                        // From here on, the type-number members follow the same order as in the
                        // read map, so the two lists can be compared line by line when a member is
                        // added or renamed.
                        return opt.MapFrom(src => src.FixedSalaryTypeNo);
                    }
                )
                .ForMember(
                    dto => dto.TemporaryHourlyWageTypeNo,
                    opt =>
                    {
                        return opt.MapFrom(src => src.TemporaryHourlyWageTypeNo);
                    }
                )
                .ForMember(
                    dto => dto.HourlyWageTypeNo,
                    opt =>
                    {
                        return opt.MapFrom(src => src.HourlyWageTypeNo);
                    }
                )
                .ForMember(
                    dto => dto.SicknessTypeNo,
                    opt =>
                    {
                        return opt.MapFrom(src => src.SicknessTypeNo);
                    }
                )
                .ForMember(
                    dto => dto.LeaveTypeNo,
                    opt =>
                    {
                        return opt.MapFrom(src => src.LeaveTypeNo);
                    }
                )
                .ForMember(
                    dto => dto.SpecialLeaveTypeNo,
                    opt =>
                    {
                        return opt.MapFrom(src => src.SpecialLeaveTypeNo);
                    }
                )
                .ForMember(
                    dto => dto.PaidOvertimeTypeNo,
                    opt =>
                    {
                        return opt.MapFrom(src => src.PaidOvertimeTypeNo);
                    }
                )
                .ForMember(
                    dto => dto.OnCallServiceTypeNo,
                    opt =>
                    {
                        return opt.MapFrom(src => src.OnCallServiceTypeNo);
                    }
                )
                .ForMember(
                    dto => dto.ShortTimeWorkTypeNo,
                    opt =>
                    {
                        return opt.MapFrom(src => src.ShortTimeWorkTypeNo);
                    }
                )
                .ForMember(
                    dto => dto.NightShiftTypeNo,
                    opt =>
                    {
                        return opt.MapFrom(src => src.NightShiftTypeNo);
                    }
                )
                .ForMember(
                    dto => dto.NightShiftCoreTypeNo,
                    opt =>
                    {
                        return opt.MapFrom(src => src.NightShiftCoreTypeNo);
                    }
                )
                .ForMember(
                    dto => dto.SaturdayWorkAmTypeNo,
                    opt =>
                    {
                        return opt.MapFrom(src => src.SaturdayWorkAmTypeNo);
                    }
                )
                .ForMember(
                    dto => dto.SaturdayWorkPmTypeNo,
                    opt =>
                    {
                        return opt.MapFrom(src => src.SaturdayWorkPmTypeNo);
                    }
                )
                .ForMember(
                    dto => dto.SundayWorkTypeNo,
                    opt =>
                    {
                        return opt.MapFrom(src => src.SundayWorkTypeNo);
                    }
                )
                .ForMember(
                    dto => dto.OfficialBankHolidayTypeNo,
                    opt =>
                    {
                        return opt.MapFrom(src => src.OfficialBankHolidayTypeNo);
                    }
                )
                .ForMember(
                    dto => dto.OvertimeTypeNo,
                    opt =>
                    {
                        // The last mapped member of the write chain; the check that closes this
                        // chain is passed a new DatevExportStub, while actual mapping in
                        // ToDatevExport writes into a DatevExportSaveStub.
                        return opt.MapFrom(src => src.OvertimeTypeNo);
                    }
                )
                .AssertConfigurationIsValid(new DatevExportStub())
            ;

            // Set last, so the early return at the top of Init applies only once both maps have
            // been registered and checked.
            isInitialized = true;
        }

        /// <summary>
        /// An extension method, callable as export.ToDatevExportDto(); it uses the read map from
        /// Init, so ExportType, SaturdayWorkTypeNo and SicknessNotPaidTypeNo on the result are not
        /// filled from the source.
        /// </summary>
        public static DatevExportDto ToDatevExportDto(this IDatevExport registration)
        {
            return Mapper.Map<IDatevExport, DatevExportDto>(registration);
        }

        /// <summary>
        /// An extension method that turns a save DTO into the save object through the write map
        /// registered by Init; the DTO's cost-center values are not part of that map.
        /// </summary>
        public static IDatevExportSave ToDatevExport(this DatevExportSaveDto registration)
        {
            // IDatevExportSave is an interface and cannot be constructed, so a new
            // DatevExportSaveStub is passed as the destination. Each call gets its own instance,
            // and any member the write map does not list keeps the value the new stub starts with.
            return Mapper.Map<DatevExportSaveDto, IDatevExportSave>(registration, new DatevExportSaveStub());
        }
    }
}
