/*
 * A serializable exception whose message, taken from ExceptionResources, says the function needs
 * TellaLin Pro.
 */
using System;

namespace TellaLin.Interfaces.Core
{
    [Serializable]
    public class NeedTellaLinProToExecuteException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        public NeedTellaLinProToExecuteException()
            : base(ExceptionResources.NeedTellaLinProToExecuteException)
        {
        }
    }
}
