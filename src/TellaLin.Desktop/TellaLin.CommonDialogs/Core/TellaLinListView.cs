using System.Windows.Forms;

namespace TellaLin.CommonDialogs.Core
{
    /// <summary>
    /// TellaLin list view class, which will alos handle mouse double click
    /// </summary>
    public class TellaLinListView : ListView
    {
        /// <summary>
        /// The windows message for mouse double click
        /// </summary>
        private const int WM_LBUTTONDBLCLK = 0x0203;

        /// <summary>
        /// Handles windows message
        /// </summary>
        /// <param name="m">The windows message</param>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                // The double-click is consumed here and not passed to base.WndProc, so the list
                // view's default double-click handling does not run.
                case WM_LBUTTONDBLCLK:
                    // LParam holds the client coordinates: x in the low 16 bits, y in the high 16
                    // bits.
                    var positionX = (int)m.LParam & 0xFFFF;
                    var positionY = (int)m.LParam >> 16;
                    this.OnMouseDoubleClick(new MouseEventArgs(MouseButtons.Left, 2, positionX, positionY, 0));
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }
    }
}
