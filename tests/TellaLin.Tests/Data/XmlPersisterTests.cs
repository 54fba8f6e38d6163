/*
 * Round-trips a holiday hierarchy through the XML persister. A country with a district, a fixed
 * holiday and an Easter-relative holiday is saved through one mapper and loaded through a second
 * mapper on the same file. The test then checks that concrete types, the reference between
 * holidays, set and unset values, and the computed dates all come back unchanged.
 */
using System;
using System.IO;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Data.Xml;
using PrilaVia.Model.PublicHolidays;
using Xunit;

namespace TellaLin.Tests.Data
{
    public class XmlPersisterTests : IDisposable
    {
        private readonly string file = Path.Combine(Path.GetTempPath(), "tl-holidays-" + Guid.NewGuid() + ".xml");

        [Fact]
        public void HolidaysWrittenToTheFileAreReadBackWithTheirTypesAndReferences()
        {
            // The same Easter object is both a country holiday and the Reference of Mothers' Day,
            // so the file must store the reference and not a second copy.
            var easter = new EasterDay { Name = "Ostersonntag" };
            var district = new District { Name = "Bayern" };
            district.OfficialHolidays.Add(new FixHoliday { Name = "Heilige Drei Könige", Day = 6, Month = 1, ValidSinceYear = 1990 });
            var country = new Country { Name = "Deutschland", Culture = "de-DE" };
            country.OfficialHolidays.Add(easter);
            // For 2024, Easter Sunday is 31 March, and the sixth Sunday after it is 12 May, which
            // is the date asserted below.
            country.OfficialHolidays.Add(new WeekdayAfterHoliday { Name = "Muttertag", WeekDay = DayOfWeek.Sunday, Number = 6, Reference = easter });
            country.Districts.Add(district);
            // Disposing the mapper at the end of this using block ends the writing before a new
            // mapper reads the same file.
            using (var mapper = new ObjectMapper(new UniversalFactory(), new XmlPersister("Holiday", file)))
                mapper.Save(country);

            Country loaded;
            using (var mapper = new ObjectMapper(new UniversalFactory(), new XmlPersister("Holiday", file)))
                loaded = (Country)mapper.Select(typeof(Country)).Cast<Country>().Single();

            Assert.Equal("de-DE", loaded.Culture);
            var fix = (FixHoliday)((District)loaded.Districts.Single()).OfficialHolidays.Single();
            // A fixed holiday with Day 6 and Month 1 falls on 6 January in any year it is valid
            // for.
            Assert.Equal(new DateTime(2024, 1, 6), fix.GetDate(2024));
            Assert.Equal(1990, fix.ValidSinceYear);
            // ValidUntilYear was never set, so it must come back as null and not as a default
            // year.
            Assert.Null(fix.ValidUntilYear);
            var mothersDay = loaded.OfficialHolidays.OfType<WeekdayAfterHoliday>().Single();
            // The reference is restored as an EasterDay, which GetDate then uses to work out 12
            // May.
            Assert.IsType<EasterDay>(mothersDay.Reference);
            Assert.Equal(new DateTime(2024, 5, 12), mothersDay.GetDate(2024));
        }

        public void Dispose() => File.Delete(file);
    }
}
