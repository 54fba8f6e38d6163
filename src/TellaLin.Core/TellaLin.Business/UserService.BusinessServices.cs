using System;
using TellaLin.Interfaces.ProjectService;
using TellaLin.Interfaces.TimeEntryLoggingService;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Interfaces.UserService;
using TellaLin.Interfaces.WorkModelService;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business
{
    public partial class UserService
    {
        /// <summary>
        /// The business services this service calls, as the static Factory resolves them.
        /// </summary>
        protected internal virtual BusinessServices Factory { get; } = new BusinessServices();

        /// <summary>
        /// Nothing is cached here; the cached user service drops the user.
        /// </summary>
        public void DeleteFromCache(ITellaLinConnection connection, Guid userId)
        {
        }

        protected internal class BusinessServices
        {
            public IWorkModelService WorkModelService => TellaLin.Business.Factory.WorkModelService;

            public IUserService UserService => TellaLin.Business.Factory.UserService;

            public ITimeEntryService TimeEntryService => TellaLin.Business.Factory.TimeEntryService;

            public IProjectService ProjectService => TellaLin.Business.Factory.ProjectService;

            public ITimeEntryLoggingService TimeEntryLoggingService => TellaLin.Business.Factory.TimeEntryLoggingService;
        }
    }
}
