/*
 * Saves and loads a list of Country trees as XML through an ObjectMapper over an XmlPersister
 * named "Holiday". Both public methods log the call and pass the file name to a private static
 * worker. Before saving, the trees are normalized so that only one original OfficialHoliday
 * instance remains per Id. The file is then deleted and rebuilt one country at a time.
 */
using System;
using System.Collections.Generic;
using PrilaVia.Data;
using PrilaVia.Data.Util;
using PrilaVia.Data.XmlPersister;
using PrilaVia.Model.PublicHolidays;
using TellaLin.Interfaces.Core;
using TellaLin.Interfaces.HolidayService;

namespace TellaLin.Business.Client
{
	public class ClientHolidayService : IClientHolidayService, ITellaLinService
	{
		public List<Country> GetHolidayDefinitionsFromXml(string xmlFile)
		{
			TellaLin.Facade.Factory.TechLogService.LogMethodInvocation(GetType(), "GetHolidayDefinitionsFromXml", xmlFile);

			return LoadFromXML(xmlFile);
		}

		public void SetHolidayDefinitionsToXml(string xmlFile, List<Country> countryVOCollection)
		{
			TellaLin.Facade.Factory.TechLogService.LogMethodInvocation(GetType(), "SetHolidayDefinitionsToXml", xmlFile);

			SaveToXML(xmlFile, countryVOCollection);
		}

		private static void SaveToXML(string xmlFile, List<Country> districts)
		{
			if (districts == null)
				return;

			// Runs before the delete and changes the caller's objects: every visited district gets
			// a new OfficialHolidays list.
			NormalizeTree(districts);

			UniversalFactory factory = new UniversalFactory();

			System.IO.File.Delete(xmlFile);

			IPersister persister = new XmlPersister("Holiday", xmlFile);
			ObjectMapper om = new ObjectMapper(factory, persister);

			foreach (Country country in districts)
				om.Save(country);

			om.Dispose();
		}

		private delegate void NormalizeTreeDelegate(District district);

		private static List<Country> LoadFromXML(string xmlFile)
		{
			UniversalFactory factory = new UniversalFactory();

			XmlPersister persister = new XmlPersister("Holiday", xmlFile);
			ObjectMapper om = new ObjectMapper(factory, persister);

			// The List constructor enumerates the adapter at once, so all countries are read
			// before the mapper is disposed.
			List<Country> districts = new List<Country>(new ListAdapter<Country>(om.Select(typeof(Country), null)));
			om.Dispose();

			return districts;
		}

		private static void NormalizeTree(List<Country> list)
		{
			List<Guid> distinctHolidays = new List<Guid>();

			// The variable is assigned null first because C# requires it to be definitely assigned
			// before the anonymous method can call itself through it.
			NormalizeTreeDelegate normalizeTree = null;
			normalizeTree = delegate(District district)
			{
				Country country = district as Country;
				if (country != null)
					foreach (District childDistrict in country.Districts)
						normalizeTree(childDistrict);

				IEnumerator<OfficialHoliday> enu = district.OfficialHolidays.GetEnumerator();
				List<OfficialHoliday> copy = new List<OfficialHoliday>();

				while (enu.MoveNext())
				{
					OfficialHoliday holiday = enu.Current;

					// distinctHolidays is shared across every country in the list, and children
					// are visited before their country. Example: if holiday X appears first in
					// district A and again in district B, A keeps X and B gets X.Copy().
					if (distinctHolidays.Contains(holiday.Id))
						copy.Add(holiday.Copy());
					else
					{
						copy.Add(holiday);
						distinctHolidays.Add(holiday.Id);
					}
				}

				district.OfficialHolidays = copy;
			};

			foreach (Country country in list)
				normalizeTree(country);
		}
	}
}
