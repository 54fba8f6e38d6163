namespace TellaLin.Enums.MobileSync
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum BindingState
    {
        Bound,
        BoundToDevice,
        LOGGED_IN,
        LOGGED_OUT,
        NotRegistered,
        OK,
        REQUEST_TRANSMITTED,
        Registered,
        WaitingForConfirmation
    }
}
