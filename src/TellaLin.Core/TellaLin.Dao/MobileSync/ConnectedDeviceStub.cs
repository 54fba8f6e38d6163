using System;

namespace TellaLin.Dao.MobileSync
{
    /// <summary>
    /// A connected device not yet stored; it behaves as the model class.
    /// </summary>
    [Serializable]
    public class ConnectedDeviceStub : ConnectedDevice
    {
    }
}
