using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PrilaVia.Utils.IoC;
using Ical.Net;
using Newtonsoft.Json;
using TellaLin.ClientInterfaces.HolidayService;
using TellaLin.Core.Services.HolidayService.Dto;
using TellaLin.Enums.PublicHolidays;

namespace TellaLin.Business.Client {


  public class ClientHolidayService : IClientHolidayService {

    /// <summary>
    /// Bindet den Service. Muss verwendet werde, damit der Service über IoC verwendet werden
    /// kann.
    /// </summary>
    public static void InitBinding() {
      if (!PrilaVia.Utils.Mapping.Mapper.TryRegister(typeof(ClientHolidayService).FullName)) {
        return;
      }
      IoC.Kernel.Bind<IClientHolidayService>().To(typeof(ClientHolidayService)).InSingletonScope();
    }

    #region IClientHolidayService Members

    /// <summary>
    /// Lädt die Definitionen für Feiertage im JSON-Format.
    /// </summary>
    public IEnumerable<PublicHolidayDto> LoadHolidayDefinitions(StreamReader sr) {
      // This reads the reader to its end. The caller keeps ownership and disposes it.
      var dataJson = sr.ReadToEnd();
      return JsonConvert.DeserializeObject<List<PublicHolidayDto>>(dataJson);
    }

    /// <summary>
    /// Speichert die Definitionen für Feiertage im JSON-Format. Die bestehenden Daten
    /// werden überschrieben.
    /// </summary>
    public void SaveHolidayDefinitions(StreamWriter sw, IEnumerable<PublicHolidayDto> holidays) {
      var dataJson = JsonConvert.SerializeObject(holidays, Formatting.Indented);
      sw.Write(dataJson);
      // The flush makes the JSON reach the underlying stream, and the writer stays open for the
      // caller.
      sw.Flush();
    }

    /// <summary>
    /// Lädt Feiertags-Definitionen aus dem gegebenen InputStream.
    /// </summary>
    /// <param name="stream">EingabeStream.</param>
    /// <param name="year">Datum des zu importierenden Jahres.</param>
    /// <param name="country">Herkunftsland der Feiertage.</param>
    /// <param name="region">Region im Herkunftsland.</param>
    public IEnumerable<PublicHolidayDto> LoadHolidaysFromIcal(Stream stream, int year, CountryDto country, RegionDto region) {
      var calendar = Calendar.Load(stream);

      var firstDayOfYear = new DateTime(year, 1, 1);
      // The query window runs from 1 January 00:00 to 31 December 23:59 of the given year.
      var lastDayOfYearEnd = new DateTime(year, 12, 31).AddHours(23).AddMinutes(59);

      // A recurring event yields one occurrence per repetition, each with its own dates in the
      // given year.
      var holidaysInYear = calendar.GetOccurrences(firstDayOfYear, lastDayOfYearEnd).Where(o => o.Source is Ical.Net.CalendarComponents.CalendarEvent).ToList();

      var result = new List<PublicHolidayDto>();

      foreach (var occurrence in holidaysInYear) {
        var ce = (Ical.Net.CalendarComponents.CalendarEvent)occurrence.Source;

        // Feiertage können durchaus komplexe Zeitpunkte haben, z.B. den 37. Tag nach einem bestimmten anderen Tag. Daher
        // können wir den Tag einfach hier so ermitteln.
        var day = occurrence.Period.StartTime.Date;

        // alle Tage des Feiertags hinzufügen (der zweite Ostertag zählt üsbrigens auch), wenn diese Tage in das eingestelle Jahr fallen
        for (DateTime currentDay = day.Date; currentDay < occurrence.Period.EndTime.Date; currentDay = currentDay.AddDays(1)) {
          if (currentDay.Year != year) {
            continue;
          }
          // The end is exclusive, so an event from 1 April to 3 April adds 1 and 2 April. Each day
          // gets its own entry with a fresh Id. An event that isn't all-day is marked as a half
          // day, and validity is limited to the imported year.
          result.Add(new PublicHolidayDto {
            Id = Guid.NewGuid(),
            CountryId = country.Id,
            Country = country.Name,
            RegionId = region.Id == Guid.Empty ? null : (Guid?)region.Id,
            Region = region.Id == Guid.Empty ? null : region.Name,
            Name = ce.Summary,
            PublicHolidayType = PublicHolidayType.RegionHoliday, // Der Datentyp von ICal-File ist RegionHoliday. 
            Date = currentDay,
            IsHalfDay = !ce.IsAllDay,

            ValidSinceYear = year,
            ValidUntilYear = year,
            ValidationInformation = "= " + year,
          });
        }
      }

      calendar.Dispose();

      return result;
    }

    #endregion
  }
}
