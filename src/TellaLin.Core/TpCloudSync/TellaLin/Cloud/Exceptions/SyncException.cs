using System;

namespace TellaLin.Cloud.Exceptions
{
    /// <summary>
    /// A fault the cloud sync service reported, with its reason and error code.
    /// </summary>
    public class SyncException : Exception
    {
        public SyncException(string reason, int errorCode) : base(reason)
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; }
    }
}
