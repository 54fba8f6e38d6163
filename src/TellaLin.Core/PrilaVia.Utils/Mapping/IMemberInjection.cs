/*
 * Extends ValueInjecter's IValueInjection with a check that its configuration is valid.
 */
using Omu.ValueInjecter.Injections;

namespace PrilaVia.Utils.Mapping
{
	public interface IMemberInjection : IValueInjection
	{
		void AssertConfigurationIsValid();
	}
}
