/*
 * Code-behind for the password entry view, whose constructor only loads the XAML markup. The
 * attributes suppress a naming-suffix analysis warning and a class-coupling analysis warning.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using TellaLin.Watcher.ViewModels;
using TellaLin.Wpf.Extensions.ViewTemplates;

namespace TellaLin.Watcher.Views
{
    /// <summary>
    /// Interaction logic for EnterPasswordView.xaml
    /// </summary>
    [SuppressMessage( "Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "Is a passwordbox" )]
    [SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Necessary for control evaluation" )]
    public partial class EnterPasswordView : TpApplicationBarView
    {
        public EnterPasswordView() : base()
        {
            InitializeComponent();
        }
    }
}
