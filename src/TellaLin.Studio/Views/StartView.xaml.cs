/*
 * Code-behind for a TpApplicationBarView view; its constructor only loads the XAML markup.
 */
using System.Windows.Controls;
using TellaLin.Core.Wcf.Client;
using TellaLin.Wpf.Extensions.ViewTemplates;


namespace TellaLin.Studio.Views
{
  /// <summary>
  /// Interaction logic for StartView.xaml
  /// </summary>
  public partial class StartView : TpApplicationBarView
  {
    #region constructors and destructors

    public StartView()
    {
      InitializeComponent();
    }

    #endregion
  }
}
