using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace TellaLin.TelviLia.Controls.CustomFieldsEditor
{
    /// <summary>
    /// Validation Rule for the SingleSelectionValues field of EditCustomFieldViewModel
    /// </summary>
    public class SingleSelectionValidationRule : ValidationRule
    {
        /// <summary>
        /// Performs validation against the value
        /// </summary>
        /// <param name="value">The value to validate</param>
        /// <param name="cultureInfo">The culture info of the current thread</param>
        /// <returns>A ValidationResult which indicates whether the value is valid or not</returns>
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            // Get related DataGridRow from given value
            var bindingGroup = (BindingGroup)value;
            // The cast throws if the value is not a BindingGroup, so this rule only works as a
            // row-level rule. A null group or owner leaves row null, and the lookup below then
            // finds no view model and the row is reported valid.
            var row = (DataGridRow)bindingGroup?.Owner;

            // Get DataGrid related viewmodel from row
            var dataGridRowPresenter = typeof(Visual).GetProperty(
                    "VisualParent",
                    BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetProperty)?.GetValue(row, null);
            // DataGridRowsPresenter is the row's visual parent here; if the grid template changes
            // and the parent is something else, the cast yields null and validation silently
            // passes.
            var dataGridRow = (dataGridRowPresenter as DataGridRowsPresenter)?.DataContext as EditCustomFieldViewModel;
            if (dataGridRow != null)
            {
                // Perform validation
                var errors = dataGridRow.ValidateViewModel();
                // Only errors keyed on Value count, so errors for other properties never block
                // this row. FirstOrDefault on key/value pairs returns a default pair, whose null
                // Key means no match.
                var firstError = errors?.FirstOrDefault(v => v.Key == nameof(EditCustomFieldViewModel.Values));
                if (firstError?.Key != null)
                {
                    // Returns the first violation
                    return new ValidationResult(false, firstError.Value.Value);
                }
            }

            return ValidationResult.ValidResult;
        }
    }
}
