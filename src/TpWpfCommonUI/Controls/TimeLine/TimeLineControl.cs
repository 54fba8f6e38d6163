using System.Windows.Controls;

namespace TellaLin.Wpf.Common.UI.Controls.TimeLine
{
    /// <summary>The time line strip of the time entry window (035 EditTimeEntryWindow).</summary>
    public class TimeLineControl : UserControl
    {
    }
}
