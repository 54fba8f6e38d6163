/*
 * Gathers the per-user data that reports are built from: monthly summaries taken from the cache or
 * loaded and calculated, work models resolved per month or per day, group assignments, salary
 * export settings, country names and audit field changes. GetSummaryData widens the range by one
 * month so that each reported month can take over its predecessor's TotalOvertime, then drops that
 * extra month. Both work model methods load all models for the users once and pick, for each
 * period, the model valid by then. The audit report checks authentication and coverage first, then
 * searches inside ExecuteSafeCall, whose result becomes the returned fault.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Model.PublicHolidays;
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using PrilaVia.Utils.Mapping;
using System.ServiceModel;
using MoreLinq;
using TellaLin.Core.Services.AuditTrailService.Dto;
using TellaLin.Core.Services.AuditTrailService.Mappings;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.ReportingService;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Core.Services.ReportingService.Events;
using TellaLin.Dao;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Groups;
using TellaLin.Dao.Settings;
using TellaLin.Dao.Users;
using TellaLin.Dao.Users.Events;
using TellaLin.Enums;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.Groups;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.Events;

namespace TellaLin.Core.Services
{
	public partial class ReportingServiceImpl : BaseServiceImpl, IReportingService, IDisposable, IHandleBackendMessage<AuditObjectModificationEvent>, IHandleBackendMessage<List<AuditObjectModificationEvent>>, IHandleBackendMessage<SetUserAttendanceEvent>, IHandleBackendMessage<RemoveUserFromCache>
	{
		protected internal List<ISummary> GetSummaryData(ITellaLinConnection connection, Dictionary<Guid, IUserLogonView> userLogons, DateTime startDate, DateTime endDate)
		{
			// An empty dictionary returns an empty list before any cache or database access.
			if( !userLogons.Any() )
			{
				return new List<ISummary>();
			}

			// The reassigned startDate is also used by the final filter. Example: a startDate of
			// 15 March becomes 15 February, reporting begins with February, and February summaries
			// are removed again at the end.
			startDate = startDate.AddMonths( -1 );
			var beginReporting = PrilaVia.Utils.TimeHelper.FirstDateInMonth( startDate );
			var endReporting = PrilaVia.Utils.TimeHelper.LastDateInMonth( endDate );

			var missingSummaries = new List<Tuple<int, int, Guid>>();
			var cachedSummaries = new List<Tuple<int, int, ISummary>>();

			foreach( var userLogon in userLogons )
			{
				// Steps one month at a time from beginReporting while the date is not past
				// endReporting, so a February to May range visits February, March, April and May.
				for( var date = beginReporting; date <= endReporting; date = date.AddMonths( 1 ) )
				{
					var summary = SummaryServiceCacheBl.LoadSummaryFromCache( connection, userLogon.Key, date.Month, date.Year );
					if( summary != null )
					{
						cachedSummaries.Add( new Tuple<int, int, ISummary>( date.Month, date.Year, summary ) );
						continue;
					}

					// An uncached month is queued only when the user has a FirstEntry and the
					// month is not earlier than the month of that entry. Users without a
					// FirstEntry get nothing for uncached months.
					if( userLogon.Value.FirstEntry.HasValue )
					{
						var entryFirstDate = PrilaVia.Utils.TimeHelper.FirstDateInMonth( userLogon.Value.FirstEntry.Value );
						if( date >= entryFirstDate )
						{
							missingSummaries.Add( new Tuple<int, int, Guid>( date.Month, date.Year, userLogon.Key ) );
						}
					}
				}
			}

			if( missingSummaries.Any() )
			{
				// Runs a single search over the users with missing months and the whole reporting
				// range before the per-month loads below.
				var search = new SummarySearchStub
				{
					UserFiltering = UserFiltering.Exclude,
					FilterUsers = missingSummaries.Select( ms => ms.Item3 ).Distinct().ToList(),
					TimeFrameFiltering = TimeFrameFiltering.Custom,
					StartReporting = beginReporting,
					EndReporting = endReporting
				};
				SummaryServiceBl.SearchSummaries( connection, search );

				// Users are processed in parallel on the same connection, each user's months in
				// date order. LoadSummary falls back to CalculateMonthlySummary, and months where
				// both give null are skipped.
				cachedSummaries.AddRange( missingSummaries
					.GroupBy( ms => ms.Item3 )
					.AsParallel()
					.SelectMany( missingValues =>
					{
						var result = new List<Tuple<int, int, ISummary>>();
						// Item2 is the year and Item1 the month, so months are ordered
						// chronologically.
						foreach( var missingValue in missingValues.OrderBy( ms => new DateTime( ms.Item2, ms.Item1, 1 ) ) )
						{
							var summary = SummaryServiceBl.LoadSummary( connection, missingValue.Item3, missingValue.Item1, missingValue.Item2 )
								?? SummaryServiceBl.CalculateMonthlySummary( connection, missingValue.Item3, missingValue.Item1, missingValue.Item2 );

							if( summary != null )
							{
								result.Add( new Tuple<int, int, ISummary>( missingValue.Item1, missingValue.Item2, summary ) );
							}
						}

						return result;
					} ).ToList() );
			}

			// Groups by the summary's own UserId and chains each month's PreviousMonthOvertime
			// from the month before it.
			foreach( var userSummary in cachedSummaries.GroupBy( fs => fs.Item3.UserId ) )
			{
				ISummary previousSummary = null;
				IUserLogonView logonProjection;
				// logonProjection stays null when the UserId is not in userLogons, and then the
				// user's earliest summary is left unchanged.
				userLogons.TryGetValue( userSummary.Key, out logonProjection );

				foreach( var summary in userSummary.OrderBy( us => us.Item3.Date ) )
				{
					// first try apply the "logically computed" previous overtime according to previous month's summary
					if( previousSummary != null )
					{
						// fast path: in case of monthly summaries the PreviousMonthOvertime was computed within CalculateMonthlySummary
						summary.Item3.PreviousMonthOvertime = previousSummary.TotalOvertime;
					}
					else if( logonProjection != null )
					{
						// fall back linear summaries: summary of the first ever logged on month includes completion of the user's PreviousOvertime property
						// in case of a 'repeating' report over _much_ time span I consider this the better approach than calling CalculateMonthlySummary
						if( logonProjection.FirstEntry.HasValue )
						{
							// The earliest summary takes the user's stored PreviousOvertime only
							// when it falls in the month of the first entry. Otherwise its
							// PreviousMonthOvertime is not touched.
							if( logonProjection.FirstEntry.Value.Month == summary.Item3.Month 
								&& logonProjection.FirstEntry.Value.Year == summary.Item3.Year )
							{
								var user = UserServiceBl.LoadUser( connection, userSummary.Key );
								summary.Item3.PreviousMonthOvertime = user.PreviousOvertime;
							}
						}
					}

					previousSummary = summary.Item3;
				}
			}

			// Removes the extra month added at the start by comparing month and year with the
			// shifted startDate.
			return cachedSummaries
				.Select( fs => fs.Item3 )
				.Where( s => s.Date.Month != startDate.Month || s.Date.Year != startDate.Year) // remove last month
				.ToList();
		}

		/// <summary>
		/// Keys are (user, month start) pairs, and the values are the work model valid for that
		/// month.
		/// </summary>
		protected internal Dictionary<Tuple<Guid, DateTime>, IWorkModels> GetMonthlyWorkModels( ITellaLinConnection connection, List<Guid> users, DateTime startDate, DateTime endDate )
		{
			var result = new Dictionary<Tuple<Guid, DateTime>, IWorkModels>();
			startDate = TimeHelper.FirstDateInMonth(startDate);
			endDate = TimeHelper.LastDateInMonth(endDate);
			var workModels = WorkModelServiceBl.LoadUserWorkModels( connection, users );

			foreach( var user in users )
			{
				var userWorkModels = workModels.Where( w => w.UserId == user ).OrderBy( w => w.ValidSince ).ToList();
				// Users without any work model get no keys at all.
				if( userWorkModels.Count == 0 )
				{
					continue;
				}

				// The month start is before the last date of the end month, so the end month is
				// included.
				for( var currentDate = startDate; currentDate < endDate; currentDate = currentDate.AddMonths( 1 ) )
				{
					var key = new Tuple<Guid, DateTime>( user, currentDate );
					
					// Scans from the newest model back and stops at the first whose ValidSince is
					// not after currentDate. Index 0 is never tested, so months before the
					// earliest model get the earliest model. Example: with models valid since
					// January and June, April gets the January model and July the June model.
					var index = userWorkModels.Count - 1;
					for( ; index > 0; index-- )
					{
						if( currentDate >= userWorkModels[index].ValidSince )
						{
							break;
						}
					}

					// Guards against duplicate ids in users, which would otherwise make Add throw.
					if( !result.ContainsKey( key ) )
					{
						result.Add( key, userWorkModels[index] );
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Per-day counterpart keyed by (user, date). Unlike the monthly version, days before a
		/// user's first model get no entry.
		/// </summary>
		protected internal Dictionary<Tuple<Guid, DateTime>, IWorkModels> GetDailyWorkModels( ITellaLinConnection connection, List<Guid> users, DateTime startDate, DateTime endDate )
		{
			var result = new Dictionary<Tuple<Guid, DateTime>, IWorkModels>();
			var workModels = WorkModelServiceBl.LoadUserWorkModels( connection, users );
			foreach( var user in users )
			{
				var userWorkModels = workModels.Where( wm => wm.UserId == user ).OrderBy( wm => wm.ValidSince ).ToList();

				foreach( var date in startDate.Range(endDate) )
				{
					var key = new Tuple<Guid, DateTime>( user, date );
					// The list is sorted by ValidSince, so LastOrDefault yields the latest model
					// already valid on that day.
					var workModel = userWorkModels.LastOrDefault( wm => wm.ValidSince <= date );
					if( !result.ContainsKey( key ) && workModel != null )
					{
						result.Add( key, workModel );
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Lookup keyed by user id. Within each user, the primary group comes first and the others
		/// follow by group name.
		/// </summary>
		private ILookup<Guid, IUserGroupMemberProjection> LoadGroupAssignments( ITellaLinConnection connection, IEnumerable<Guid> reportedUsers )
		{
			return
				UserGroupServiceBl.LoadUserGroupMembers( connection, GroupType.Group, reportedUsers.Select( id => new UserGroupUserTuple( Guid.Empty, id ) ) )
				.OrderBy( d => d.UserId )
				.ThenByDescending( d => d.IsPrimaryGroup )
				.ThenBy( d => d.GroupName )
				.ToLookup( d => d.UserId, d => d );
		}

		/// <summary>
		/// Duplicate ids are removed before loading. The result combines per-user calculation
		/// internals with the global export settings.
		/// </summary>
		private ReportingSalaryExport LoadUserSalaryExports(ITellaLinConnection connection, IEnumerable<Guid> reportedUsers)
		{
			var users = reportedUsers.Distinct( ).ToList( );
			var userSettings = ConfigurationProviderBl.LoadCalculationInternalsByUser( connection, users );
			var globalSettings = ConfigurationProviderBl.LoadDatevExportSettings( connection );

			return new ReportingSalaryExport(userSettings, globalSettings);
		}

		/// <summary>
		/// Returns the current time in UTC, and fault is always null.
		/// </summary>
		public virtual DateTime Sanity(out TpFault fault)
		{
			fault = null;
			return TimeHelper.Now( ).ToUniversalTime( );
		}

		/// <summary>
		/// Only users in coverage are filled in. Ids missing from either dictionary leave that name
		/// unchanged.
		/// </summary>
		private void ApplyCountryInformation( IEnumerable<ReportUserDto> users, Dictionary<Guid, ICountry> countries, Dictionary<Guid, IDistrict> districts )
		{
			foreach( var user in users.Where( u => u.IsUserInCoverage ) )
			{
				ICountry country;
				if( countries.TryGetValue( user.DefaultCountryId, out country ) )
				{
					user.DefaultCountry = country.Name;
				}

				IDistrict district;
				if( districts.TryGetValue( user.DefaultRegionId, out district ) )
				{
					user.DefaultRegion = district.Name;
				}
			}
		}

		#region Audit reports

		/// <summary>
		/// Needs the "auditTrail@access" right. Returns null on an authentication fault or when the
		/// object is not within the caller's coverage.
		/// </summary>
		public List<ReportAuditFieldModificationDto> GetAuditFieldModifications(out TpFault fault, TpAuthentication authentication, AuditDataSearchDto searchDto)
		{
			ITellaLinConnection connection = Authentication.Evaluate(authentication, out fault, "auditTrail@access", null);
			if (fault != null)
			{
				return null;
			}

			var sourceData = Authentication.ApplyCoverage(connection, out fault, searchDto.SourceData, new[] { searchDto.ObjectId }, true)?.FirstOrDefault();
			// When a transferred expense is not found, it retries as EmployeeExpenses and also
			// changes searchDto.SourceData for the mapping below.
			if (sourceData == null && searchDto.SourceData == SourceData.EmployeeExpensesTransferred)
			{
				searchDto.SourceData = SourceData.EmployeeExpenses;
				sourceData = Authentication.ApplyCoverage(connection, out fault, searchDto.SourceData, new[] { searchDto.ObjectId }, true)?.FirstOrDefault();
			}
			if (sourceData == null)
			{
				return null;
			}

			var result = new List<ReportAuditFieldModificationDto>();
			fault = ServiceHelper.ExecuteSafeCall(
				exc => TechLogService.LogException(typeof (ReportingServiceImpl), exc),
				() =>
				{
					var directSearch = AuditDataSearchMapping.ToAuditDataSearch(searchDto);
					
					// The search is restricted to the runtime type name of the covered object.
					directSearch.ObjectType = sourceData.GetType( ).FullName;
					directSearch.IncludeDetails = true;
					var auditData = AuditTrailServiceBl.SearchAuditData( connection, directSearch );

					//entities which are dependend on the primary object, e.g, expense item for employee expenses
					var parentAuditObjectIds = auditData.SelectMany( r => r.ObjectModifications.Select( om => om.ObjectId ) ).Concat(new[] {directSearch.ObjectId}).Where(id => id != Guid.Empty).Distinct().ToArray();
					var parentAuditData = new List<IAuditData>();
					if (parentAuditObjectIds.Length > 0)
					{
						// Works on a clone so that directSearch keeps its ObjectId for the filter
						// further down.
						IAuditDataSearch parentAuditDataSearch = directSearch.ForceClone<AuditDataSearchStub, IAuditDataSearch>();
						parentAuditDataSearch.ObjectType = null;
						parentAuditDataSearch.ObjectId = Guid.Empty;
						parentAuditDataSearch.ParentAuditObjectIds = parentAuditObjectIds;
						parentAuditData = AuditTrailServiceBl.SearchAuditData(connection, parentAuditDataSearch);
					}

					// MoreLinq's DistinctBy drops entries found by both searches, which keeps
					// ToDictionary from meeting duplicate ids.
					var searchedAuditData = auditData.Concat(parentAuditData).DistinctBy(s => s.Id).ToList();
					var auditDataMap = searchedAuditData.Select(ReportServiceFactory.CreateReportAuditDataLogDto).ToDictionary(t => t.Id, u => u);

					foreach( var auditTrailModification in searchedAuditData )
					{
						// Keeps modifications of the requested object or of its children, or all
						// of them when no ObjectId was given.
						var auditObjectModificationMap = auditTrailModification.ObjectModifications
																		 .Where(
																			 om => directSearch.ObjectId == Guid.Empty || om.ObjectId == directSearch.ObjectId || om.ParentObjectId == directSearch.ObjectId)
																		 .Select(
																			 om =>
																				 ReportServiceFactory.CreateReportAuditObjectModificationDto( om, auditDataMap[ auditTrailModification.Id ] ) )
																		 .ToDictionary( om => om.Id, om => om );

						foreach( var auditObjectModification in auditTrailModification.ObjectModifications )
						{
							ReportAuditObjectModificationDto modification;
							if( auditObjectModificationMap.TryGetValue( auditObjectModification.Id, out modification ) )
							{
								result.AddRange(
									auditObjectModification.FieldModifications.Select(
										fm => ReportServiceFactory.CreateReportAuditFieldModificationDto( fm, modification ) ) );
							}
						}
					}
				} );

			// The list is returned together with whatever fault ExecuteSafeCall produced.
			return result;
		}
		#endregion
	}
}
