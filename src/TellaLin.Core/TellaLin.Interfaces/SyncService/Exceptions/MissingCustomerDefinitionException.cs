/*
 * Argument-free exception carrying the MissingCustomerDefinitionException resource text as its
 * message, with no string.Format call.
 */
using System;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Interfaces.SyncService.Exceptions
{
    [Serializable]
    public class MissingCustomerDefinitionException : TellaLinException
    {
        public MissingCustomerDefinitionException()
            : base(ExceptionResources.MissingCustomerDefinitionException)
        {
        }
    }

}
