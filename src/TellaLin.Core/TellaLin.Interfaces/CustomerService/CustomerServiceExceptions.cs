/*
 * Customer service exceptions. Each is serializable, derives from TellaLinException and takes its
 * text from ExceptionResources.
 */
using System;

namespace TellaLin.Interfaces.CustomerService
{
    [Serializable]
    public class CantDeleteCustomerException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        /// <summary>
        /// The resource puts the name at {0} and the reference number in parentheses at {1}:
        /// "Alpha" and "17" give "The customer Alpha (17) can't be deleted, because it is still in
        /// use."
        /// </summary>
        public CantDeleteCustomerException(string customerName, string customerRefNr)
            : base(string.Format(ExceptionResources.CantDeleteCustomerException, customerName, customerRefNr))
        {
        }
    }

    [Serializable]
    public class CustomerAlreadyExistsException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        /// <summary>
        /// Same argument order as the delete exception: name first, then the reference number that
        /// appears in parentheses.
        /// </summary>
        public CustomerAlreadyExistsException(string customerName, string customerRefNr)
            : base(string.Format(ExceptionResources.CustomerAlreadyExistsException, customerName, customerRefNr))
        {
        }
    }

    [Serializable]
    public class CustomerNameAndRefNrIsRequiredException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        public CustomerNameAndRefNrIsRequiredException()
            : base(ExceptionResources.CustomerNameAndRefNrIsRequiredException)
        {
        }
    }
}
