namespace TellaLin.Enums.MobileSync
{
    /// <summary>
    /// Members as the callers name them; a profile or device with no binding yet is NotRegistered.
    /// </summary>
    public enum BindingState
    {
        NotRegistered,
        Bound,
        BoundToDevice,
        LOGGED_IN,
        LOGGED_OUT,
        OK,
        REQUEST_TRANSMITTED,
        Registered,
        WaitingForConfirmation
    }
}
