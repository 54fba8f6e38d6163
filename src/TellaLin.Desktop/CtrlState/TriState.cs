/*
 * None defers to roles or check methods; True and False force the state.
 */
namespace CtrlState
{
	public enum TriState
	{
		None,
		False,
		True
	}
}
