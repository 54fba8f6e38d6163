/*
 * Application version entity: app key, version string, install date and an inconsistency flag.
 */
using System;

namespace TellaLin.Module.Infrastructure.DatabaseProvider
{
    public interface IAppVersion : IEntity
    {
        string AppKey { get; set; }
        string Version { get; set; }
        DateTime InstallDate { get; set; }
        bool IsInconsistent { get; set; }
    }
}
