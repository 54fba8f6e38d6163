/*
 * Top-level configuration exposing all state sections as an array.
 */
namespace CtrlState
{
	public interface IUIPConfigSection {
		IStateSection [] StateSectionsArray { get; }
	}
}
