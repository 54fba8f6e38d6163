/*
 * Predicate signature that takes a control and returns a bool.
 */
using System.Windows.Forms;

namespace CtrlState {
	public delegate bool CheckStateDelegate(Control callingControl);
}
