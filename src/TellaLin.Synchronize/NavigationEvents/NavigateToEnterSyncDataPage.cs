/*
 * Requests the sync-data entry page and carries only the SynchronizationMode that the constructor
 * receives, which is read-only after construction.
 */
using TellaLin.Synchronize.Entities;

namespace TellaLin.Synchronize.NavigationEvents
{
    public class NavigateToEnterSyncDataPage
    {
        #region Public Constructors

        public NavigateToEnterSyncDataPage(SynchronizationMode mode)
        {
            SyncMode = mode;
        }

        #endregion Public Constructors

        #region Public Properties

        public SynchronizationMode SyncMode { get; private set; }

        #endregion Public Properties
    }
}
