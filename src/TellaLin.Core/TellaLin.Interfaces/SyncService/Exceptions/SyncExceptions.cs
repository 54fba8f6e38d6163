/*
 * Parameterless exceptions of the sync service, each deriving from TellaLinException and using its
 * same-named ExceptionResources text as the whole message.
 */
using System;

namespace TellaLin.Interfaces.SyncService.Exceptions
{
    [Serializable]
    public class MissingProjectOrTaskDefinitionException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        /// <summary>
        /// Takes no arguments, so the message cannot say which project or task was absent.
        /// </summary>
        public MissingProjectOrTaskDefinitionException()
            : base(ExceptionResources.MissingProjectOrTaskDefinitionException)
        {
        }
    }

    [Serializable]
    public class NotAllowedToImportTimesForNonActiveProjectsException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        /// <summary>
        /// The message names no project, since nothing is passed in.
        /// </summary>
        public NotAllowedToImportTimesForNonActiveProjectsException()
            : base(ExceptionResources.NotAllowedToImportTimesForNonActiveProjectsException)
        {
        }
    }

    [Serializable]
    public class NotAllowedToModifyCommonTasksException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        /// <summary>
        /// Like the project variant below, it carries a fixed message and no data.
        /// </summary>
        public NotAllowedToModifyCommonTasksException()
            : base(ExceptionResources.NotAllowedToModifyCommonTasksException)
        {
        }
    }

    [Serializable]
    public class NotAllowedToModifyProjectsException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        public NotAllowedToModifyProjectsException()
            : base(ExceptionResources.NotAllowedToModifyProjectsException)
        {
        }
    }

    [Serializable]
    public class OnlyNonUserAssignedTimeEntriesAreValidException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        /// <summary>
        /// Carries no information about the offending entries.
        /// </summary>
        public OnlyNonUserAssignedTimeEntriesAreValidException()
            : base(ExceptionResources.OnlyNonUserAssignedTimeEntriesAreValidException)
        {
        }
    }
}
