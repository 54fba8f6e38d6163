/*
 * Exposes the user's culture setting, stored through RegLocalization, and the languages listed in
 * Locale\TellaLin.xml under the assembly's directory.
 */
using System.Collections.Generic;
using System.Globalization;
using PrilaVia.Data;
using PrilaVia.Data.XmlPersister;
using PrilaVia.Data.Util;
using TellaLin.Dao;
using TellaLin.Dao.Settings;
using TellaLin.Registry;
using TellaLin.Interfaces;
using TellaLin.Interfaces.Core;

namespace TellaLin.Business.Client
{
	public class LocalizationProvider : ClientServiceBase, ILocalizationProvider, ITellaLinService
	{
		public CultureInfo CurrentCultureInfo
		{
			// A new RegLocalization is created on each access, so nothing is cached here.
			get { return new RegLocalization().Culture; }
			set { new RegLocalization().Culture = value; }
		}

		public List<Language> AvailableLanguages
		{
			get
			{
                XmlPersister persister = new XmlPersister(PRODUCT, StartUpPath + @"\Locale\TellaLin.xml");

                // The list is filled inside the using block, before the mapper is disposed, and
                // the file is read again on every get.
                using (ObjectMapper mapper = new ObjectMapper(persister))
                    return new List<Language>(new ListAdapter<Language>(mapper.FlatSelect(typeof(Language), null)));
			}
		}

		public CultureInfo ConvertToCulture(Language language)
		{
			return new CultureInfo(language.Code);
		}
	}
}
