namespace TellaLin.Enums.MobileSync
{
    /// <summary>
    /// Members as the callers name them; the names the cloud sync (025), the core service (037), the update
    /// service's timer (029) and the sync window (035) give one state are one member. The values are those
    /// stored in SYNC_STATE (Undefined, 11, is the column's default).
    /// </summary>
    public enum SyncState
    {
        NONE = 0,
        EXPORT = 2,
        IMPORT = 3,
        NotConnected = 4,
        SYNCED = 7,
        Undefined = 11,
        NotSynced = NONE,
        SendData = EXPORT,
        ReceiveData = IMPORT,
        Both = SYNCED, SyncRequested = SYNCED, SyncedUpdateCheckActive = SYNCED
    }
}
