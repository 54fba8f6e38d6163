/*
 * Defines an argument-free TellaLin exception whose message is the NoLogonNameException text from
 * ExceptionResources.
 */
using System;

namespace TellaLin.Interfaces.UserService
{
    [Serializable]
    public class NoLogonNameException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        public NoLogonNameException()
            : base(ExceptionResources.NoLogonNameException)
        {
        }
    }
}
