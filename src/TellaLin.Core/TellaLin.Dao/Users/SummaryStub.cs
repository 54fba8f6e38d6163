using System;

namespace TellaLin.Dao.Users
{
	/// <summary>
	/// A monthly summary not yet stored; it behaves as the model class.
	/// </summary>
	[Serializable]
	public class SummaryStub : Summary
	{
	}

	/// <summary>
	/// The monthly values a yearly summary is built from, apart from any stored summary.
	/// </summary>
	[Serializable]
	public class YearlySummaryMonthMappingStub : Summary
	{
	}

	/// <summary>
	/// A daily summary not yet stored; it behaves as the model class.
	/// </summary>
	[Serializable]
	public class DailyBasedSummaryStub : DailyBasedSummary
	{
	}
}
