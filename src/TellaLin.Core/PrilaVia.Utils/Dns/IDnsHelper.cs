/*
 * Contract for getting a subdomain and a domain host string from a URI.
 */
namespace PrilaVia.Utils.Dns
{
	public interface IDnsHelper
	{
		string GetSubDomain(System.Uri url);

		string GetDomainHost(System.Uri url);
	}
}
