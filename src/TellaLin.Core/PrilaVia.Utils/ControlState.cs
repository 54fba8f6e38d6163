/*
 * Delegate type that takes the calling object and returns a bool.
 */
namespace PrilaVia.Utils
{
	public delegate bool ControlState(object callingCtrl);
}
