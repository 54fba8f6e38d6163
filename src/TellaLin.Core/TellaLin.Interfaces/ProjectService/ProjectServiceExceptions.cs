/*
 * Exception types of the project service, each deriving from TellaLinException and building its
 * message from the same-named ExceptionResources entry, with constructor arguments passed to
 * string.Format in order. The parameterless ones use the resource text unchanged.
 */
using System;
using TellaLin.Enums.Projects;

namespace TellaLin.Interfaces.ProjectService
{
    [Serializable]
    public class BookingTypeException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        /// <summary>
        /// bookingType is an enum, so string.Format writes its member name at placeholder 0;
        /// projectName fills placeholder 1.
        /// </summary>
        public BookingTypeException(BookingType bookingType, string projectName)
            : base(string.Format(ExceptionResources.BookingTypeException, bookingType, projectName))
        {
        }
    }

    [Serializable]
    public class CantDeleteProjectException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        public CantDeleteProjectException(string projectName)
            : base(string.Format(ExceptionResources.CantDeleteProjectException, projectName))
        {
        }
    }

    [Serializable]
    public class DescriptionIsMandatoryException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        public DescriptionIsMandatoryException()
            : base(ExceptionResources.DescriptionIsMandatoryException)
        {
        }
    }

    [Serializable]
    public class NotAuthorizedException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        /// <summary>
        /// All affected project names arrive as one string and fill placeholder 0.
        /// </summary>
        public NotAuthorizedException(string projectNames)
            : base(string.Format(ExceptionResources.NotAuthorizedException, projectNames))
        {
        }
    }

    [Serializable]
    public class ParentProjectOwnsParentException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        public ParentProjectOwnsParentException(string projectName)
            : base(string.Format(ExceptionResources.ParentProjectOwnsParentException, projectName))
        {
        }
    }

    [Serializable]
    public class ProjectCodeAlreadyExistsException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        public ProjectCodeAlreadyExistsException(string projectCode)
            : base(string.Format(ExceptionResources.ProjectCodeAlreadyExistsException, projectCode))
        {
        }
    }

    [Serializable]
    public class ProjectIsSetAsParentProjectException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        public ProjectIsSetAsParentProjectException(string projectName)
            : base(string.Format(ExceptionResources.ProjectIsSetAsParentProjectException, projectName))
        {
        }
    }

    [Serializable]
    public class ProjectNameIsRequiredException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        public ProjectNameIsRequiredException()
            : base(ExceptionResources.ProjectNameIsRequiredException)
        {
        }
    }

    [Serializable]
    public class ProjectSelfReferencingException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        public ProjectSelfReferencingException(string projectName)
            : base(string.Format(ExceptionResources.ProjectSelfReferencingException, projectName))
        {
        }
    }

    [Serializable]
    public class SystemControlOvertimeLimitException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        /// <summary>
        /// properties is a single string filling placeholder 0.
        /// </summary>
        public SystemControlOvertimeLimitException(string properties)
            : base(string.Format(ExceptionResources.SystemControlOvertimeLimitException, properties))
        {
        }
    }

    [Serializable]
    public class TaskIsMandatoryException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        public TaskIsMandatoryException()
            : base(ExceptionResources.TaskIsMandatoryException)
        {
        }
    }

    [Serializable]
    public class ProjectMaxTimeExceededException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        /// <summary>
        /// Placeholder order is projectName 0, maxWorkingTime 1, availableWorkingTime 2; the
        /// doubles use the current culture, so 12.5 is written "12.5" under English and "12,5"
        /// under German settings.
        /// </summary>
        public ProjectMaxTimeExceededException(Guid projectId, string projectName, double maxWorkingTime, double availableWorkingTime)
            : base(string.Format(ExceptionResources.ProjectMaxTimeExceededException, projectName, maxWorkingTime, availableWorkingTime))
        {
        }
    }

    [Serializable]
    public class ProjectOutsideRangeException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        /// <summary>
        /// Dates pass through ToShortDateString, so only the date part appears in the current
        /// culture's short pattern. A null startDate or endDate gives null through ?., which
        /// string.Format writes as empty; a range with no end date leaves placeholder 2 blank.
        /// </summary>
        public ProjectOutsideRangeException(Guid projectId, string projectName, DateTime? startDate, DateTime? endDate)
            : base(string.Format(ExceptionResources.ProjectOutsideRangeException, projectName, startDate?.ToShortDateString(), endDate?.ToShortDateString()))
        {
        }
    }
}
