/*
 * Localized exception that names a project. The constructor parameter is called logonName, but its
 * value fills the project-name placeholder.
 */
using System.Security.Permissions;
using TellaLin.Interfaces.Exceptions;

namespace TellaLin.Interfaces.ProjectService
{
    public class ProjectAlreadyExistsException : LocalizedException
    {
        private const string MESSAGE = "The project with the name {0} does already exsits.";

        public ProjectAlreadyExistsException(string @logonName)
            : base(typeof(ProjectAlreadyExistsException), MESSAGE, @logonName) { }
    }
}
