/*
 * Projection that reads only the project name column from Project.
 */
using PrilaVia.Data.Projection.Attributes;
using TellaLin.Dao.TimeEntries;

namespace TellaLin.Dao.Projects
{
	public class ProjectNameProjection
	{
		[ProjectOntoProperty(typeof(Project), "ProjectName")]
		public string ProjectName { get; set; }
	}
}
