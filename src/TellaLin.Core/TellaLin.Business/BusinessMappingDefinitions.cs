/*
 * Runs the Init method of each of the six business mapping classes, in a fixed order, when called
 * once at setup.
 */
using TellaLin.Business.Mappings;

namespace TellaLin.Business
{
	public static class BusinessMappingDefinitions
	{
		public static void Init()
		{
            TimeEntrySeriesMapping.Init();
            ProjectMapping.Init();
            ProjectUserRelationMapping.Init();
            YearlySummaryMapping.Init();
            UserMapping.Init();
            SummaryMapping.Init();
		}
	}
}
