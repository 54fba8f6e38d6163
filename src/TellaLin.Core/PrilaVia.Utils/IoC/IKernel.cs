/*
 * Minimal contract that returns an instance for a requested type T.
 */
namespace PrilaVia.Utils.IoC
{
	public interface IKernel
	{
		T Get<T>();
	}
}
