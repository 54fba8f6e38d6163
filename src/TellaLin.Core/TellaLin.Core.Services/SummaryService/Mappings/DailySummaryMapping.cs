/*
 * Converts day-level summary records into DailySummaryDto objects with the user profile attached.
 * Init builds a one-to-one member map from IDailyBasedSummary to DailySummaryDto and leaves User
 * out of it. ToDailySummaryDto runs that map and then fills User from a separately supplied IUser.
 * It depends on the map Init builds through Mapper.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.AuthenticationService.Mappings;
using TellaLin.Core.Services.SummaryService.Dto;
using TellaLin.Dao.Users;


namespace TellaLin.Core.Services.SummaryService.Mappings
{
   public static class DailySummaryMapping
   {
      /// <summary>
      /// Builds the IDailyBasedSummary-to-DailySummaryDto map and checks it with
      /// AssertConfigurationIsValid at the end of the chain.
      /// </summary>
      public static void Init()
      {
         // The class's full name is the registration key. When Mapper.TryRegister returns false,
         // Init returns before CreateMap, so the map is not built again.
         if (!Mapper.TryRegister(typeof (DailySummaryMapping).FullName))
            return;
         // Each mapped member copies the source property of the same name unchanged, such as
         // Worktime to Worktime and LeaveAsDays to LeaveAsDays. User is the one member set to
         // Ignore, because IDailyBasedSummary does not supply it; ToDailySummaryDto fills it
         // later.
         Mapper.CreateMap<IDailyBasedSummary, DailySummaryDto>()

            .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
            .ForMember(dto => dto.Date, opt => opt.MapFrom(src => src.Date))
            .ForMember(dto => dto.LogonTime, opt => opt.MapFrom(src => src.LogonTime))
            .ForMember(dto => dto.LogoffTime, opt => opt.MapFrom(src => src.LogoffTime))
            .ForMember(dto => dto.Description, opt => opt.MapFrom(src => src.Description))
            .ForMember(dto => dto.EstimatedWorktime, opt => opt.MapFrom(src => src.EstimatedWorktime))
            .ForMember(dto => dto.EstimatedPaidtime, opt => opt.MapFrom(src => src.EstimatedPaidtime))
            .ForMember(dto => dto.Worktime, opt => opt.MapFrom(src => src.Worktime))
            .ForMember(dto => dto.Overtime, opt => opt.MapFrom(src => src.Overtime))
            .ForMember(dto => dto.Sick, opt => opt.MapFrom(src => src.Sick))
            .ForMember(dto => dto.SickAsDays, opt => opt.MapFrom(src => src.SickAsDays))
            .ForMember(dto => dto.PaidSick, opt => opt.MapFrom(src => src.PaidSick))
            .ForMember(dto => dto.TakenOvertime, opt => opt.MapFrom(src => src.TakenOvertime))
            .ForMember(dto => dto.TakenOvertimeAsDays, opt => opt.MapFrom(src => src.TakenOvertimeAsDays))
            .ForMember(dto => dto.PaidLeave, opt => opt.MapFrom(src => src.PaidLeave))
            .ForMember(dto => dto.Leave, opt => opt.MapFrom(src => src.Leave))
            .ForMember(dto => dto.LeaveAsDays, opt => opt.MapFrom(src => src.LeaveAsDays))
            .ForMember(dto => dto.Breaktime, opt => opt.MapFrom(src => src.Breaktime))
            .ForMember(dto => dto.BankHoliday, opt => opt.MapFrom(src => src.BankHoliday))
            .ForMember(dto => dto.BankHolidayAsDays, opt => opt.MapFrom(src => src.BankHolidayAsDays))
            .ForMember(dto => dto.PaidBankHoliday, opt => opt.MapFrom(src => src.PaidBankHoliday))
            .ForMember(dto => dto.SpecialLeave, opt => opt.MapFrom(src => src.SpecialLeave))
            .ForMember(dto => dto.SpecialLeaveAsDays, opt => opt.MapFrom(src => src.SpecialLeaveAsDays))
            .ForMember(dto => dto.ShortTimeWork, opt => opt.MapFrom(src => src.ShortTimeWork))
            .ForMember(dto => dto.Usage, opt => opt.MapFrom(src => src.Usage))
            .ForMember(dto => dto.RemoteWork, opt => opt.MapFrom(src => src.RemoteWork))
            .ForMember(dto => dto.RemoteWorkAsDays, opt => opt.MapFrom(src => src.RemoteWorkAsDays))
            .ForMember(dto => dto.EveningSurchargeTime, opt => opt.MapFrom(src => src.EveningSurchargeTime))
            .ForMember(dto => dto.MorningSurchargeTime, opt => opt.MapFrom(src => src.MorningSurchargeTime))
            .ForMember(dto => dto.ProjectName, opt => opt.MapFrom(src => src.ProjectName))
            .ForMember(dto => dto.TaskName, opt => opt.MapFrom(src => src.TaskName))
            .ForMember(dto => dto.User, opt => opt.Ignore())
            .ForMember(dto => dto.WorktimeAsDays, opt => opt.MapFrom(src => src.WorktimeAsDays))
            .ForMember(dto => dto.DurationAsDays, opt => opt.MapFrom(src => src.DurationAsDays))
            .ForMember(dto => dto.DrivingTime, opt => opt.MapFrom(src => src.DrivingTime))
            .AssertConfigurationIsValid();
      }

      /// <summary>
      /// Extension method that uses the map built by Init and adds the profile of the user passed
      /// in, not one taken from the summary.
      /// </summary>
      public static DailySummaryDto ToDailySummaryDto(this IDailyBasedSummary summary, IUser user)
      {
         // Produces a DTO whose User is left unset by the map, because the map ignores that
         // member.
         var dto = Mapper.Map<IDailyBasedSummary, DailySummaryDto>(summary);
         // Fills the member the map ignores, using the user's ToUserProfileDto conversion. Any
         // User value written before this line is overwritten.
         dto.User = user.ToUserProfileDto();
         return dto;
      }
   }
}
