/*
 * Shows a filtered list of user licenses. The CollectionViewSource filter callback is forwarded to
 * the LicenseManagementViewModel held in DataContext. A RefreshUserLicensesList message from the
 * event aggregator makes that filter run again.
 */
using System.Windows;
using System.Windows.Data;
using TellaLin.MVVM.Controller;
using TellaLin.MVVM.EventAggregation;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.TelviLia.Controls.Events;
using TellaLin.TelviLia.Controls.ViewModels;

namespace TellaLin.TelviLia.Controls.Windows;

public partial class LicenseManagementProWindow : TpWindow, IHandleMessage<RefreshUserLicensesList>
{
    public LicenseManagementProWindow()
    {
        InitializeComponent();
    }

    private void OnFilterUserLicenses(object sender, FilterEventArgs e)
    {
        // If DataContext is not the view model, e.Accepted keeps its default of true, so the item
        // is shown.
        if (DataContext is LicenseManagementViewModel viewModel) viewModel.OnFilterUserLicenses(e);
    }

    public void Handle(RefreshUserLicensesList message)
    {
        // Refresh runs the filter again on every item. If ItemsSource is not a CollectionView, the
        // message is ignored.
        if (UserLicenses.ItemsSource is CollectionView view) view.Refresh();
    }
    /// <summary>
    /// Handle receives messages only between Subscribe and Unsubscribe.
    /// </summary>
    private void Subscribe(object sender, RoutedEventArgs e)
    {
        Kernel.Instance.EventAggregator.Subscribe(this);
    }

    private void Unsubscribe(object sender, System.EventArgs e)
    {
        Kernel.Instance.EventAggregator.Unsubscribe(this);
    }
}
