using System;
using System.ComponentModel;
using System.Windows;
using static TellaLin.Business.Client.ClientFactory;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.TelviLia.Controls.Core
{
    /// <summary>Abgeleitet, um einige Standardverhalten einzubauen.</summary>
    public class TpWindow : Window
    {
        /// <summary>Konstruktor um ein Window anzulegen.</summary>
        public TpWindow()
        {
            // Position is restored on Loaded, once the window exists, and saved on Closed, so each
            // open and close round-trips the stored placement.
            Loaded += OnRestoreWindowPositioning;
            Closed += OnSaveWindowPositioning;
            DataContextChanged += OnDataContextChanged;
        }

        /// <summary>The dialog ends when its view model sets a result (OK, cancel and close commands).</summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is TpViewModelBase previous)
                previous.PropertyChanged -= OnViewModelPropertyChanged;
            if (e.NewValue is TpViewModelBase viewModel)
            {
                viewModel.DialogResult = null;
                viewModel.PropertyChanged += OnViewModelPropertyChanged;
            }
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var result = ((TpViewModelBase)sender).DialogResult;
            if (e.PropertyName == nameof(TpViewModelBase.DialogResult) && result.HasValue && IsVisible)
                DialogResult = result;
        }

        private void OnRestoreWindowPositioning(object sender, RoutedEventArgs e)
        {
            // Skipped in the Visual Studio designer, where the client provider is not set up.
            if (!DesignMode)
                TelviLiaProvider.RestoreWindowPositioning(this);
        }

        private void OnSaveWindowPositioning(object sender, EventArgs eventArgs)
        {
            if (!DesignMode)
                TelviLiaProvider.SaveWindowPositioning(this);
        }

        /// <summary> Diese Eigenschaft gibt zurück ob sich das Fenster im Designmodus des Visual Studio befindet.</summary>
        public bool DesignMode => System.IO.Path.GetFileNameWithoutExtension(System.Windows.Forms.Application.ExecutablePath).Equals("devenv");

        /// <summary>
        /// Diese Überschreibung setzt das Ergebnis der Dialog des Fensters falls es keines gibt
        /// am Ende auf False.
        /// </summary>
        /// <param name="e">Argumente</param>
        protected override void OnClosed(EventArgs e)
        {
            // Only a result still unset becomes false, so closing by the title bar reads as
            // cancelled while an explicit true or false stays as it is.
            if (DataContext is TpViewModelBase viewModelBase)
            {
                viewModelBase.PropertyChanged -= OnViewModelPropertyChanged;
                if (!viewModelBase.DialogResult.HasValue)
                    viewModelBase.DialogResult = false;
            }

            // The result is set before the base call, so Closed handlers already see the final
            // value.
            base.OnClosed(e);
        }
    }
}
