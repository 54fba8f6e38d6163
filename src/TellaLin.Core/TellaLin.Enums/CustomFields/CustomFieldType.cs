/*
 * Lists the custom field kinds as plain members numbered implicitly from 0 in declaration order.
 * Look-alike pairs such as Bool and Boolean, or Text and String, are therefore distinct values,
 * not aliases.
 */
namespace TellaLin.Enums.CustomFields
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum CustomFieldType
    {
        Bool,
        Boolean,
        Date,
        DateTime,
        Decimal,
        DecimalNumber,
        Double,
        DropDownList,
        Duration,
        Hyperlink,
        Integer,
        IntegerNumber,
        List,
        Long,
        Money,
        MultiList,
        MultiSelection,
        MultiSelectionList,
        Multiline,
        SingleSelection,
        String,
        Text,
        Time,
        TimeSpan,
        TpAutoCompleter,
        TpTreeView,
        YesNo
    }
}
