/*
 * Converts time entries between the sync-service TimeEntryDto and the core TimeEntrySaveDto.
 * Inbound, fields arrive in three ApiVersion-gated blocks, and the flat logon and logoff geo
 * fields are folded into GeoLocationDto objects. Outbound, every field is written with ApiVersion
 * 3 and the locations are flattened back. Usage crosses by name, falling back to Work inbound and
 * WorkTime outbound.
 */
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Enums.TimeEntries;
using SyncService = TellaLin.Synchronize.TorroNor;

namespace TellaLin.Synchronize.Mappings
{
	public static class TimeEntryDtoMapping
	{
		public static void Init()
		{
		}

		public static TimeEntrySaveDto ToTimeEntrySaveDto(this SyncService.TimeEntryDto timeEntry)
		{
			TimeEntrySaveDto result = new TimeEntrySaveDto();

			// übertragen von TermApiVersion 0
			if (timeEntry.ApiVersion >= 0)
			{
				result.Id = timeEntry.Id;
				result.ProjectId = timeEntry.ProjectId;
				result.TaskId = timeEntry.TaskId;
				result.Description = timeEntry.Description;
				result.LogonTime = timeEntry.LogonTime;
				result.LogoffTime = timeEntry.LogoffTime;
				result.HasBeenPaid = timeEntry.HasBeenPaid;
				result.Usage = System.Enum.TryParse<TimeEntryType>(timeEntry.Usage.ToString(), out var usage) ? usage : TimeEntryType.Work;
				result.BreakTime = timeEntry.BreakTime;
			}
			// übertragen von TermApiVersion 1
			if (timeEntry.ApiVersion > 1)
			{
				// This block requires ApiVersion 2 or higher. Version-1 entries keep the default
				// Duration, CutTime and flags, and get no locations.
				result.Duration = timeEntry.Duration;
				result.CutTime = timeEntry.CutTime;
				result.IsImportant = timeEntry.IsImportant;
				result.IsOnSite = timeEntry.IsOnSite;
				result.IsNotInvoiced = timeEntry.IsNotInvoiced;
				// A location is built only when latitude, longitude and accuracy all have values
				// and the address is non-empty. For example, coordinates with an empty address
				// leave LogonLocation unset, so the coordinates are dropped too.
				if (timeEntry.LogonLongitude.HasValue && timeEntry.LogonLatitude.HasValue &&
					timeEntry.LogonGeoAccuracy.HasValue && !string.IsNullOrEmpty(timeEntry.LogonGeoAddress))
				{
					result.LogonLocation = new GeoLocationDto
					{
						Latitude = timeEntry.LogonLatitude.Value,
						Longitude = timeEntry.LogonLongitude.Value,
						GeoAccuracy = timeEntry.LogonGeoAccuracy.Value,
						GeoAddress = timeEntry.LogonGeoAddress
					};
				}
				if (timeEntry.LogoffLongitude.HasValue && timeEntry.LogoffLatitude.HasValue &&
					timeEntry.LogoffGeoAccuracy.HasValue && !string.IsNullOrEmpty(timeEntry.LogoffGeoAddress))
				{
					result.LogoffLocation = new GeoLocationDto
					{
						Latitude = timeEntry.LogoffLatitude.Value,
						Longitude = timeEntry.LogoffLongitude.Value,
						GeoAccuracy = timeEntry.LogoffGeoAccuracy.Value,
						GeoAddress = timeEntry.LogoffGeoAddress
					};
				}
			}
			// übertragen der TermApiVersion 2
			if (timeEntry.ApiVersion > 2)
			{
				// CustomerId is read only from payloads of version 3 or higher.
				result.CustomerId = timeEntry.CustomerId;
			}

			return result;
		}

		/// <summary>
		/// A null location yields null for all four flat fields, which the inbound all-or-nothing
		/// check turns back into no location. LogonName is sent here, but the inbound overload does
		/// not read it.
		/// </summary>
		public static SyncService.TimeEntryDto ToTimeEntryDto(this TimeEntrySaveDto timeEntry)
		{
			SyncService.TimeEntryDto result = new SyncService.TimeEntryDto
			{
				ApiVersion = 3,
				Id = timeEntry.Id,
				ProjectId = timeEntry.ProjectId,
				TaskId = timeEntry.TaskId,
				Description = timeEntry.Description,
				LogonName = timeEntry.LogonName,
				LogonTime = timeEntry.LogonTime,
				LogoffTime = timeEntry.LogoffTime,
				HasBeenPaid = timeEntry.HasBeenPaid,
				Usage = System.Enum.TryParse<SyncService.TimeEntryType>(timeEntry.Usage.ToString(), out var usage) ? usage : SyncService.TimeEntryType.WorkTime,
				BreakTime = timeEntry.BreakTime,
				Duration = timeEntry.Duration,
				CutTime = timeEntry.CutTime,
				IsImportant = timeEntry.IsImportant,
				IsOnSite = timeEntry.IsOnSite,
				IsNotInvoiced = timeEntry.IsNotInvoiced,
				LogonLatitude = timeEntry.LogonLocation?.Latitude,
				LogonLongitude = timeEntry.LogonLocation?.Longitude,
				LogonGeoAccuracy = timeEntry.LogonLocation?.GeoAccuracy,
				LogonGeoAddress = timeEntry.LogonLocation?.GeoAddress,
				LogoffLatitude = timeEntry.LogoffLocation?.Latitude,
				LogoffLongitude = timeEntry.LogoffLocation?.Longitude,
				LogoffGeoAccuracy = timeEntry.LogoffLocation?.GeoAccuracy,
				LogoffGeoAddress = timeEntry.LogoffLocation?.GeoAddress,
				CustomerId = timeEntry.CustomerId
			};

			return result;
		}
	}
}
