/*
 * Code-behind for a WPF user control that loads its markup and hides deleted custom fields from a
 * filtered collection view.
 */
using System.Windows.Controls;
using System.Windows.Data;
using TellaLin.Core.Services.CustomFieldService.Dto;

namespace TellaLin.TelviLia.Controls.CustomFieldsEditor;

/// <summary>
///     Interaction logic for CustomFieldsEditor.xaml
/// </summary>
public partial class CustomFieldsEditor : UserControl
{
    public CustomFieldsEditor()
    {
        InitializeComponent();
    }

    #region private helpers

    private void FilterCustomFields(object sender, FilterEventArgs e)
    {
        // Items that are not custom field records keep their current Accepted value, so they are
        // not hidden here.
        if (e.Item is CustomFieldDto dto)
        {
            e.Accepted = !dto.IsDeleted;
        }
    }

    #endregion
}
