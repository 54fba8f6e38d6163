/*
 * Code-behind for the change-password view. The constructor only loads the XAML markup through
 * InitializeComponent. The attribute suppresses a class-coupling analysis warning.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using TellaLin.Metro.Wpf.Helper;
using TellaLin.Watcher.ViewModels;
using TellaLin.Wpf.Extensions.ViewTemplates;

namespace TellaLin.Watcher.Views
{
    /// <summary>
    /// Interaction logic for ChangePasswordView.xaml
    /// </summary>
    [SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Necessary for control evaluation" )]
    public partial class ChangePasswordView : TpApplicationBarView
    {
        public ChangePasswordView() : base()
        {
            InitializeComponent();
        }
    }
}
