/*
 * Loads and saves holiday definitions (countries, their districts and their official holidays) as
 * XML, using an ObjectMapper over an XmlPersister named "Holiday". The default file is
 * holidays\Holidays.xml under the start-up path. The public get and set methods only log and then
 * pass the path on to LoadFromXML or SaveToXML. Before writing, NormalizeTree makes sure each
 * holiday Id has a single owning instance in the tree. The countries and districts are then cloned
 * into Country and District objects and converted for persistence. InitBinding registers the class
 * as the singleton IClientHolidayService in the IoC kernel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PrilaVia.Data;
using PrilaVia.Data.Util;
using PrilaVia.Data.Xml;
using PrilaVia.Model.PublicHolidays;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using Ninject;
using TellaLin.Business.Client;
using TellaLin.ClientInterfaces.Core;
using TellaLin.ClientInterfaces.HolidayService;

namespace TellaLin.HolidayEditor
{
    public class ClientHolidayService : ClientServiceBase, IClientHolidayService, ITellaLinService
    {
        /// <summary>
        /// Set by InitBinding so that later calls return without binding the interface a second
        /// time.
        /// </summary>
        private static bool isInitialized;

        public static void InitBinding()
        {
            if (isInitialized)
            {
                return;
            }

            IoC.Kernel.Bind<IClientHolidayService>().To(typeof (ClientHolidayService)).InSingletonScope();

            isInitialized = true;
        }

        /// <summary>
        /// A named delegate type lets the anonymous method in NormalizeTree call itself
        /// recursively.
        /// </summary>
        private delegate void NormalizeTreeDelegate(IDistrict district);

        public List<ICountry> GetDefaultHolidayDefinitions()
        {
            LogService.LogMethodInvocation(GetType(), "GetDefaultHolidayDefinitions");

            return GetHolidayDefinitionsFromXml(StartUpPath + @"\holidays\Holidays.xml");
        }

        public void SetDefaultHolidayDefinitions(List<ICountry> countryVOCollection)
        {
            LogService.LogMethodInvocation(GetType(), "SetDefaultHolidayDefinitions");

            SetHolidayDefinitionsToXml(StartUpPath + @"\holidays\Holidays.xml", countryVOCollection);
        }

        public List<ICountry> GetHolidayDefinitionsFromXml(string xmlFile)
        {
            LogService.LogMethodInvocation(GetType(), "GetHolidayDefinitionsFromXml", xmlFile);

            return LoadFromXML(xmlFile);
        }

        public void SetHolidayDefinitionsToXml(string xmlFile, List<ICountry> countryVOCollection)
        {
            LogService.LogMethodInvocation(GetType(), "SetHolidayDefinitionsToXml", xmlFile);

            SaveToXML(xmlFile, countryVOCollection);
        }

        /// <summary>
        /// Country.Districts is replaced by District clones so that the cast in the inner loop
        /// holds for every entry.
        /// </summary>
        private static void AdjustDaoObjects(List<Country> collection)
        {
            foreach (Country country in collection)
            {
                country.ConvertAllToDaoObjects();

                country.Districts = new List<IDistrict>(
                    new ListAdapter<IDistrict>(ObjectHelper.CloneCollection<District, IDistrict>(country.Districts)));

                foreach (IDistrict district in country.Districts)
                {
                    ((District) district).ConvertAllToDaoObjects();
                }
            }
        }

        private static void SaveToXML(string xmlFile, List<ICountry> countries)
        {
            if (countries == null)
            {
                return;
            }

            // Runs on the caller's objects before cloning, so their OfficialHolidays lists are
            // replaced too.
            NormalizeTree(countries);

            var daoObjects = ObjectHelper.CloneCollection<Country, ICountry>(countries);

            AdjustDaoObjects(daoObjects);

            var factory = new UniversalFactory();

            // Removing the old file first means the output holds just these countries; File.Delete
            // does not throw when the file is absent.
            File.Delete(xmlFile);

            var mapper = new ObjectMapper(factory, new XmlPersister("Holiday", xmlFile));

            foreach (Country country in daoObjects)
            {
                mapper.Save(country);
            }

            mapper.Dispose();
        }

        private static List<ICountry> LoadFromXML(string xmlFile)
        {
            var factory = new UniversalFactory();

            var mapper = new ObjectMapper(factory, new XmlPersister("Holiday", xmlFile));

            // ListAdapter exposes the untyped Select result as ICountry items, and they are copied
            // into a list before the mapper is disposed.
            var list = new List<ICountry>(
                new ListAdapter<ICountry>(mapper.Select(typeof (Country))));

            mapper.Dispose();

            return list;
        }

        /// <summary>
        /// The first holiday met with a given Id keeps its instance, and any later one with that Id
        /// is replaced by Copy(). Each country's districts are visited before the country's own
        /// holidays. Example: if districts A and B both hold Id X, A keeps the original and B gets
        /// a copy.
        /// </summary>
        private static void NormalizeTree(List<ICountry> list)
        {
            var distinctHolidays = new List<object>();

            NormalizeTreeDelegate normalizeTree = null;

            normalizeTree = delegate(IDistrict district)
            {
                var country = district as ICountry;

                if (country != null)
                {
                    foreach (IDistrict district1 in country.Districts)
                    {
                        normalizeTree(district1);
                    }
                }

                var enumerator = district.OfficialHolidays.GetEnumerator();
                var holidays = new List<IOfficialHoliday>();

                while (enumerator.MoveNext())
                {
                    IOfficialHoliday holiday = enumerator.Current;

                    if (distinctHolidays.Contains(holiday.Id))
                    {
                        holidays.Add(holiday.Copy());
                    }
                    else
                    {
                        holidays.Add(holiday);

                        distinctHolidays.Add(holiday.Id);
                    }
                }

                district.OfficialHolidays = holidays;
            };

            foreach (ICountry country in list)
            {
                normalizeTree(country);
            }
        }
    }
}
