/*
 * Exception that carries only a caller-supplied message, passed unchanged to the base Exception.
 */
namespace TellaLin.Datafox.DataAccessLayer.Device
{
    using System;

    public class CommonDeviceException : Exception
    {
        public CommonDeviceException(string message) : base(message)
        {
        }
    }
}
