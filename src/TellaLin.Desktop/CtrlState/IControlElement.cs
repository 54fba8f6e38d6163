/*
 * Read-only settings for one control: key, fixed state, roles, check and visibility methods.
 */
namespace CtrlState {
	public interface IControlElement {
		string Key { get; }
		TriState State { get; }
		string Roles { get; }
		string [] RolesArray { get; }
		string CheckMethod { get; }
		bool ChangeVisiblity { get; }
		string VisibilityMethod { get; }
	}
}
