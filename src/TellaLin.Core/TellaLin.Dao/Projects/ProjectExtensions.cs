namespace TellaLin.Dao.Projects
{
    public static class ProjectExtensions
    {
        /// <summary>
        /// "Name, Description", or the name alone when there is no description.
        /// </summary>
        public static string GetProjectDisplayName(this IProject project) =>
            string.IsNullOrEmpty(project.ProjectDescription) ? project.ProjectName : $"{project.ProjectName}, {project.ProjectDescription}";
    }
}
