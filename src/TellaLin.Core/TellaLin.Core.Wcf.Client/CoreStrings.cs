/*
 * Fixed English message texts for the WCF client. The two tenant messages are format strings that
 * take one argument in their {0} placeholder.
 */
namespace TellaLin.Core.Wcf.Client
{
	/// <summary>
	/// Texts of the WCF client's messages.
	/// </summary>
	internal static class CoreStrings
	{
		/// <summary>
		/// Each property returns the same literal on every read; only the tenant texts need
		/// formatting.
		/// </summary>
		internal static string GenericServiceCallError => "The service call failed.";

		internal static string MandantNotFoundException => "No tenant is configured for '{0}'.";

		internal static string DuplicateMandantConfigurationException => "A tenant with the customer token or base address '{0}' is already configured.";
	}
}
