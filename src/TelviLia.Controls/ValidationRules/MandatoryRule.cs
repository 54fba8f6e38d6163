/*
 * A validation rule that fails with the shared mandatory-field message when the value is null,
 * empty or whitespace.
 */
using System.Windows.Controls;
using System.Globalization;
using TellaLin.Wpf.Common.UI.Resources;



namespace TellaLin.TelviLia.Controls.ValidationRules
{
    public class MandatoryRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Non-string values are checked through their ToString text.
            if (string.IsNullOrWhiteSpace(value as string ?? value?.ToString()))
            {
                return new ValidationResult(false, CoreStrings.MandatoryField);
            }
            return new ValidationResult(true, null);
        }
    }
}
