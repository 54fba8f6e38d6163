/*
 * Exception whose resource message gets the customer reference number and name, in that order.
 */
namespace TellaLin.Interfaces.CustomerService
{
	public class MissingCustomerException : TellaLin.Module.Infrastructure.Core.TellaLinException
	{
		public MissingCustomerException(string customerRefNr, string customerName)
			: base(string.Format(ExceptionResources.MissingCustomerException, customerRefNr, customerName))
		{
		}
    }
}
