namespace TellaLin.Enums.MobileSync
{
    /// <summary>
    /// Members as the callers name them; a profile or device with no binding yet is NotRegistered. A pairing
    /// bound both ways is LOGGED_IN as the cloud sync (025) sets it, OK for the core service (037) and Bound
    /// for the update service's timer (029): one member, as is a request waiting for its confirmation.
    /// </summary>
    public enum BindingState
    {
        NotRegistered = 0,
        BoundToDevice = 2,
        LOGGED_IN = 3,
        LOGGED_OUT = 4,
        REQUEST_TRANSMITTED = 6,
        Registered = 7,
        Bound = LOGGED_IN, OK = LOGGED_IN,
        WaitingForConfirmation = REQUEST_TRANSMITTED
    }
}
