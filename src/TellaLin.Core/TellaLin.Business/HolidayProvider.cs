/*
 * Loads holiday data from a file path given on each call: countries from XML through an object
 * mapper, and public holiday stubs from JSON.
 */
using System.Collections.Generic;
using PrilaVia.Data.Xml;
using PrilaVia.Model.PublicHolidays;
using PrilaVia.Data;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using TellaLin.Dao.Holidays;
using PrilaVia.Data.Util;

namespace TellaLin.Business
{
    public class HolidayProvider
    {
        public static List<ICountry> LoadFromXml(string xmlFile)
        {
            using (ObjectMapper mapper = new ObjectMapper(new UniversalFactory(), new XmlPersister("Holiday", xmlFile)))
            {
                // The adapter's items are copied into a new list before the using block disposes
                // the mapper.
                return new List<ICountry>(new ListAdapter<ICountry>(mapper.Select(typeof(Country))));
            }
        }

        public static IEnumerable<PublicHolidayStub> LoadFromJson(string jsonFile)
        {
            // Reads the whole file as UTF-8. A JSON literal null deserializes to null, not an
            // empty list.
            var stubs = JsonConvert.DeserializeObject<List<PublicHolidayStub>>(File.ReadAllText(jsonFile, Encoding.UTF8));
            return stubs;
        }
    }
}
