using System.Linq;
using TellaLin.TelviLia.Controls.NavigationEvents;
using Xunit;

namespace TellaLin.Tests.Controls
{
	public class CreateWorkmodelTests
	{
		/// <summary>The work model editor's "new model" dialog: seven weekly workdays make every day of the week a working day.</summary>
		[Fact]
		public void SevenWeeklyWorkdaysMakeEveryDayAWorkingDay()
		{
			var model = new NavigateToCreateWorkmodel { WeeklyWorkdays = 7, WeeklyWorkhours = 42 }.GetNewWorkModelDto();

			Assert.Equal(7, model.WorkdayModels.Count(d => d.HasToWork));
		}
	}
}
