using System.Collections.Generic;
using TellaLin.Interfaces.Core;
using TellaLin.Dao.Exceptions;
using TellaLin.Dao;
using TellaLin.Dao.TimeEntries;
using PrilaVia.Model.PublicHolidays;

namespace TellaLin.Interfaces.HolidayService
{
	/// <summary>
	/// Definition of holiday service interface for client side operations (only XML)
	/// </summary>
	public interface IClientHolidayService : ITellaLinService
	{	
        /// <summary>
        /// Reads the holiday definitions from the given XML file; the client side works only with
        /// XML files.
        /// </summary>
        List<Country> GetHolidayDefinitionsFromXml(string xmlFile);
        /// <summary>
        /// Writes the given country collection to the XML file, so it can be read back with the
        /// matching getter.
        /// </summary>
        void SetHolidayDefinitionsToXml(string xmlFile, List<Country> countryVOCollection);
    }
}
