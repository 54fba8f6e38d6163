/*
 * Option page that lists the localization provider's available languages when loaded and
 * preselects the current culture. On OK it switches the provider's current culture to the chosen
 * entry.
 */
using System.Windows.Forms;
using TellaLin.Business.Client;
using TellaLin.CommonDialogs.Core;

namespace TellaLin.CommonDialogs.Option.Controls
{
    /// <summary>
    /// Option page choosing the language of the user interface; OK stores it.
    /// </summary>
    public class LanguageSelectionControl : OptionControl
    {
        private readonly ComboBox cboLanguage = new ComboBox { Name = "cboLanguage", DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };

        public LanguageSelectionControl()
            : base("TpCommonDialogs")
        {
            Name = "LanguageSelectionControl";
            Text = "Sprache";
            Controls.Add(cboLanguage);
            Controls.Add(new Label { Name = "lblLanguage", Text = "Sprache der Oberfläche", Dock = DockStyle.Top });
            OnOkEvent += OnOk;
            Load += OnLoad;
        }

        private void OnLoad(object sender, System.EventArgs e)
        {
            var provider = ClientFactory.LocalizationProvider;
            cboLanguage.DataSource = provider.AvailableLanguages;
            // FindIndex gives -1 when no language's culture name matches the current one or no
            // current culture is set, which leaves the box without a selection.
            cboLanguage.SelectedIndex = provider.AvailableLanguages.FindIndex(l => provider.ConvertToCulture(l).Name == provider.CurrentCultureInfo?.Name);
        }

        private void OnOk()
        {
            var provider = ClientFactory.LocalizationProvider;
            // Indexes AvailableLanguages directly because that list is the box's DataSource; with
            // nothing selected the culture stays unchanged.
            if (cboLanguage.SelectedIndex >= 0)
                provider.CurrentCultureInfo = provider.ConvertToCulture(provider.AvailableLanguages[cboLanguage.SelectedIndex]);
        }
    }
}
