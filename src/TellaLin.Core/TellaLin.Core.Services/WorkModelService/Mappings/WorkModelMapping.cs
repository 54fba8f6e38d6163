/*
 * Maps work models to WorkModelDto and back, exposed as extension methods. Init must run before
 * ToWorkModelDto or ToWorkModel, since both rely on the maps it creates. Going out, the DTO gets
 * seven dated workday entries starting at ValidSince. Coming back, the mapper derives the weekly
 * totals, and ToWorkModel then fills each weekday from its matching DTO entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.WorkModelService.Dto;
using TellaLin.Dao.Users;

namespace TellaLin.Core.Services.WorkModelService.Mappings
{
    public static class WorkModelMapping
    {
        public static void Init()
        {
            // When Mapper.TryRegister rejects this class's full name, Init returns without
            // creating either map.
            if (!Mapper.TryRegister(typeof(WorkModelMapping).FullName))
                return;

            // Id and IsShortTimeWork come from CurrentWorkModel and ValidSince from the source
            // itself; IsDefaultModel is ignored, so it keeps the DTO's default value.
            Mapper.CreateMap<IWorkModels, WorkModelDto>()
                .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.CurrentWorkModel.Id))
                .ForMember(dto => dto.ValidSince, opt => opt.MapFrom(src => src.ValidSince))
                .ForMember(dto => dto.IsDefaultModel, opt => opt.Ignore())
                .ForMember(
                    dto => dto.WorkdayModels,
                    opt => opt.MapFrom(src =>
                    {
                        var modelsList = new List<WorkdayDto>();
                        // Seven consecutive dates from ValidSince cover every weekday exactly
                        // once; a Wednesday start gives Wednesday through Tuesday.
                        for (int i = 0; i < 7; i++)
                        {
                            var theday = src.ValidSince.AddDays(i);
                            var wdmodel = WorkModelStub.GetWorkDayModel(src, theday);
                            modelsList.Add(wdmodel.ToWorkdayDto(theday));
                        }

                        return modelsList;
                    })
                )
                .ForMember(dto => dto.IsShortTimeWork, opt => opt.MapFrom(src => src.CurrentWorkModel.IsShortTimeWork))
                .AssertConfigurationIsValid();

            // The weekday properties are ignored here and assigned by ToWorkModel. A default model
            // gets DateTime.MinValue as ValidSince. Only days with HasToWork count: five such days
            // with WorkingTime 8 give WorkdaysPerWeek 5 and HoursPerWeek 40.
            Mapper.CreateMap<WorkModelDto, IWorkModel>()
                .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dto => dto.ValidSince, opt => opt.MapFrom(src => src.IsDefaultModel ? DateTime.MinValue : src.ValidSince))
                .ForMember(dto => dto.Sunday, opt => opt.Ignore())
                .ForMember(dto => dto.Monday, opt => opt.Ignore())
                .ForMember(dto => dto.Tuesday, opt => opt.Ignore())
                .ForMember(dto => dto.Wednesday, opt => opt.Ignore())
                .ForMember(dto => dto.Thursday, opt => opt.Ignore())
                .ForMember(dto => dto.Friday, opt => opt.Ignore())
                .ForMember(dto => dto.Saturday, opt => opt.Ignore())
                .ForMember(dto => dto.WorkdaysPerWeek, opt => opt.MapFrom(src => src.WorkdayModels.Count(wm => wm.HasToWork)))
                .ForMember(dto => dto.HoursPerWeek, opt => opt.MapFrom(src => src.WorkdayModels.Where(wm => wm.HasToWork).Sum(wm => wm.WorkingTime)))
                .ForMember(dto => dto.IsNew, opt => opt.Ignore())
                .ForMember(dto => dto.IsShortTimeWork, opt => opt.MapFrom(src => src.IsShortTimeWork))
                // will be ignored any way....
                .ForMember(dto => dto.UserId, opt => opt.Ignore())
                .AssertConfigurationIsValid(new WorkModelStub());
        }

        public static WorkModelDto ToWorkModelDto(this IWorkModels workmodel)
        {
            return Mapper.Map<IWorkModels, WorkModelDto>(workmodel);
        }

        public static IWorkModel ToWorkModel(this WorkModelDto workmodelDto)
        {
            // The mapper fills a new WorkModelStub, and the weekday properties it skipped are set
            // just below.
            var workModel = Mapper.Map<WorkModelDto, IWorkModel>(workmodelDto, new WorkModelStub());

            // Each weekday takes the first entry whose Date falls on it, so list order doesn't
            // matter, but First throws InvalidOperationException if any weekday has no entry.
            workModel.Sunday = workmodelDto.WorkdayModels.First(wm => wm.Date.DayOfWeek == DayOfWeek.Sunday).ToWorkday();
            workModel.Monday = workmodelDto.WorkdayModels.First(wm => wm.Date.DayOfWeek == DayOfWeek.Monday).ToWorkday();
            workModel.Tuesday = workmodelDto.WorkdayModels.First(wm => wm.Date.DayOfWeek == DayOfWeek.Tuesday).ToWorkday();
            workModel.Wednesday = workmodelDto.WorkdayModels.First(wm => wm.Date.DayOfWeek == DayOfWeek.Wednesday).ToWorkday();
            workModel.Thursday = workmodelDto.WorkdayModels.First(wm => wm.Date.DayOfWeek == DayOfWeek.Thursday).ToWorkday();
            workModel.Friday = workmodelDto.WorkdayModels.First(wm => wm.Date.DayOfWeek == DayOfWeek.Friday).ToWorkday();
            workModel.Saturday = workmodelDto.WorkdayModels.First(wm => wm.Date.DayOfWeek == DayOfWeek.Saturday).ToWorkday();

            return workModel;
        }
    }
}
