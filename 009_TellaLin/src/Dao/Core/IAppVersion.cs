/*
 * Entity contract holding an application key, its version, install date and inconsistency flag.
 */
using System;

namespace TellaLin.Dao.Core
{
    public interface IAppVersion : IEntity
    {
        string AppKey { get; set; }

        string Version { get; set; }

        DateTime InstallDate { get; set; }

        bool IsInconsistent { get; set; }
    }
}
