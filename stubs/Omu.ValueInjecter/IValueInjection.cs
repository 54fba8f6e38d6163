// Stand-in for the Omu.ValueInjecter package: an injection copies values from a source onto a target.
namespace Omu.ValueInjecter.Injections
{
	public interface IValueInjection
	{
		object Map(object source, object target);
	}
}
