/*
 * Builds an ISummarySearch from a MonthlySummarySearchDto through a registered Mapper map. Init
 * defines the member rules once, and ToSummarySearch applies them to a new SummarySearchStub, so
 * it depends on Init having run.
 */
using System;
using System.Linq.Expressions;
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.SummaryService.Dto;
using TellaLin.Dao.Users;

namespace TellaLin.Core.Services.SummaryService.Mappings
{
	public static class MonthlySummarySearchMapping
	{
		public static void Init()
		{
			// Init does none of the map setup when TryRegister returns false for this class's full
			// name.
			if (!Mapper.TryRegister(typeof(MonthlySummarySearchMapping).FullName!)) return;
			// A null UserIds stays null; otherwise its items are spread into a new collection.
			// Null dates become DateTime.MinValue, and ignored members keep the target's own
			// values.
			Mapper.CreateMap<MonthlySummarySearchDto, ISummarySearch>()
				.ForMember(dto => dto.UserFiltering, opt => opt.MapFrom(src => src.UserFiltering))
				.ForMember(dto => dto.FilterUsers, opt => opt.MapFrom(src => src.UserIds == null ? null : [.. src.UserIds]))
				.ForMember(dto => dto.TimeFrameFiltering, opt => opt.MapFrom(src => src.TimeFrameFiltering))
				.ForMember(dto => dto.StartReporting, opt => opt.MapFrom(src => src.StartReporting ?? DateTime.MinValue))
				.ForMember(dto => dto.EndReporting, opt => opt.MapFrom(src => src.EndReporting ?? DateTime.MinValue))
				.ForMember(dto => dto.LastCalculationTime, opt => opt.MapFrom(src => src.LastCalculationTime ?? DateTime.MinValue))
				.ForMember(dto => dto.FilterSummaryIds, opt => opt.Ignore())
				.ForMember(dto => dto.IsNew, opt => opt.Ignore())
				.ForMember(dto => dto.Id, opt => opt.Ignore())
				// Not carried by MonthlySummarySearchDto (or computed by the query): left at the default.
				.ForMember(d => d.UserId, opt => opt.Ignore())
				.ForMember(d => d.FilterUserCondition, opt => opt.Ignore())
				.ForMember(d => d.FirstRow, opt => opt.Ignore())
				.ForMember(d => d.LastRow, opt => opt.Ignore())
				.ForMember(d => d.RowCount, opt => opt.Ignore())
				.AssertConfigurationIsValid(new SummarySearchStub());
		}

		/// <summary>
		/// Each call maps into a new SummarySearchStub. For example, a DTO with null StartReporting
		/// yields DateTime.MinValue, and Id and RowCount keep the stub's values.
		/// </summary>
		public static ISummarySearch ToSummarySearch(this MonthlySummarySearchDto monthly)
			=> Mapper.Map<MonthlySummarySearchDto, ISummarySearch>(monthly, new SummarySearchStub());
	}
}
