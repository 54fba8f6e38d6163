/*
 * Turns custom-field definitions and their stored text values into typed .NET values for WPF
 * display and editing. ConvertCustomFieldType gives the nullable column type for a field kind, and
 * GetFieldValue produces a value matching it. GetFieldValue reads the stored text, or the field's
 * default when no content exists, then parses it by field kind. If parsing fails it logs the error
 * and falls back to the default. For list kinds an optional source collection switches the result
 * from display text to the matching resource objects.
 */
namespace TellaLin.Wpf.Common.UI.Controls
{
    #region directives

    using PrilaVia.Utils.IoC;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using TellaLin.Core.Services.CustomFieldService.Dto;
    using Enums.CustomFields;
    using Wpf.Extensions.Entities;
    using TellaLin.Wpf.Common.UI.Entities;

    #endregion

    /// <summary>
    /// Обработчик для дополнительных полей
    /// </summary>
    public static class CustomFieldHelper
    {
        #region public static methods

        /// <summary>
        /// Преобразует тип пользовательского поля в тип .Net
        /// </summary>
        /// <param name="fieldType">Тип поля</param>
        public static Type ConvertCustomFieldType(CustomFieldType fieldType)
        {
            // Value kinds map to nullable types so that an empty stored value can become null.
            // List and MultiList map to string, which is the display-text form GetFieldValue
            // returns when no source is given.
            switch (fieldType)
            {
                case CustomFieldType.String:
                    return typeof(string);

                case CustomFieldType.Integer:
                    return typeof(int?);

                case CustomFieldType.Double:
                    return typeof(double?);

                case CustomFieldType.List:
                    return typeof(string);

                case CustomFieldType.MultiList:
                    return typeof(string);

                case CustomFieldType.Date:
                    return typeof(DateTime?);

                case CustomFieldType.DateTime:
                    return typeof(DateTime?);

                case CustomFieldType.Time:
                    return typeof(DateTime?);

                case CustomFieldType.Money:
                    return typeof(double?);

                case CustomFieldType.YesNo:
                    return typeof(bool?);
                default:
                    // Any kind not listed here fails loudly rather than yielding a column of
                    // unknown type.
                    throw new ArgumentOutOfRangeException(nameof(fieldType), fieldType, null);
            }
        }

        /// <summary>
        /// Преобразует значения
        /// </summary>
        /// <param name="field">Поле</param>
        /// <param name="fieldContent">Значение поля</param>
        public static object GetFieldValue(CustomFieldDto field, CustomFieldContentDto fieldContent, object source = null)
        {
            try
            {
                // With no content record, the field's DefaultValue is parsed instead of treating
                // the field as empty.
                return ConvertValue(fieldContent != null ? fieldContent.TechnicalValue : field.DefaultValue);
            }
            catch (Exception ex)
            {
                IoC.TechLogService.LogException(typeof(CustomFields), ex);
                // This retry is outside the try, so a default value that also fails to convert
                // throws out of the method.
                return ConvertValue(field.DefaultValue);
            }

            // The local function captures field and source, so every branch converts by the
            // field's kind. Parsing uses the invariant culture, so "2.5" parses regardless of UI
            // locale.
            object ConvertValue(string value)
            {
                switch (field.FieldType)
                {
                    case CustomFieldType.String:
                        return value;
                    case CustomFieldType.Integer:
                        return string.IsNullOrEmpty(value) ? (int?)null : int.Parse(value, CultureInfo.InvariantCulture);
                    case CustomFieldType.Double:
                    case CustomFieldType.Money:
                        return string.IsNullOrEmpty(value) ? (double?)null : double.Parse(value, CultureInfo.InvariantCulture);
                    case CustomFieldType.List:
                        // With a source, the matching Resource item is returned, or null when none
                        // matches. Without one, the stored key is looked up in ListValues to get
                        // its display text.
                        if (source != null)
                            return ((ObservableCollection<Resource<string>>)source).FirstOrDefault(s => s.Value == value);
                        return value == null ? null : field.ListValues.TryGetValue(value, out string answ) ? answ : null;
                    case CustomFieldType.MultiList:
                        // "a, b" splits to "a" and "b". A null value becomes a single empty entry,
                        // which normally matches nothing.
                        var values = (value ?? string.Empty).Split(',').Select(v => v.Trim());
                        if (source != null)
                        {
                            var val = new ObservableCollection<SelectedResource<string>>();
                            // Join keeps the source's order and sets IsSelected on the caller's
                            // own items. A key repeated in the stored text adds the same item
                            // twice.
                            foreach (var resourceDto in ((ObservableCollection<SelectedResource<string>>)source).Join(values, s => s.Value, @in => @in, (s, @is) => s))
                            {
                                resourceDto.IsSelected = true;
                                val.Add(resourceDto);
                            }

                            return val;
                        }
                        // Result order follows ListValues rather than the stored text, and keys
                        // missing from ListValues are dropped.
                        return string.Join(", ", field.ListValues.Join(
                                                              values, 
                                                              l => l.Key,
                                                              dk => dk, 
                                                              (l, dk) => l.Value));

                    case CustomFieldType.Date:
                    case CustomFieldType.DateTime:
                    case CustomFieldType.Time:
                        return string.IsNullOrEmpty(value) ? (DateTime?)null : DateTime.Parse(value, CultureInfo.InvariantCulture);

                    case CustomFieldType.YesNo:
                        // bool.Parse accepts only "true" or "false", in any letter case. Any other
                        // text throws and is caught by the fallback.
                        return string.IsNullOrEmpty(value) ? (bool?)null : bool.Parse(value);

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        #endregion
    }
}
