/*
 * Named group of control settings, exposed as an array for copying.
 */
namespace CtrlState {
	public interface IStateSection {
		string Name { get; }
		IControlElement [] ElementsArray { get; }
	}
}
