/*
 * Page code-behind whose only step is loading the XAML-declared content on construction.
 */
using System.Windows.Controls;

namespace TellaLin.Synchronize.Pages
{
    public partial class ValidatePulledTimeEntryPage : Page
    {
        public ValidatePulledTimeEntryPage()
        {
            InitializeComponent();
        }
    }
}
