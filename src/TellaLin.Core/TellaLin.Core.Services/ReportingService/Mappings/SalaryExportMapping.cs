/*
 * Registers two-way mappings between ReportSalaryTimeDto and ISalaryExport and wraps them in two
 * conversion helpers. The helpers rely on the maps that Init creates.
 */
using System;
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Dao.Reporting;

namespace TellaLin.Core.Services.ReportingService.Mappings
{
    /// <summary>
    /// Exported salary times are stored per user; the report row names the user by id only.
    /// </summary>
    public static class SalaryExportMapping
    {
        public static void Init()
        {
            // Init creates the maps only when TryRegister accepts this class's full name;
            // otherwise it returns at once.
            if (!Mapper.TryRegister(typeof(SalaryExportMapping).FullName))
                return;

            // The export's Id is never taken from the DTO. A DTO without a User yields Guid.Empty
            // as UserId instead of a null-reference failure.
            Mapper.CreateMap<ReportSalaryTimeDto, ISalaryExport>()
                .ForMember(dest => dest.Id, opt => opt.Ignore())
                .ForMember(dest => dest.UserId, opt => opt.MapFrom(src => src.User == null ? Guid.Empty : src.User.Id));

            // In the reverse direction only the user's Id is set, on a new ReportUserDto; the
            // user's other fields stay at their defaults.
            Mapper.CreateMap<ISalaryExport, ReportSalaryTimeDto>()
                .ForMember(dto => dto.User, opt => opt.MapFrom(src => new ReportUserDto { Id = src.UserId }));
        }

        public static ISalaryExport ToSalaryExport(ReportSalaryTimeDto salaryTime)
        {
            // The target is always a new SalaryExport instance, so the caller receives a fresh
            // object for each DTO.
            return Mapper.Map<ReportSalaryTimeDto, ISalaryExport>(salaryTime, new SalaryExport());
        }

        public static ReportSalaryTimeDto ToReportSalaryTime(ISalaryExport salaryExport)
        {
            return Mapper.Map<ISalaryExport, ReportSalaryTimeDto>(salaryExport);
        }
    }
}
