using System;
using System.Globalization;
using System.Windows.Data;
using TellaLin.Enums.CustomFields;
using TellaLin.TelviLia.Controls.Resources;

namespace TellaLin.TelviLia.Controls.CustomFieldsEditor
{
    /// <summary>
    /// Converts a CustomFieldType value to a localized string
    /// </summary>
    public class FieldTypeConverter : IValueConverter
    {
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a CustomFieldType, including null, falls through to the
            // NotImplementedException at the end rather than yielding an empty label.
            if (value is CustomFieldType fieldType)
            {
                // Every enum member must be mapped here; a new CustomFieldType member without a
                // case reaches the default branch and throws during binding.
                switch (fieldType)
                {
                    case CustomFieldType.Text:
                        // Labels come from the CustomFieldsView resources, so they follow the UI
                        // culture of the resource lookup, not the culture argument.
                        return CustomFieldsView.FieldType_Text;

                    case CustomFieldType.Multiline:
                        return CustomFieldsView.FieldType_Multiline;

                    case CustomFieldType.Integer:
                        return CustomFieldsView.FieldType_Integer;

                    case CustomFieldType.Decimal:
                        return CustomFieldsView.FieldType_Decimal;

                    case CustomFieldType.SingleSelection:
                        return CustomFieldsView.FieldType_SingleSelection;

                    case CustomFieldType.MultiSelection:
                        return CustomFieldsView.FieldType_MultiSelection;

                    case CustomFieldType.Date:
                        return CustomFieldsView.FieldType_Date;

                    case CustomFieldType.Time:
                        return CustomFieldsView.FieldType_Time;

                    case CustomFieldType.DateTime:
                        return CustomFieldsView.FieldType_DateTime;

                    case CustomFieldType.TimeSpan:
                        return CustomFieldsView.FieldType_TimeSpan;

                    case CustomFieldType.Boolean:
                        return CustomFieldsView.FieldType_Boolean;

                    default:
                        // Reached for undefined numeric enum values as well as for members without
                        // a case.
                        throw new ArgumentOutOfRangeException();
                }
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; binding this converter TwoWay throws as soon as the target pushes a
            // value back.
            throw new NotImplementedException();
        }
    }
}
