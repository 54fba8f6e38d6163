using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace TellaLin.TelviLia.Controls.CustomFieldsEditor
{
    /// <summary>
    /// Validation Rule for the MultiSelectionValues field of EditCustomFieldViewModel
    /// </summary>
    public class MultiSelectionValidationRule : ValidationRule
    {
        /// <summary>
        /// Performs validation against the value
        /// </summary>
        /// <param name="value">The value to validate</param>
        /// <param name="cultureInfo">The culture info of the current thread</param>
        /// <returns>A ValidationResult which indicates whether the value is valid or not</returns>
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            // Get the related DataGridRow from the given value
            var bindingGroup = (BindingGroup)value;
            // The cast throws if the value is not a BindingGroup; a null group or owner leads to
            // the row being reported valid.
            var row = (DataGridRow)bindingGroup?.Owner;

            // Get the DataGrid's related viewmodel from row
            var dataGridRowPresenter = typeof(Visual).GetProperty(
                    "VisualParent",
                    BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetProperty)?.GetValue(row, null);
            // The row view model is read from the DataGridRowsPresenter found through the
            // non-public VisualParent property; if the parent is of another type, no view model is
            // found and the row passes.
            var dataGridRow = (dataGridRowPresenter as DataGridRowsPresenter)?.DataContext as EditCustomFieldViewModel;
            if (dataGridRow != null)
            {
                // Perform validation
                var errors = dataGridRow.ValidateViewModel();
                // Only errors keyed on SelectionValues are reported here, so the single-selection
                // rule and this one each surface a different property's error from the same
                // ValidateViewModel call.
                var firstError = errors?.FirstOrDefault(v => v.Key == nameof(EditCustomFieldViewModel.SelectionValues));
                if (firstError?.Key != null)
                {
                    // Returns the first violation
                    return new ValidationResult(false, firstError.Value);
                }
            }

            return ValidationResult.ValidResult;
        }
    }
}
