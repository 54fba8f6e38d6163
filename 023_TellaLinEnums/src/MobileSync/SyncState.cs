namespace TellaLin.Enums.MobileSync
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum SyncState
    {
        NONE,
        Both,
        EXPORT,
        IMPORT,
        NotConnected,
        NotSynced,
        ReceiveData,
        SYNCED,
        SendData,
        SyncRequested,
        SyncedUpdateCheckActive,
        Undefined
    }
}
