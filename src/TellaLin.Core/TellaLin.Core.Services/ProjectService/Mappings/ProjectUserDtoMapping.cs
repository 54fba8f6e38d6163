/*
 * Converts project-membership records and user records into a single ProjectUserDto. Init
 * registers two maps, one per source type, and each map ignores the fields the other one fills.
 * ToProjectUserDto applies them in order to one DTO, then copies the user's rights and the
 * project's name by hand. Init must run before ToProjectUserDto.
 */
using System;
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Users;
using TellaLin.Enums.Projects;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;


namespace TellaLin.Core.Services.ProjectService.Mappings
{
    public static class ProjectUserDtoMapping
    {
        public static void Init()
        {
            // The registration key is this class's full name, so repeated Init calls return here
            // and the maps are created only once.
            if (!Mapper.TryRegister(typeof(ProjectUserDtoMapping).FullName))
            {
                return;
            }

            Mapper.CreateMap<IProjectUser, ProjectUserDto>()
                .ForMember(dto => dto.ScheduledWork, opt => opt.MapFrom(src => src.ScheduledWork))
                .ForMember(dto => dto.ProjectId, opt => opt.MapFrom(src => src.ProjectId))
                .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.UserId))
                .ForMember(dto => dto.PoolType, opt => opt.MapFrom(src =>
                    src.PoolType.Equals("S", StringComparison.InvariantCultureIgnoreCase) ? PoolType.Scheduled :
                        src.PoolType.Equals("P", StringComparison.InvariantCultureIgnoreCase) ? PoolType.Personal : PoolType.Unknown))
                .ForMember(dto => dto.MemberType, opt => opt.MapFrom(src => src.MemberType))
                .ForMember(dto => dto.UserRights, opt => opt.Ignore())
                .ForMember(dto => dto.ProjectName, opt => opt.Ignore())
                .ForMember(dto => dto.Email, opt => opt.Ignore())
                .ForMember(dto => dto.LogonName, opt => opt.Ignore())
                .ForMember(dto => dto.SaveAsName, opt => opt.Ignore())
                .ForMember(dto => dto.UserName, opt => opt.Ignore())
                .AssertConfigurationIsValid();

            // The user fields left unset by the membership map are filled here, and every
            // membership field is ignored so that an overlay keeps them.
            Mapper.CreateMap<ICoreUser, ProjectUserDto>()
                .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dto => dto.SaveAsName, opt => opt.MapFrom(src => UserStub.GetSaveAsName(src.UserName, src.LogonName)))
                .ForMember(dto => dto.LogonName, opt => opt.MapFrom(src => src.LogonName))
                .ForMember(dto => dto.UserName, opt => opt.MapFrom(src => src.UserName))
                .ForMember(dto => dto.Email, opt => opt.MapFrom(src => src.Email))

                .ForMember(dto => dto.ScheduledWork, opt => opt.Ignore())
                .ForMember(dto => dto.ProjectId, opt => opt.Ignore())
                .ForMember(dto => dto.PoolType, opt => opt.Ignore())
                .ForMember(dto => dto.ProjectName, opt => opt.Ignore())
                .ForMember(dto => dto.UserRights, opt => opt.Ignore())
                .ForMember(dto => dto.MemberType, opt => opt.Ignore())
                .AssertConfigurationIsValid();
        }

        public static ProjectUserDto ToProjectUserDto(this IProjectUser projectUser, IUser user, IProject project)
        {
            // Id starts as the membership's UserId and is replaced by the user's own Id when a
            // user is given.
            var projectUserDto = Mapper.Map<IProjectUser, ProjectUserDto>(projectUser);
            if (user != null)
            {
                // The existing DTO is passed as the destination, so the ignored membership fields
                // keep their values.
                projectUserDto = Mapper.Map<ICoreUser, ProjectUserDto>(user, projectUserDto);
                projectUserDto.UserRights = user.Rights;
            }
            // With a null project, ProjectName stays unset because both maps ignore it.
            if(project!=null)
            {
                projectUserDto.ProjectName = project.ProjectName;
            }

            return projectUserDto;
        }

    }
}
