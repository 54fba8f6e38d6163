/*
 * Code-behind for the stopwatch view, which keeps the work timer's scale transform centered as the
 * view resizes.
 */
using System.Windows;
using System.Windows.Controls;
using TellaLin.Wpf.Extensions.ViewTemplates;

namespace TellaLin.Watcher.Views
{
    /// <summary>
    /// Interaction logic for StopWatchView.xaml
    /// </summary>
    public partial class StopWatch : TpApplicationBarView
    {
        public StopWatch()
        {
            InitializeComponent();
        }

        void UpdateWorkTimerScale(object sender, SizeChangedEventArgs e)
        {
            // Centers scaling on the middle of the new size; for example, 300x200 gives a center
            // of 150,100.
            WorkTimerScale.CenterX = e.NewSize.Width / 2;
            WorkTimerScale.CenterY = e.NewSize.Height / 2;
        }
    }
}
