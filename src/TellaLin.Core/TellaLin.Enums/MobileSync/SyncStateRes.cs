namespace TellaLin.Enums.MobileSync
{
    /// <summary>
    /// Display texts of SyncState (no translated resources ship).
    /// </summary>
    public static class SyncStateRes
    {
        public static string NotSynced => "Not synchronized";
        public static string ReceiveData => "Receiving data";
        public static string SendData => "Sending data";
        public static string Both => "Sending and receiving data";
    }
}
