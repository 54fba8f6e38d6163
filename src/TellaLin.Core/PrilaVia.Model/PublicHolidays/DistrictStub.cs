using System;
using System.Collections.Generic;

namespace PrilaVia.Model.PublicHolidays
{
	/// <summary>
	/// A district not yet stored; it behaves as the model class.
	/// </summary>
	[Serializable]
	public class DistrictStub : District
	{
	}

	/// <summary>
	/// A country not yet stored; it behaves as the model class.
	/// </summary>
	[Serializable]
	public class CountryStub : Country
	{
	}
}
